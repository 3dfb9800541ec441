using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using log4net;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.Threading;

namespace PRIRONOR.DaVinci.Base.Process
{
	/// <summary>
	/// Base class for steps that cannot participate on <see cref="StepSequence{TAbortReason}"/>.
	/// Use this class as the base class if you need special sequence handling.
	/// </summary>
	/// <typeparam name="TAbortReason"></typeparam>
	public abstract class StepBase<TAbortReason> : IStep<TAbortReason>
		where TAbortReason : struct
	{
		#region Constructor

		/// <summary>
		/// Every step needs a logger, so a null logger is rejected here rather than failing later
		/// at the first log call.
		/// </summary>
		protected StepBase(ILog logger)
		{
			_logger = ParameterHelper.ThrowIfNull(logger, "logger");
		}

		#endregion

		#region Fields and Properties

		private readonly ILog _logger;

		private readonly Object _lockObject = new Object();
		protected Object LockObject { get { return _lockObject; } }

		/// <remarks>Locked by <see cref="_lockObject"/>.</remarks>
		private TAbortReason? _abortReason;

		/// <remarks>Locked by <see cref="_lockObject"/>.</remarks>
		private Exception _exception;
		/// <remarks>Locked by <see cref="_lockObject"/>.</remarks>
		private Boolean _isCanceled;
		/// <remarks>Locked by <see cref="_lockObject"/>.</remarks>
		private Action _cancelAction;
		/// <remarks>Locked by <see cref="_lockObject"/>.</remarks>
		private Action<ProcessOutcome> _onExecutionFinishedAction;

		public TAbortReason? AbortReason
		{
			get
			{
				TAbortReason? abortReason;
				lock (LockObject)
				{
					abortReason = _abortReason;
				}
				return abortReason;
			}
			private set
			{
				lock (LockObject)
				{
					_abortReason = value;
				}
			}
		}

		public Exception Exception
		{
			get
			{
				Exception exception;
				lock (LockObject)
				{
					exception = _exception;
				}
				return exception;
			}
			private set
			{
				lock (LockObject)
				{
					_exception = value;
				}
			}
		}

		#endregion

		#region Methods

		#region Execute Control and Triggers

		/// <summary>
		/// Call <see cref="OnExecute"/> in this method.
		/// Triggers the execution of this step.
		/// </summary>
		/// <remarks>Not thread-safe!</remarks>
		/// <param name="onExecutionFinished">
		/// This method will be called when execution is finished (successfully completed, exception or canceled).
		/// </param>
		/// <exception cref="OperationFailedException">
		/// <see cref="OnExecute"/> failed synchronously.
		/// </exception>
		public void Execute(Action<ProcessOutcome> onExecutionFinished)
		{
			_logger.Debug("Step started.");

			Boolean isCanceled;
			// The finish callback is stored before the cancel check, so a fail-fast cancellation
			// below always has a handler to call. A null argument becomes the empty handler, so
			// invoking it never needs a null check.
			lock (_lockObject)
			{
				_onExecutionFinishedAction = onExecutionFinished ?? EmptyFinishHandler;
			}
			// The canceled flag is read and the cancel action armed under one lock. A Cancel that
			// arrives before this point is seen here, and one arriving after it finds OnCancel to
			// call.
			lock (_lockObject)
			{
				isCanceled = _isCanceled;
				if (!isCanceled)
				{
					_cancelAction = OnCancel;
				}
			}

			if (!isCanceled)
			{
				// Only SpectraException from OnExecute is turned into an Exception outcome. Any
				// other exception type propagates to the caller of Execute.
				try
				{
					OnExecute();
				}
				catch (SpectraException spectraException)
				{
					// Empty handler Invokes _onExecutionFinishedAction (Callback)
					CallOnExecutionFinishedAction(spectraException);
				}
			}
			else
			{
				// Fail Fast by calling the _onExecutionFinishedAction with processOutcome Canceled.
				CallOnExecutionFinishedAction(ProcessOutcome.Canceled);
			}
		}


		/// <summary>
		/// Cancels processing of this step.
		/// Advises step to cancel any processing.
		/// Does nothing, if this <see cref="IStep{TAbortReason}"/> has already been finished (either successfully, canceled or aborted).
		/// </summary>
		/// <remarks>Not thread-safe!</remarks>
		public void Cancel()
		{
			// The flag is set even when no cancel action is armed yet, so a later Execute finishes
			// at once as Canceled instead of running OnExecute.
			Action cancelAction;
			lock (_lockObject)
			{
				_isCanceled = true;
				cancelAction = _cancelAction;
			}
			// The action is null before Execute arms it and after the step has finished. Cancel
			// then does nothing further, which keeps a finished step from being canceled twice.
			if (cancelAction != null)
			{
				cancelAction();
			}
		}

		/// <summary>
		/// Event handler that empty.
		/// </summary>
		/// <param name="processOutcome">The process outcome.</param>
		private static void EmptyFinishHandler(ProcessOutcome processOutcome)
		{ }

		#endregion

		#region Callback Handling

		/// <summary>
		/// Handles callback in case something went wrong.
		/// Re-throws exception from <paramref name="failedResult"/>.
		/// Invokes <see cref="_onExecutionFinishedAction"/> in case of <see cref="SpectraException"/>.
		/// </summary>
		/// <param name="failedResult">AsyncResult that originates from a callback.</param>
		/// <exception cref="Exception">Exception from <paramref name="failedResult"/>.</exception>
		protected void HandleFailed(AsyncResult failedResult)
		{
			// This only finishes the step when the rethrown exception is a SpectraException. Any
			// other exception type leaves this method uncaught.
			try
			{
				failedResult.RethrowException();
			}
			catch (SpectraException)
			{
				// No other exception beside SpectraExceptions is thrown by AsyncResult.RethrowException()
				CallOnExecutionFinishedAction(failedResult.Exception);
			}
		}

		#endregion

		#region Warp-Up

		protected void CallOnExecutionFinishedAction(Exception exception)
		{
			// Exception is stored before the outcome is reported, so the finish handler can read
			// it.
			Exception = exception;
			CallOnExecutionFinishedAction(ProcessOutcome.Exception);
		}

		protected void CallOnExecutionFinishedAction(TAbortReason abortReason)
		{
			// AbortReason is stored before the outcome is reported, so the finish handler can read
			// it.
			AbortReason = abortReason;
			CallOnExecutionFinishedAction(ProcessOutcome.Abort);
		}

		protected void CallOnExecutionFinishedAction(ProcessOutcome processOutcome)
		{
			Action<ProcessOutcome> onExecutionFinishedAction;
			lock (_lockObject)
			{
				_logger.DebugFormat(CultureInfo.InvariantCulture,
									"Execution finished with AbortReason: {0}; ProcessOutcome {1}; Exception {2}",
									AbortReason, processOutcome, Exception);
				// Taking the callback and clearing it under the lock lets only the first caller
				// get it. A second finish call in the same run gets null and does nothing.
				onExecutionFinishedAction = _onExecutionFinishedAction;
				_onExecutionFinishedAction = null;
				// Clearing the cancel action makes a Cancel after finishing a no-op.
				_cancelAction = null;
			}
			// The callback runs outside the lock, so it can call back into this step without
			// deadlocking.
			if (onExecutionFinishedAction != null)
			{
				onExecutionFinishedAction(processOutcome);
			}
		}

		#endregion

		/// <summary>
		/// Triggers the execution of this step.
		/// Calls <see cref="CallOnExecutionFinishedAction(ProcessOutcome)"/> when execution is finished.
		/// </summary>
		/// <exception cref="OperationFailedException">
		/// Step failed synchronously.
		/// </exception>
		protected abstract void OnExecute();

		/// <summary>
		/// Cancels processing of this step.
		/// Calls <see cref="CallOnExecutionFinishedAction(ProcessOutcome)"/> when execution is finished.
		/// </summary>
		protected abstract void OnCancel();
		#endregion
	}
}
