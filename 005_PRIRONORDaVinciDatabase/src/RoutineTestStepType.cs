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
	    FinishPowderDosing = 102,
		// Coupling the min weigh test head, and the linearity steps LabX knows.
		CouplingPinDown = 3,
		Preload = 4,
		Measurepoint = 5,
		Postload = 6,
		// Other names callers use for the steps above.
		Weighing = Weight,
		WeightNumber = Weight,
		WeightTest = Weight,
		Test = Weight,
		Positional = Weight,
		ZeroCalibrationStep = Zero,
		TarePinUp = Tare,
		PowderDosingMoveVialTwo = PowderDosingMoveSampleChanger,
		MoveVialOne = PowderDosingMoveSampleChanger,
		PowderDosingStep = PowderDosing,
		WeightTestStepTare = Tare,
		IndividualWeight = 103,
		AddTestWeight = 104,
		DosePowder = 105,
		LoadingStep = 106,
		PrepareTestPoint = 107,
		RemoveTestWeight = 108,
		WeightTestStepCompleted = 111,
	}
}
