using System;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Carries the work action that was executed to event handlers.
	/// </summary>
	public class WorkactionEventArgs : EventArgs
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="workaction">The action that was executed</param>
		public WorkactionEventArgs(Workaction workaction)
		{
			Workaction = workaction;
		}

		/// <summary>
		/// Set only by the constructor.
		/// </summary>
		public Workaction Workaction
		{
			get;
			private set;
		}
	}
}
