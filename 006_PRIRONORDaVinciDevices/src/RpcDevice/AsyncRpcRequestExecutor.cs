/*
 * Runs one asynchronous RPC request at a time against a proxy and routes its outcome to the
 * caller's callback. Execute records an execution state, starts a one-shot timeout timer and
 * issues the start call through the request definition. The request then ends when HandleResult,
 * HandleResultCanceled or HandleResultException is called, when the timer fires, or when Fail or
 * Dispose is called. Every ending path takes the state under _lock, clears it and disposes its
 * timer, then outside the lock runs RequestFinishedHandler, notifies the async callback and
 * finally completes any cancel callbacks. Cancel restarts the timer with the cancel timeout and
 * leaves the request ongoing until one of those endings.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using log4net;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.Devices.RpcDevice
{
    [SuppressMessage("Microsoft.Design", "CA1005:AvoidExcessiveParametersOnGenericTypes")]
    public class AsyncRpcRequestExecutor<TProxy, TRequestParameters, TResult> : IAsyncRpcRequestExecutor<TRequestParameters, TResult>
        where TProxy : class, IProxy
    {
        private readonly ILog _logger;
        private readonly IRpcCallExecutor<TProxy> _rpcCallExecutor;
        private readonly ITimerFactory _timerFactory;
        private readonly IWorker _backgroundWorker;
        private readonly IAsyncRpcRequestDefinition<TProxy, TRequestParameters> _requestDefinition;

        private readonly object _lock = new object();

        /// <summary>
        /// Non-null exactly while a request is ongoing; it is the single busy marker and is read
        /// and replaced only under _lock.
        /// </summary>
        private AsyncRpcRequestExecutionState<TRequestParameters, TResult> _requestExecutionState;
        /// <summary>
        /// Never null, because the constructor and the setter substitute the empty handler, so
        /// callers invoke it without a check.
        /// </summary>
        private Action _onRequestFinishedDelegate;
        /// <summary>
        /// Set by Dispose; after that, Execute throws ObjectDisposedException.
        /// </summary>
        private bool _disposed;

        public AsyncRpcRequestExecutor(ILog logger, IRpcCallExecutor<TProxy> rpcCallExecutor, ITimerFactory timerFactory, IWorker backgroundWorker, IAsyncRpcRequestDefinition<TProxy, TRequestParameters> requestDefinition)
        {
            _logger = logger.ThrowIfNull("logger");
            _rpcCallExecutor = rpcCallExecutor.ThrowIfNull("_rpcCallExecutor");
            _timerFactory = timerFactory.ThrowIfNull("timerFactory");
            _backgroundWorker = backgroundWorker.ThrowIfNull("backgroundWorker");
            _requestDefinition = requestDefinition.ThrowIfNull("requestDefinition");
            _onRequestFinishedDelegate = NullRequestFinishedHandler;
        }

        /// <summary>
        /// Invoked on each ending path after the state is cleared and before the async callback
        /// runs.
        /// </summary>
        public Action RequestFinishedHandler
        {
            get
            {
                Action result;

                lock (_lock)
                {
                    result = _onRequestFinishedDelegate;
                }

                return result;
            }

            set
            {
                lock (_lock)
                {
                    // Avoid call to null delegate.
                    if (value == null)
                    {
                        value = NullRequestFinishedHandler;
                    }

                    _onRequestFinishedDelegate = value;
                }
            }
        }

        private void NullRequestFinishedHandler()
        {
        }

        public void Execute(TRequestParameters parameters, AsyncCallback<TResult> asyncCallback, int asyncRpcCallbackTimeoutInMs)
        {
            // A null callback becomes NullResultHandler, so every later notification has a target.
            asyncCallback = asyncCallback ?? NullResultHandler;

            lock (_lock)
            {
                if (_disposed)
                {
                    throw new ObjectDisposedException("AsyncRpcRequestExecutor");
                }

                // Only one request may be in flight. A second Execute leaves the running one
                // untouched and faults only the new callback, on the background worker.
                if (_requestExecutionState != null)
                {
                    _backgroundWorker.DoTask(() => NotifyFaultResult(asyncCallback, new SpectraOperationFailedException("Failing due to ongoing request.")));
                    return;
                }

                AsyncRpcRequestExecutionState<TRequestParameters, TResult> requestExecutionStateAfterExecution = PrepareRequestExecutionState(parameters, asyncCallback, asyncRpcCallbackTimeoutInMs);
                // The state is stored before the start call. A result delivered from another
                // thread has to wait on _lock until Execute returns, and it then finds an ongoing
                // request.
                _requestExecutionState = requestExecutionStateAfterExecution;
                try
                {
                    _rpcCallExecutor.ExecuteWithoutErrorTrigger(proxy => _requestDefinition.StartAsyncRequest(proxy, parameters), _requestDefinition.RequestDescription);
                }
                catch (RpcException rpcException)
                {
                    var mapping = _requestDefinition.MapException(rpcException);
                    if (mapping == null)
                    {
                        throw;
                    }

                    // The start failure is delivered through the async callback rather than
                    // thrown; only a DeviceError mapping also raises the error trigger.
                    HandleSynchronousException(_requestExecutionState, mapping.Exception);

                    if (mapping.ExceptionType == RpcCallExceptionType.DeviceError)
                    {
                        _backgroundWorker.DoTask(() => _rpcCallExecutor.TriggerError(_requestDefinition.RequestDescription, mapping.Exception));
                    }
                }
                catch (SpectraException e)
                {
                    // Any other Spectra failure is also reported through the callback, and it
                    // always triggers the error.
                    HandleSynchronousException(_requestExecutionState, e);

                    _backgroundWorker.DoTask(() => _rpcCallExecutor.TriggerError(_requestDefinition.RequestDescription, e));
                }
                catch(Exception)
                {
                    // Unknown exceptions clear the state so the executor is not left busy, then
                    // propagate; the callback and RequestFinishedHandler are not invoked.
                    CleanupRequest();
                    throw;
                }
            }
        }

        /// <summary>
        /// Faults the callback on the background worker without touching any ongoing request.
        /// Unlike Execute, a null callback here means nothing is reported.
        /// </summary>
        public void FailWithoutExecution(AsyncCallback<TResult> asyncCallback, string reason)
        {
            if (asyncCallback != null)
            {
                _backgroundWorker.DoTask(() => NotifyFaultResult(asyncCallback, new SpectraOperationFailedException(reason)));
            }
        }

        public bool IsRequestOngoing
        {
            get
            {
                bool result;
                lock (_lock)
                {
                    result = _requestExecutionState != null;
                }

                return result;
            }
        }

        /// <summary>
        /// A result that arrives with no ongoing request, for example a late reply after a timeout,
        /// is logged and dropped. Otherwise the state is cleared under the lock and the
        /// notifications run outside it: the finished handler first, then the async callback, then
        /// every cancel callback.
        /// </summary>
        public void HandleResult(TResult result)
        {
            AsyncRpcRequestExecutionState<TRequestParameters, TResult> requestExecutionState;

            lock (_lock)
            {
                requestExecutionState = _requestExecutionState;
                if (requestExecutionState == null)
                {
                    _logger.InfoFormat("No ongoing call. Ignoring result: {0}", _requestDefinition.RequestDescription);
                    return;
                }

                CleanupRequest();
            }

            RequestFinishedHandler();
            AsyncResult<TResult>.NotifyCompleted(requestExecutionState.AsyncCallback, result);
            NotifyCancelCallbacks(requestExecutionState);
        }

        public void HandleResultCanceled()
        {
            AsyncRpcRequestExecutionState<TRequestParameters, TResult> requestExecutionState;

            lock (_lock)
            {
                requestExecutionState = _requestExecutionState;
                if (requestExecutionState == null)
                {
                    _logger.InfoFormat("No ongoing call. Ignoring result canceled: {0}", _requestDefinition.RequestDescription);
                    return;
                }

                CleanupRequest();
            }

            RequestFinishedHandler();
            // Delivers a canceled outcome instead of a result; the cancel callbacks are still
            // completed afterwards.
            AsyncResult<TResult>.NotifyCanceled(requestExecutionState.AsyncCallback);
            NotifyCancelCallbacks(requestExecutionState);
        }

        public void HandleResultException(SpectraException resultException)
        {
            AsyncRpcRequestExecutionState<TRequestParameters, TResult> requestExecutionState;

            lock (_lock)
            {
                requestExecutionState = _requestExecutionState;
                if (requestExecutionState == null)
                {
                    _logger.InfoFormat("No ongoing call. Ignoring result exception: {0}, {1}", _requestDefinition.RequestDescription, resultException);
                    return;
                }

                CleanupRequest();
            }

            RequestFinishedHandler();
            // Goes through NotifyFaultResult, so a callback that rethrows this same exception does
            // not throw out of this method.
            NotifyFaultResult(requestExecutionState.AsyncCallback, resultException);
            NotifyCancelCallbacks(requestExecutionState);
        }

        public void Fail(string reason)
        {
            FailRequestAndCleanup(reason);
        }

        /// <summary>
        /// Without a callback, cancel failures are thrown to the caller, and the return value tells
        /// whether a request was running.
        /// </summary>
        public RpcRequestCancelResult Cancel(int cancelTimeoutInMs)
        {
            return CancelInternal(cancelTimeoutInMs, null);
        }

        /// <summary>
        /// With a callback, the outcome is reported only through it. The callback completes when
        /// the request actually ends, not when the cancel call returns.
        /// </summary>
        public void Cancel(int cancelTimeoutInMs, AsyncCallback cancelCallback)
        {
            cancelCallback.ThrowIfNull("cancelCallback");
            CancelInternal(cancelTimeoutInMs, cancelCallback);
        }

        private RpcRequestCancelResult CancelInternal(int cancelTimeoutInMs, AsyncCallback cancelCallback)
        {
            lock (_lock)
            {
                // When nothing is ongoing, the result is AlreadyStopped, and a given cancel
                // callback is completed on the background worker.
                if (_requestExecutionState == null)
                {
                    _logger.DebugFormat("No ongoing call. Nothing to cancel: {0}", _requestDefinition.RequestDescription);

                    if (cancelCallback != null)
                    {
                        _backgroundWorker.DoTask(() => AsyncResult.NotifyCompleted(cancelCallback));
                    }

                    return RpcRequestCancelResult.AlreadyStopped;
                }

                // Restarts the one-shot timer with cancelTimeoutInMs, replacing the remaining
                // request timeout, so the wait for the request to end is measured from the cancel.
                _requestExecutionState.TimeoutTimer.Change(cancelTimeoutInMs, Timeout.Infinite);
                try
                {
                    _rpcCallExecutor.ExecuteWithoutErrorTrigger(proxy => _requestDefinition.CancelAsyncRequest(proxy), "Cancel " + _requestDefinition.RequestDescription);
                    // The state is marked canceled only after the cancel call succeeds. This flag
                    // makes the timeout message start with Canceling, and the callback is queued
                    // for completion when the request ends.
                    _requestExecutionState.SetAsCanceled(cancelCallback);
                }
                catch (RpcException rpcException)
                {
                    // Immediate cancel exception is acceptable and can be handled as a general request exception.
                    var mapping = _requestDefinition.MapException(rpcException);
                    if (mapping == null)
                    {
                        throw;
                    }

                    if (mapping.ExceptionType == RpcCallExceptionType.DeviceError)
                    {
                        _backgroundWorker.DoTask(() => _rpcCallExecutor.TriggerError(_requestDefinition.RequestDescription, mapping.Exception));
                    }

                    // With a callback, the mapped error faults it; without one, the mapped
                    // exception is thrown. In both cases the request stays ongoing and its
                    // restarted timer keeps running.
                    if (cancelCallback != null)
                    {
                        _backgroundWorker.DoTask(() => AsyncResult.NotifyFaulted(cancelCallback, mapping.Exception));
                    }
                    else
                    {
                        throw mapping.Exception;
                    }
                }
                catch (SpectraException e)
                {
                    _backgroundWorker.DoTask(() => _rpcCallExecutor.TriggerError(_requestDefinition.RequestDescription, e));

                    // This means if the execution has an exception and we do not get a callback we do not get the cancel callback.
                    if (cancelCallback != null)
                    {
                        _backgroundWorker.DoTask(() => AsyncResult.NotifyFaulted(cancelCallback, e));
                    }
                    else
                    {
                        throw;
                    }
                }

                // Also returned when a cancel failure was routed to the callback.
                return RpcRequestCancelResult.CancelExecuted;
            }
        }

        private AsyncRpcRequestExecutionState<TRequestParameters, TResult> PrepareRequestExecutionState(TRequestParameters parameters, AsyncCallback<TResult> asyncCallback, int asyncRpcCallbackTimeoutInMs)
        {
            // One-shot timer: the first firing comes after asyncRpcCallbackTimeoutInMs and the
            // period is Timeout.Infinite. Its callback ignores the state argument.
            ITimer timeoutTimer = _timerFactory.CreateTimer(state => HandleTimeout(), this, asyncRpcCallbackTimeoutInMs, Timeout.Infinite);
            return new AsyncRpcRequestExecutionState<TRequestParameters, TResult>(parameters, asyncCallback, timeoutTimer);
        }

        private void HandleTimeout()
        {
            // Timer callbacks can arrive on another thread; the work is re-posted so that the
            // timeout is handled on the background worker.
            if (!_backgroundWorker.CheckAccess())
            {
                _backgroundWorker.DoTask(HandleTimeout);
                return;
            }

            AsyncRpcRequestExecutionState<TRequestParameters, TResult> requestExecutionState;
            SpectraTimeoutException timeoutException;

            lock (_lock)
            {
                requestExecutionState = _requestExecutionState;
                // The timer may fire just as a result arrives. Whichever takes _lock first ends
                // the request, and the other finds null.
                if (requestExecutionState == null)
                {
                    return;
                }

                CleanupRequest();

                // Example: for a request described as Move, a request never canceled times out
                // with Executing Move, and one canceled first with Canceling Move.
                timeoutException = new SpectraTimeoutException(
                    StringHelper.Format("{0}{1}",
                    requestExecutionState.IsCanceled ? "Canceling " : "Executing ",
                    _requestDefinition.RequestDescription));
            }

            RequestFinishedHandler();
            // BSA-1341: Call asyncCallback before cancel callback.
            NotifyFaultResult(requestExecutionState.AsyncCallback, timeoutException);
            NotifyCancelCallbacks(requestExecutionState);
            // The error trigger fires only after all callbacks have been notified.
            _rpcCallExecutor.TriggerError(_requestDefinition.RequestDescription, timeoutException);
        }

        /// <summary>
        /// Callers hold _lock. Disposing the timer stops further timeouts for this request; when
        /// idle, this does nothing.
        /// </summary>
        private void CleanupRequest()
        {
            if (_requestExecutionState != null)
            {
                _requestExecutionState.TimeoutTimer.Dispose();
                _requestExecutionState = null;
            }
        }

        /// <summary>
        /// Used on fault paths so a callback that rethrows its outcome, as NullResultHandler does
        /// through RethrowException, does not break the caller's sequence of notifications.
        /// </summary>
        private static void NotifyFaultResult(AsyncCallback<TResult> asyncCallback, Exception exceptionToReturn)
        {
            try
            {
                AsyncResult<TResult>.NotifyFaulted(asyncCallback, exceptionToReturn);
            }
            catch (Exception e)
            {
                // Only eat the exception that was handed to the callback.
                if (e != exceptionToReturn)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Reads a snapshot of the registered callbacks and completes each in registration order;
        /// an empty list does nothing.
        /// </summary>
        private static void NotifyCancelCallbacks(AsyncRpcRequestExecutionState<TRequestParameters, TResult> executionState)
        {
            var cancelCallbacks = executionState.CancelCallbacks;
            foreach (var cancelCallback in cancelCallbacks)
            {
                AsyncResult.NotifyCompleted(cancelCallback);
            }
        }

        /// <summary>
        /// Runs inside Execute's lock. The fault is posted to the background worker, so the
        /// caller's callback never runs on the Execute call stack while _lock is held.
        /// </summary>
        private void HandleSynchronousException(AsyncRpcRequestExecutionState<TRequestParameters, TResult> requestExecutionState, Exception exceptionToReturn)
        {
            // Cleanup internal state.
            CleanupRequest();

            // Notify things outside this method that we are finished before the asynchronous part.
            RequestFinishedHandler();

            // Synchronous exception should be returned through the async callback.
            _backgroundWorker.DoTask(() => NotifyFaultResult(requestExecutionState.AsyncCallback, exceptionToReturn));
        }

        /// <summary>
        /// Shared by Fail and Dispose, and does nothing when idle. Unlike the Handle methods, both
        /// notifications are posted to the background worker as one task, which keeps the async
        /// callback ahead of the cancel callbacks.
        /// </summary>
        private void FailRequestAndCleanup(string reason)
        {
            AsyncRpcRequestExecutionState<TRequestParameters, TResult> requestExecutionState;

            lock (_lock)
            {
                requestExecutionState = _requestExecutionState;
                if (requestExecutionState == null)
                {
                    return;
                }

                CleanupRequest();
            }

            RequestFinishedHandler();
            _backgroundWorker.DoTask(() =>
                                          {
                                              NotifyFaultResult(requestExecutionState.AsyncCallback, new SpectraOperationFailedException(reason));
                                              // BSA-1351: Cancel callback should report an error in asyncCallback.
                                              NotifyCancelCallbacks(requestExecutionState);
                                          });
        }

        /// <summary>
        /// Default callback when Execute gets null: a canceled outcome is ignored, and any other
        /// failure is rethrown from the callback.
        /// </summary>
        private static void NullResultHandler(AsyncResult<TResult> asyncResult)
        {
            try
            {
                asyncResult.RethrowException();
            }
            catch (PRIRONOR.DaVinci.Base.Exceptions.SpectraOperationCanceledException)
            {
                // Swallow exception.
            }
        }

        /// <summary>
        /// Sets _disposed first so that no new request can start, then fails any ongoing one with
        /// the reason Disposed. A second call finds no state and only sets the flag again.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                lock (_lock)
                {
                    _disposed = true;
                }
                FailRequestAndCleanup("Disposed");
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
