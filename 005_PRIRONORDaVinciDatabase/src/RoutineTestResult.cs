namespace PRIRONOR.DaVinci.Database
{

	/// <summary>
	/// Enumeration for RoutineTestResult
	/// </summary>
	public enum RoutineTestResult 
	{
		/// <summary>
		/// Unknown is 0, so an unset result never reads as Passed.
		/// </summary>
		Unknown = 0, 
		Passed = 1, 
		PassedWithWarning = 2, 
		Failed = 3, 
		Canceled = 4
	}
}
