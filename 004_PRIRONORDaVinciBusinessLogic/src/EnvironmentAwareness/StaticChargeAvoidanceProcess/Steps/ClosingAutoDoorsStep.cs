/*
 * Closes the automatic doors through the door automation service and reports the result
 * asynchronously. Execute stores the callback and then starts closing. The service's completion
 * calls HandleCloseAutoDoorsFinished, which maps cancel, success or failure to an outcome and
 * invokes the stored callback. AbortReason and Exception are always null.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness.StaticChargeAvoidanceProcess.Steps
{
	public class ClosingAutoDoorsStep : IStep<StaticChargeAvoidanceAbortReason>
	{
		private readonly IDoorAutomationService _doorAutomationService;
		/// <summary>
		/// Holds the callback from Execute until completion and is cleared when it is invoked.
		/// </summary>
		private Action<Base.Progress.ProcessOutcome> _onExecutionFinished;
		/// <summary>
		/// Set by Cancel and read at completion. Once set, it overrides the success flag.
		/// </summary>
		private bool _stepCanceled;

		// Used to synchronize access to _stepCanceled and _onExecutionFinished.
		private readonly object _lock = new object();

		public ClosingAutoDoorsStep(IDoorAutomationService doorAutomationService)
		{
			_doorAutomationService = ParameterHelper.ThrowIfNull(doorAutomationService, "doorAutomationService");
		}

		public StaticChargeAvoidanceAbortReason? AbortReason
		{
			get { return null; }
		}

		public Exception Exception
		{
			get { return null; }
		}

		public void Cancel()
		{
			lock (_lock)
			{
				_stepCanceled = true;
			}

			// Called outside the lock, so a completion callback raised from inside this call can
			// take the lock without blocking.
			_doorAutomationService.CancelClosingOfAutoDoors();
		}

		public void Execute(Action<Base.Progress.ProcessOutcome> onExecutionFinished)
		{
			lock (_lock)
			{
				// Stored before closing starts, so a completion that arrives during
				// CloseAutoDoorsImmediately already finds the callback.
				_onExecutionFinished = onExecutionFinished;
			}

			_doorAutomationService.CloseAutoDoorsImmediately(HandleCloseAutoDoorsFinished);
		}

		private void HandleCloseAutoDoorsFinished(bool success)
		{
			bool stepCanceled;

			lock (_lock)
			{
				stepCanceled = _stepCanceled;
			}

			Base.Progress.ProcessOutcome stepProcessOutcome;
			// Cancel takes precedence over the result. For example, a cancel followed by
			// success=true yields ExecutionCanceled, and success=false without a cancel yields
			// Aborted.
			if (stepCanceled)
			{
				stepProcessOutcome = Base.Progress.ProcessOutcome.ExecutionCanceled;
			}
			else if (success)
			{
				stepProcessOutcome = Base.Progress.ProcessOutcome.ExecutionFinished;
			}
			else
			{
				stepProcessOutcome = Base.Progress.ProcessOutcome.Aborted;
			}

			CallOnExecutionFinishedAction(stepProcessOutcome);
		}

		private void CallOnExecutionFinishedAction(Base.Progress.ProcessOutcome processOutcome)
		{
			Action<Base.Progress.ProcessOutcome> onExecutionFinished;

			lock (_lock)
			{
				// The callback is taken and cleared under the lock, so it runs at most once. It is
				// invoked outside the lock so that it can call back into the step.
				onExecutionFinished = _onExecutionFinished;
				_onExecutionFinished = null;
			}

			if (onExecutionFinished != null)
			{
				onExecutionFinished(processOutcome);
			}
		}
	}
}
