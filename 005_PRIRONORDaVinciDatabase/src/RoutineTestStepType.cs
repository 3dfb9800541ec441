namespace PRIRONOR.DaVinci.Database
{
	/// <summary>
	/// Enumeration for RoutineTestStepType
	/// </summary>
	public enum RoutineTestStepType 
	{
		Weight = 0, 
		Zero = 1, 
		Tare = 2,
	    /// <summary>
	    /// Powder dosing steps run from 99 to 102, leaving a gap after Tare.
	    /// </summary>
	    PowderDosingMoveSampleChanger = 99,
	    PowderDosingPlaceContainer = 100,
		PowderDosing = 101,
	    FinishPowderDosing = 102
	}
}
