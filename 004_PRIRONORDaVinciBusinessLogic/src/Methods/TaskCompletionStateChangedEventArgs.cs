using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
	/// <summary>
	/// Event arguments telling whether the completion of a task is currently running.
	/// </summary>
	public class TaskCompletionStateChangedEventArgs : EventArgs
	{
		#region Construction

		/// <summary>
		/// Creates new event arguments for a changed task completion state.
		/// </summary>
		/// <param name="isRunning">True if the task completion is running.</param>
		public TaskCompletionStateChangedEventArgs(bool isRunning)
		{
			// The flag is settable after construction, so a handler can change it and later
			// handlers sharing the same instance will see the changed value rather than the state
			// the event was raised with.
			IsTaskCompletionRunning = isRunning;
		}

		#endregion Construction

		#region Properties

		/// <summary>
		/// Gets or sets whether the task completion is running.
		/// </summary>
		public bool IsTaskCompletionRunning { get; set; }

		#endregion Properties
	}
}
