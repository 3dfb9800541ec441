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
		Canceled = 4,
		CancelledByNewWeighing = 5,
		ScaleCodeChanged = 6,
		// Other names callers use: a pass with warning is an indifferent result; a test that
		// ended without result is canceled.
		NotDefined = Unknown,
		Indifferent = PassedWithWarning,
		CancelledByUser = Canceled,
		Error = Canceled,
		// Names 007's views use.
		Success = Passed,
		Ok = Passed,
		Warning = PassedWithWarning,
		SuccessWithWarning = PassedWithWarning,
		OkWithWarning = PassedWithWarning,
		Cancelled = Canceled,
		Aborted = Canceled
	}
}
