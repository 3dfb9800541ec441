/*
 * Collects the final outcome of a process and forwards it to the finish notifier given at
 * construction. ReportResult, NotifyAbort and NotifyException first store their payload under the
 * shared lock, and each Notify method then calls NotifyProcessFinished, which passes this instance
 * and the outcome to the notifier. Progress updates go through the base Progress class. A second
 * finish notification is logged as an error, but the notifier is still called.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using log4net;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;

namespace PRIRONOR.DaVinci.Base.Progress
{
    [SuppressMessage("Microsoft.Design", "CA1005:AvoidExcessiveParametersOnGenericTypes", Justification = "Deliberately designed like this. Alternative would require to inherit or aggregate which was not desired here.")]
	public class ProcessProgress<TStep, TResult, TAbortReason> : Progress<TStep>, IProcessProgress<TStep, TResult, TAbortReason>
		where TResult : class // Nullable.
		where TAbortReason : struct
	{
		#region Constructor

		public ProcessProgress(ProcessFinishedNotifier notifyProcessFinished)
			: this(notifyProcessFinished, null)
		{ }

		public ProcessProgress(ProcessFinishedNotifier notifyProcessFinished, Action<TStep> notifyProgress)
			: base(notifyProgress ?? (step => { })) // re-assign delegate in case it is empty
		{
			_notifyProcessFinished = ParameterHelper.ThrowIfNull(notifyProcessFinished, "notifyProcessFinished");
		}

		#endregion

		#region Fields

		private readonly ProcessFinishedNotifier _notifyProcessFinished;

		/// <remarks>Locked by <see cref="_lock"/>.</remarks>
		private TResult _processResult;
		/// <remarks>Locked by <see cref="_lock"/>.</remarks>
		private TAbortReason? _abortReason;
		/// <remarks>Locked by <see cref="_lock"/>.</remarks>
		private Exception _exception;
		/// <remarks>Locked by <see cref="_lock"/>.</remarks>
		private Boolean _hasNotifyBeenCalled;

		/// <summary>
		/// Static, so each closed generic type has one logger that all its instances share.
		/// </summary>
		private static readonly ILog Logger = LogManager.GetLogger(typeof(ProcessProgress<TStep, TResult, TAbortReason>));
		private readonly object _lock = new object();

		#endregion

		#region IProcessProgress<TStep,TResult,TAbortReason> Members

		/// <summary>
		/// Report result to notify process finished with outcome: Success.
		/// </summary>
		/// <param name="processResult">Result to report.</param>
		public void ReportResult(TResult processResult)
		{
			// The result is stored before the notifier runs, so a notifier that reads
			// ProcessResult sees the new value.
			ProcessResult = processResult;
			NotifyProcessFinished(ProcessOutcome.Success);
		}

		public TResult ProcessResult
		{
			get
			{
				TResult processResult;
				lock (_lock)
				{
					processResult = _processResult;
				}
				return processResult;
			}
			private set
			{
				lock (_lock)
				{
					_processResult = value;
				}
			}
		}

		public void NotifyCanceled()
		{
			NotifyProcessFinished(ProcessOutcome.Canceled);
		}

		public void NotifyAbort(TAbortReason abortReason)
		{
			// The reason is stored first so the notifier can read it from AbortReason, which
			// otherwise stays null.
			AbortReason = abortReason;
			NotifyProcessFinished(ProcessOutcome.Abort);
		}

		public TAbortReason? AbortReason
		{
			get
			{
				TAbortReason? abortReason;
				lock (_lock)
				{
					abortReason = _abortReason;
				}
				return abortReason;
			}
			private set
			{
				lock (_lock)
				{
					_abortReason = value;
				}
			}
		}

		public void NotifyException(Exception exception)
		{
			Exception = exception;
			// A SpectraException is logged by its full message text only, while any other
			// exception is passed to log4net as the exception object.
			if (exception is SpectraException)
			{
                Logger.WarnFormat("SpectraException occured: {0}", exception.GetFullMessage());
			}
			else
			{
				Logger.Warn("Exception occured.", exception);
			}
			NotifyProcessFinished(ProcessOutcome.Exception);
		}

		public Exception Exception
		{
			get
			{
				Exception exception;
				lock (_lock)
				{
					exception = _exception;
				}
				return exception;
			}
			private set
			{
				lock (_lock)
				{
					_exception = value;
				}
			}
		}

		#endregion

		private void NotifyProcessFinished(ProcessOutcome processOutcome)
		{
			Logger.DebugFormat("NotifyProcessFinished - processOutome: {0}", processOutcome);
			// The flag is only checked and set here; a repeated call is not stopped, and the
			// notifier below still receives the second outcome.
			RememberNotifyCallOrLogIfNotifiyHasAlreadyBeenCalled();
			// Called outside the lock, so the notifier can read the locked properties without a
			// deadlock on this lock.
			_notifyProcessFinished(this, processOutcome);
		}

		private void RememberNotifyCallOrLogIfNotifiyHasAlreadyBeenCalled()
		{
			lock (_lock)
			{
				if (_hasNotifyBeenCalled)
				{
					Logger.Error("Process finished has already been notified. This should not happen!");
				}
				else
				{
					_hasNotifyBeenCalled = true;
				}
			}
		}

		#region ProcessFinishNotifier

		/// <summary>
		/// The handler gets the progress instance itself, so it reads ProcessResult, AbortReason or
		/// Exception to match the outcome.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "Nested to avoid necessity to repeat generic types declaration and restrictions.")]
		public delegate void ProcessFinishedNotifier(IProcessProgress<TStep, TResult, TAbortReason> processProgress, ProcessOutcome processOutcome);

		#endregion
	}
}
