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
		EnterInCompletion = 10
	}
}
