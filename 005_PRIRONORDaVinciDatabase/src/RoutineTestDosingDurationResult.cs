namespace PRIRONOR.DaVinci.Database
{

	/// <summary>
	/// Enumeration for RoutineTestDosingDurationResult
	/// </summary>
	public enum RoutineTestDosingDurationResult 
	{
		/// <summary>
		/// Ok is 0, so a default value reads as within the limit.
		/// </summary>
		Ok = 0, 
		LimitExceeded = 1,
		Error = 2,
	}
}
