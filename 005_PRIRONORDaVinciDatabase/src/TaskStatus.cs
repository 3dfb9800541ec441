using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.Database
{

	/// <summary>
	/// Enumeration for TaskStatus
	/// </summary>
	public enum TaskStatus 
	{
		Running = 0, 
		InCompletion = 1, 
		Completed = 2, 
		Canceled = 3, 
		Deleted = 4,
		/// <summary>
		/// EnterInCompletion is 10, apart from 0 to 4; task status is stored as an int, so keep
		/// these values fixed.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InCompletion")]
		EnterInCompletion = 10,

		// Names 004's task code uses. Open is the running task; Completing is the output phase
		// before InCompletion; a Paused task has left completion and is no longer loaded; a
		// Discarded task was canceled.
		Open = Running,
		New = Running,
		Created = Running,
		Default = Running,
		Completing = EnterInCompletion,
		Complete = Completed,
		Finished = Completed,
		Paused = Completed,
		Cancelled = Canceled,
		Aborted = Canceled,
		Discarded = Canceled
	}
}
