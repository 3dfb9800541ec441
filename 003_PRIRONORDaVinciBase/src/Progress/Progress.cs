using System;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Base.Progress
{
	// Note this class replaces the .Net class Progress which we cannot use as a reference
	// since "the first thing the Progress class does is capture the calling thread's
	// synchronization context (SynchronizationContext.Current) and later posts all events
	// to that SynchronizationContext.  If there is no current SynchronizationContext,
	// the thread pool's context is used" (P99: Parallel Programming with Microsoft .NET, page 131)
	// Instead we will use an action call.
	public class Progress<TStep> : IProgress<TStep>
	{
		#region Constructor

		public Progress(Action<TStep> notifyProgress)
		{
			_notifyProgress = ParameterHelper.ThrowIfNull(notifyProgress, "notifyProgress");
		}

		#endregion

		#region IProgress<TStep> Members

		public void NotifyProgress(TStep currentStep)
		{
			// The constructor already rejects null, so this check is always true.
			if (_notifyProgress != null)
			{
				_notifyProgress.Invoke(currentStep);
			}
		}

		#endregion

		#region Fields

		private readonly Action<TStep> _notifyProgress;

		#endregion
	}
}
