namespace PRIRONOR.DaVinci.Database
{

	/// <summary>
	/// Enumeration for RoutineTestDosingResult
	/// </summary>
	public enum RoutineTestDosingResult 
	{
		/// <summary>
		/// Ok is 0, so a default value reads as within control limits.
		/// </summary>
		Ok = 0, 
		OutsideControlLimits = 1
	}
}
