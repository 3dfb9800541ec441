/*
 * Numbers the outcome of a single routine test step, from 0 to 5.
 */
namespace PRIRONOR.DaVinci.Database
{

	/// <summary>
	/// Enumeration for RoutineTestStepResult
	/// </summary>
	public enum RoutineTestStepResult 
	{
		Unknown = 0, 
		Ok = 1, 
		Warning = 2, 
		Error = 3,
		CancelledByUser = 4,
		CancelledByNewWeighing = 5,
		/// <summary>
		/// Each alias stores the same number as the name it points to.
		/// </summary>
		Pass = Ok,
		Fail = Error,
		NotExecuted = Unknown,
		None = Unknown
	}
}
