using System;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.DaVinci.Devices.Modules.Linear;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using log4net.Core;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.GoToHomeProcess;
using PRIRONOR.DaVinci.Base.Exceptions;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.DosingJobList
{
    /// <summary>
    /// DoorAbstraction provides methods to open/close all doors related to dosing
    /// It has no <see cref="WorkingThreadEvent"/> but uses asynchronous callback
    /// </summary>
    /// <remarks>
    /// DoorAbstraction Class is part of the <see cref="DosingJobExecutor"/> class functionality.
    /// It is split for better readability. This class is intentionally not public.
    /// It is not intended for use in other contexts apart from <see cref="IDosingJobExecutor"/>.
    /// Note 1: This class has no threading member therefore the component is an exception and does not
    ///         need to implement <see cref="IDisposable"/>. But because it provides an abstraction which holds
    ///         a door locks and has the ability to cancel operations the Dispose() Method (dispose pattern) is implemented.
    /// Note 2: Known limitations:
    ///         -> The component is intentionally not extended by a queuing functionality. Deliberately, because
    ///            it expected for current code that a running process will be stopped before new processes will
    ///            be started. Also assumed that different references to use objects of this component do not exist and
    ///            the start and stop of the processes of the component are synchronized. It is assumed
    ///            that the clients of this component are not calling it from multiple threads and that they will
    ///            ensure that components will be stopped correctly without having multiple methods calling it in parallel.
    /// </remarks>
    internal class DoorAbstraction : IDisposable
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(DoorAbstraction));
        private readonly IDoorAutomationService _doorAutomationService;
        private volatile bool _disposed;
        private Action<bool> _openDoorsCallback;
        private Action<bool> _closeDoorsCallback;
        private readonly object _lockObject = new object();

        /// <summary>
        /// Creates a new instance for the <see cref="DoorAbstraction"/> class.
        /// </summary>
        public DoorAbstraction(IDoorAutomationService doorAutomationService)
        {
            _doorAutomationService = ParameterHelper.ThrowIfNull(doorAutomationService, nameof(doorAutomationService));
        }

        /// <summary>
        /// Tries to open all doors which are necessary to complete a certain operation
        /// </summary>
        public void TryOpenDoors(Action onSuccess, Action<DosingJobError> onError)
        {
            DosingJobError error;
            Action<bool> openDoorsCallback;
            // Check and callback assignment happen under one lock, so two concurrent calls cannot
            // both pass the check and start the doors.
            lock (_lockObject)
            {
                error = GetErrorIfAnyProcessIsRunning(DosingJobErrorState.DoorOpeningError);
                if (error != null)
                {
                    HandleError(error, onError);
                    return;
                }

                // A non-null callback is the running flag; it stays set until the device reports
                // back or Cancel clears it.
                _openDoorsCallback = openDoorsCallback = (success) =>
                {
                    if (success)
                    {
                        onSuccess();
                        return;
                    }

                    HandleError(new DosingJobError(DosingJobErrorState.DoorOpeningError, string.Empty), onError);
                };
            }

            // Started outside the lock, so Cancel and the completion handlers are not held up
            // while the device call runs.
            _doorAutomationService.OpenAllLinearAutoDoors(asyncCallback =>
                asyncCallback.HandleWithNotCompleted(
                    completedResult => ContinueOrStopOpenDoors(openDoorsCallback, completedResult.Result), // Success
                    notCompletedResult =>
                        HandleAsyncError(notCompletedResult, nameof(IDoorAutomationService.OpenAllLinearAutoDoors), success => ContinueOrStopOpenDoors(openDoorsCallback, success)))); // Error
        }

        /// <summary>
        /// Tries to close all motorized linear doors (independent, they do not need to be toggled for a certain operation)
        /// </summary>
        public void TryCloseDoors(Action onSuccess, Action<DosingJobError> onError)
        {
            DosingJobError error;
            Action<bool> closeDoorsCallback;
            lock (_lockObject)
            {
                error = GetErrorIfAnyProcessIsRunning(DosingJobErrorState.DoorClosingError);
                if (error != null)
                {
                    HandleError(error, onError);
                    return;
                }

                _closeDoorsCallback = closeDoorsCallback = (success) =>
                {
                    if (success)
                    {
                        onSuccess();
                        return;
                    }
                    HandleError(new DosingJobError(DosingJobErrorState.DoorClosingError, string.Empty), onError);
                };
            }

            _doorAutomationService.CloseAllLinearDoorsIfAnyAutoDoor(asyncCallback =>
                asyncCallback.HandleWithNotCompleted(
                    completedResult => ContinueOrStopCloseDoors(closeDoorsCallback, completedResult.Result), // Success
                    notCompletedResult =>
                        HandleAsyncError(notCompletedResult, nameof(IDoorAutomationService.CloseAllLinearDoorsIfAnyAutoDoor), success => ContinueOrStopCloseDoors(closeDoorsCallback, success)))); // Error
        }

        /// <summary>
        /// Cancels the running process by consuming all given callbacks
        /// </summary>
        public void Cancel(Action onCancellationFinished)
        {
            lock (_lockObject)
            {
                // Cancel only drops the pending callbacks; a device result arriving later no longer
                // finds its own callback, even when a new operation has started since, and is
                // ignored. The door movement itself is not stopped here.
                _openDoorsCallback = null;
                _closeDoorsCallback = null;

                // Invoked while the lock is held; the executor chains the dosing cancellation from
                // here.
                onCancellationFinished();
            }
        }

        #region IDisposable
        /// <summary>
        /// DoorAbstraction uses Dispose pattern but has no cleanup to do.
        /// </summary>
        /// <remarks>
        /// If releasing of resources is needed in the future, follow the steps according to
        /// https://msdn.microsoft.com/en-us/library/b1yfkh5e(v=vs.110).aspx
        /// </remarks>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Usage",
            "CA2213:DisposableFieldsShouldBeDisposed",
            MessageId = "_doorActionCallbackEvent")]
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // There is nothing to release; the flag only makes the continuation handlers
                    // drop results arriving afterwards.
                    _disposed = true;
                }
            }
        }

        #endregion
        #region ContinuationHandler
        private void ContinueOrStopOpenDoors(Action<bool> startedCallback, bool success)
        {
            if (_disposed) { return; }

            Action<bool> callback;
            lock (_lockObject)
            {
                // Taken and cleared under the lock so a result is delivered at most once, and
                // cleared before invoking so onSuccess may start the next door operation without
                // hitting the already-running check. A result only takes the callback of the
                // operation that started it.
                if (_openDoorsCallback != startedCallback) { return; }
                callback = _openDoorsCallback;
                _openDoorsCallback = null;
            }

            callback?.Invoke(success);
        }

        private void ContinueOrStopCloseDoors(Action<bool> startedCallback, bool success)
        {
            if (_disposed) { return; }

            Action<bool> callback;
            lock (_lockObject)
            {
                if (_closeDoorsCallback != startedCallback) { return; }
                callback = _closeDoorsCallback;
                _closeDoorsCallback = null;
            }

            callback?.Invoke(success);
        }
        #endregion

        #region Error Handling
        /// <summary>
        /// Must be called with _lockObject held. Open and close exclude each other: either one
        /// running blocks both.
        /// </summary>
        private DosingJobError GetErrorIfAnyProcessIsRunning(DosingJobErrorState errorContext)
        {
            if (_openDoorsCallback != null) { return new DosingJobError(errorContext, "Open doors process is already running!"); }
            if (_closeDoorsCallback != null) { return new DosingJobError(errorContext, "Close doors is already running!"); }
            return null;
        }

        /// <summary>
        /// Queues onError on a background task, so the caller never receives the error
        /// synchronously; the task is named after the state, e.g. DoorAbstraction.DoorOpeningError.
        /// </summary>
        private static void HandleError(DosingJobError error, Action<DosingJobError> onErrorAction)
        {
            BlUtilities.Task.QueueBackgroundTask(() => onErrorAction(error), StringHelper.Format("DoorAbstraction.{0}", error.DosingJobErrorState));
        }

        private static void HandleAsyncError(AsyncResult notCompletedResult, string context, Action<bool> failureAction)
        {
            try
            {
                notCompletedResult.RethrowException();
            }
            catch (SpectraException exception)
            {
                // A cancelled operation is not logged as a warning, but is still reported as a
                // failure below.
                if (!(notCompletedResult.Exception is SpectraOperationCanceledException))
                {
                    Logger.LogSpectraException(Level.Warn, StringHelper.Format("{0} failed", context),
                        exception);
                }

                // Reported as false, which the pending callback turns into a DoorOpeningError or
                // DoorClosingError with an empty message.
                failureAction(false);
            }
        }
        #endregion
    }
}
