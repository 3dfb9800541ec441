namespace PRIRONOR.DaVinci.BusinessLogic.OperationController
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;

    using log4net;

    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Threading;

    /// <summary>
    /// Class to control all Operations in the LabX application
    /// </summary>
    public class OperationController : IOperationController
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(OperationController));
        private readonly object _lock = new object();
        private readonly List<IOperation> _operations = new List<IOperation>();
        private readonly Queue<IControllerRequest> _queuedControllerActions = new Queue<IControllerRequest>();
        private readonly IWorker _worker;
        private IControllerRequest _currentControllerRequest;
        private volatile TransitionState _transitionState;

        /// <summary>
        /// Initializes a new instance of the <see cref="OperationController"/> class.
        /// </summary>
        /// <param name="worker">Worker used to process the requests asynchronously.</param>
        public OperationController(IWorker worker)
        {
            this._worker = worker;
        }

        /// <summary>
        /// Event raised when the collection of CurrentOperations changes.
        /// </summary>
        public event EventHandler<EventArgs>? RunningOperationsChanged;

        /// <summary>
        /// Event raised when the TransitionState changes.
        /// </summary>
        public event EventHandler<TransitionStateChangeEventArgs>? TransitionStateChanged;

        /// <summary>
        /// Event raised when the TransitionState is changing away from a value.
        /// </summary>
        public event EventHandler<TransitionStateChangeEventArgs>? TransitionStateChanging;

        /// <summary>
        /// Gets a collection of running operations. Mind concurrency.
        /// </summary>
        public IEnumerable<IOperation> CurrentOperations
        {
            get
            {
                IEnumerable<IOperation> result;

                // Copied under the lock so callers can enumerate without holding it while the
                // worker changes the list.
                lock (this._lock)
                {
                    // copy operations collection to protect again concurrency issues
                    result = this._operations.ToArray();
                }

                return result;
            }
        }

        /// <summary>
        /// Determines whether an operation of a given type is running.
        /// </summary>
        /// <typeparam name="T">The type of the operation. Has to implement <see cref="IOperation"/>.</typeparam>
        /// <returns>
        /// Returns true if an operation of the specified type is running.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        public bool IsOperationRunning<T>() where T : IOperation
        {
            bool result;
            lock (this._lock)
            {
                result = this._operations.OfType<T>().Any();
            }

            return result;
        }

        /// <summary>
        /// Start the passed operation.
        /// </summary>
        /// <param name="operation">Operation to start.</param>
        /// <param name="exclusive">If setting to true all other running operations are canceled.</param>
        /// <param name="callback">Is called when the operation is started. Will be <c>null</c> when no callback is wanted.</param>
        public void Start(IOperation operation, bool exclusive, OperationControllerCallbackWithoutPrecondition callback)
        {
            // Passing a null precondition means CheckPrecondition returns null, which counts as
            // fulfilled.
            this.Start<PreconditionResult>(null, operation, exclusive, (result, preconditionResult) =>
            {
                // if the next callback is called, the preconditionResult will be == null
                if (callback != null)
                {
                    callback(result);
                }
            });
        }

        /// <summary>
        /// Start the passed operation.
        /// </summary>
        /// <param name="operation">Operation to start.</param>
        /// <param name="exclusive">If setting to true all other running operations are canceled.</param>
        /// <param name="forceCancel">If setting to true all other running operations are forced to cancel.</param>
        /// <param name="callback">Is called when the operation is started. Will be <c>null</c> when no callback is wanted.</param>
        public void Start(IOperation operation, bool exclusive, bool forceCancel, OperationControllerCallbackWithoutPrecondition callback)
        {
            this.Start<PreconditionResult>(null, operation, exclusive, forceCancel, (result, preconditionResult) =>
            {
                // if the next callback is called, the preconditionResult will be == null
                if (callback != null)
                {
                    callback(result);
                }
            });
        }

        /// <summary>
        /// Start the passed operation.
        /// </summary>
        /// <typeparam name="TPreconditionResult">The type of the precondition result.</typeparam>
        /// <param name="precondition">Precondition to check.</param>
        /// <param name="operation">Operation to start.</param>
        /// <param name="exclusive">If setting to true all other running operations are canceled.</param>
        /// <param name="callback">Is called when the precondition failed, or when the operation is started or failed to start.</param>
        public void Start<TPreconditionResult>(Precondition<TPreconditionResult>? precondition,  IOperation operation, bool exclusive, OperationControllerCallback<TPreconditionResult>? callback) where TPreconditionResult : PreconditionResult
        {
            this.Start(precondition, operation, exclusive, false, callback);
        }

        /// <summary>
        /// Start the passed operation.
        /// </summary>
        /// <typeparam name="TPreconditionResult">The type of the precondition result.</typeparam>
        /// <param name="precondition">Precondition to check.</param>
        /// <param name="operation">Operation to start.</param>
        /// <param name="exclusive">If setting to true all other running operations are canceled.</param>
        /// <param name="forceCancel">If setting to true all other running operations are forced to cancel.</param>
        /// <param name="callback">Is called when the precondition failed, or when the operation is started or failed to start.</param>
        public void Start<TPreconditionResult>(Precondition<TPreconditionResult>? precondition, IOperation operation, bool exclusive, bool forceCancel, OperationControllerCallback<TPreconditionResult>? callback) where TPreconditionResult : PreconditionResult
        {
            ParameterHelper.ThrowIfNull(operation, nameof(operation));

            Logger.DebugFormat(CultureInfo.InvariantCulture, "Start operation {0}", operation.GetType().FullName);

            // Nothing is started on the caller's thread; the request runs on the worker, or is
            // queued if another request is current.
            this.ExecuteOrQueueAsync(new DelegatingControllerRequest<TPreconditionResult>(precondition, (result, preconditionReason, actionCallback) => this.StartOperation(operation, actionCallback, result, preconditionReason), exclusive, forceCancel, callback));
        }
        #region Cancel

        /// <summary>
        /// Cancel all running operations, that are marked as cancelable.
        /// </summary>
        /// <param name="callback">Is called when the operation is started. Will be <c>null</c> when no callback is wanted.</param>
        /// <param name="forceCancel">If setting to true all operations are forced to cancel.</param>
        public void Cancel(OperationControllerCallbackWithoutPrecondition? callback, bool forceCancel)
        {
            this.Cancel<PreconditionResult>(null, (result, preconditionResult) =>
            {
                // if the next callback is called, the preconditionResult will be == null
                if (callback != null)
                {
                    callback(result);
                }
            }, forceCancel);
        }

        /// <summary>
        /// Cancel a specific operation.
        /// </summary>
        /// <param name="operation">Operation to cancel.</param>
        /// <param name="callback">Callback will be called with the result.</param>
        /// <param name="forceCancel">True if cancel should be forced.</param>
        public void CancelOperation(IOperation operation, OperationControllerCallbackWithoutPrecondition? callback, bool forceCancel)
        {
            Logger.DebugFormat(CultureInfo.InvariantCulture, "CancelOperation called. Current request: {0}", this._currentControllerRequest);

            var controllerAction = new DelegatingControllerRequest<PreconditionResult>(null, (requestState, preconditionReason, actionCallback) =>
                 this.CancelOperation(operation, forceCancel, requestState, preconditionReason, actionCallback), false, forceCancel, (result, preconditionResult) =>
                 {
                     // if the next callback is called, the preconditionResult will be == null
                     if (callback != null)
                     {
                         callback(result);
                     }
                 });

            this.ExecuteOrQueueAsync(controllerAction);
        }

        private void CancelOperation<TPreconditionResult>(IOperation operationToCancel, bool forceCancel, RequestState requestState, TPreconditionResult preconditionResult, OperationControllerCallback<TPreconditionResult>? actionCallback) where TPreconditionResult : PreconditionResult
        {
            OperationCancelCallback? callback = null;

            // A refused cancel request is reported directly; CallCancelCallback leaves the state
            // and the current request unchanged for RefusedCanceling.
            if (requestState == RequestState.RefusedCanceling)
            {
                this.CallCancelCallback(actionCallback, requestState, preconditionResult);

                return;
            }

            try
            {
                // Cancelling a single operation is not exclusive: the controller does not pick the
                // youngest and does not keep cancelling other operations.
                operationToCancel.Cancel(callback ?? (callback = (isOperationCancelled, isExecutionAllowed) => this._worker.DoTask(() =>
                    this.OnOperationCanceled(operationToCancel, preconditionResult, isOperationCancelled, isExecutionAllowed, actionCallback))), forceCancel);
            }
            finally
            {
                // Set in finally so that the Cancelling state is entered even if Cancel throws.
                this.TransitionState = TransitionState.Cancelling;
            }
        }

        private void OnOperationCanceled<TPreconditionResult>(IOperation canceledOperation, TPreconditionResult? preconditionResult, bool isOperationCancelled, bool isExecutionAllowed, OperationControllerCallback<TPreconditionResult>? actionCallback) where TPreconditionResult : PreconditionResult
        {
            if (isOperationCancelled)
            {
                lock (this._lock)
                {
                    // Only removed when the operation reports it was actually cancelled; otherwise
                    // it stays in the list and can still raise Finished.
                    this.RemoveOperation(canceledOperation);
                }
            }

            var operationResult = GetCancelRequestState(isOperationCancelled, isExecutionAllowed);

            // The callback runs before RunningOperationsChanged, and CallCancelCallback already
            // starts the next queued request.
            this.CallCancelCallback(actionCallback, operationResult, preconditionResult);

            if (isOperationCancelled)
            {
                this.RunningOperationsChanged.Raise(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Cancel all running operations, that are marked as cancelable.
        /// </summary>
        /// <typeparam name="TPreconditionResult">The type of the precondition result.</typeparam>
        /// <param name="precondition">Precondition to check.</param>
        /// <param name="callback">Is called when the precondition failed, or when the operations are cancelled.</param>
        /// <param name="forceCancel">If setting to true all operations are forced to cancel.</param>
        public void Cancel<TPreconditionResult>(Precondition<TPreconditionResult>? precondition, OperationControllerCallback<TPreconditionResult>? callback, bool forceCancel) where TPreconditionResult : PreconditionResult
        {
            Logger.DebugFormat(CultureInfo.InvariantCulture, "Cancel called. Current request: {0}", this._currentControllerRequest);

            // An exclusive request with no action of its own: CancelAndExecuteAction cancels
            // running operations from youngest to oldest, then reports the outcome through
            // CallCancelCallback.
            this.ExecuteOrQueueAsync(new DelegatingControllerRequest<TPreconditionResult>(precondition, (result, preconditionReason, actionCallback) => this.CallCancelCallback(actionCallback, result, preconditionReason), true, forceCancel, callback));
        }

        #endregion

        /// <summary>
        /// Gets or sets the current transition state and raises change events.
        /// </summary>
        public TransitionState TransitionState
        {
            get
            {
                return this._transitionState;
            }

            private set
            {
                // Events are raised only on a real change, so setting the same state twice
                // notifies nobody.
                var changed = this._transitionState != value;

                if (changed)
                {
                    // allow other threads to prepare for the state change first
                    this.TransitionStateChanging.Raise(this, new TransitionStateChangeEventArgs(value));

                    // then change the transition state
                    this._transitionState = value;

                    // raise an event so that all recipients know that the state has changed
                    this.TransitionStateChanged.Raise(this, new TransitionStateChangeEventArgs(value));
                }
            }
        }

        private void ExecuteOrQueueAsync(IControllerRequest controllerRequest)
        {
            this._worker.DoTask(() =>
            {
                // ignore sensitive Operations and all new request if Application is quitting
                var ignoreSensitiveOperations = (this.TransitionState == TransitionState.Cancelling || this.TransitionState == TransitionState.RequestingCancel) && !this._currentControllerRequest.ForceCancel;

                if (ignoreSensitiveOperations && !controllerRequest.ForceCancel)
                {
                    Logger.InfoFormat("Executing request: {0}, RefusedCanceling", controllerRequest);
                    // RefusedCanceling is the only state Execute allows without a prior Accept, so
                    // refused requests never receive an Accepted callback.
                    controllerRequest.Execute(RequestState.RefusedCanceling, null);
                    return;
                }
                else if (this._currentControllerRequest == null || (ignoreSensitiveOperations && controllerRequest.ForceCancel))
                {
                    // Runs immediately when nothing is current, or when a forced request overrides
                    // a non-forced cancel in progress; in that case the current request is ended
                    // with AbortedForcedCancel inside CancelAndExecuteAction.
                    this.CancelAndExecuteAction(controllerRequest);
                }
                else
                {
                    // queue new request since another request is currently taking place
                    this._queuedControllerActions.Enqueue(controllerRequest);
                    // Accept notifies the caller with Accepted at once, so a queued request
                    // reports acceptance before it is executed.
                    controllerRequest.Accept();
                }
            });
        }
        private void DequeueAndProcessAction()
        {
            if (this._queuedControllerActions.Count > 0)
            {
                // Each finished request pulls exactly one queued request, so the queue is drained
                // one request at a time in FIFO order.
                this.CancelAndExecuteAction(this._queuedControllerActions.Dequeue());
            }
            else
            {
                // Idle is only reached when no request is current and the queue is empty.
                this.TransitionState = TransitionState.Idle;
            }
        }

        /// <summary>
        /// Check precondition and execute request. Prolongs request when precondition and start callback both allow that.
        /// </summary>
        /// <param name="controllerRequest">Request to be dealt with.</param>
        private void CancelAndExecuteAction(IControllerRequest controllerRequest)
        {
            Logger.DebugFormat("Processing request: {0}", controllerRequest);

            var preconditionResult = controllerRequest.CheckPrecondition();

            // A null result means no precondition was given and counts as fulfilled.
            if (preconditionResult != null && !preconditionResult.Fulfilled)
            {
                // Accept must come before Execute, which throws for any state other than
                // RefusedCanceling on an unaccepted request.
                controllerRequest.Accept();

                Logger.DebugFormat("Executing request: {0}, AbortedPrecondition", controllerRequest);

                controllerRequest.Execute(RequestState.AbortedPrecondition, preconditionResult);
                return;
            }

            IOperation? exclusiveOperation = null;

            lock (this._lock)
            {
                // if there are currently running operations, cancel the youngest one when it's an exclusive operation
                if (controllerRequest.Exclusive && this._operations.Count > 0)
                {
                    // Only the youngest operation is cancelled here; the rest are cancelled one by
                    // one from HandleCancelCallbackDispatched until the list is empty.
                    exclusiveOperation = this._operations[this._operations.Count - 1];
                }
            }

            // A current request exists here only when ExecuteOrQueueAsync let a forced request
            // preempt it; it is aborted before being replaced.
            if (this._currentControllerRequest != null)
            {
                Logger.DebugFormat("Executing request: {0}, AbortedForcedCancel", controllerRequest);

                // mark current request for deletion
                this._currentControllerRequest.Execute(RequestState.AbortedForcedCancel, null);
            }

            // Must be set before CancelOperation, whose cancel callback is ignored unless its
            // request is still the current one.
            this._currentControllerRequest = controllerRequest;

            // if there is an operation, cancel the operation before starting the next
            if (exclusiveOperation != null)
            {
                // executionAllowed starts true and is ANDed with each operation's answer, so one
                // refusal in the chain prevents the request from running.
                this.CancelOperation(controllerRequest, exclusiveOperation, true, preconditionResult);
            }
            else
            {
                // nothing is running and we're ready to start
                controllerRequest.Accept();

                Logger.DebugFormat("Executing request: {0}, Executed", controllerRequest);

                controllerRequest.Execute(RequestState.Executed, preconditionResult);
            }
        }

        private void CancelOperation(IControllerRequest request, IOperation operation, bool executionAllowed, PreconditionResult? preconditionResult)
        {
            OperationCancelCallback? callback = null;

            // RequestingCancel is set before calling Cancel so that a request arriving meanwhile
            // is refused or, if forced, preempts this one.
            this.TransitionState = TransitionState.RequestingCancel;

            Logger.DebugFormat("Canceling: {0}, {1}", this._currentControllerRequest, operation);

            try
            {
                // The callback may come from any thread; HandleCancelCallback redirects it to the
                // worker before touching controller state.
                operation.Cancel(callback ?? (callback = (callbackOperationCancelled, callbackExecutionAllowed) => this.HandleCancelCallback(request, operation, callbackOperationCancelled, executionAllowed && callbackExecutionAllowed, preconditionResult)), request.ForceCancel);
            }
            finally
            {
                // Accept and the Cancelling state happen even if Cancel throws, so the caller is
                // still told the request was accepted.
                request.Accept();
                this.TransitionState = TransitionState.Cancelling;
            }
        }

        private void CallCancelCallback<TPreconditionResult>(OperationControllerCallback<TPreconditionResult>? callback, RequestState result, TPreconditionResult? preconditionResult) where TPreconditionResult : PreconditionResult
        {
            // A refused request did not become current, so it must neither change the state nor
            // clear the current request.
            if (result != RequestState.RefusedCanceling)
            {
                this.TransitionState = TransitionState.RequestingStart;
            }

            try
            {
                if (callback != null)
                {
                    callback.Invoke(result, preconditionResult);
                }
            }
            finally
            {
                // In finally so that the next queued request is still processed if the caller's
                // callback throws.
                if (result != RequestState.RefusedCanceling)
                {
                    Logger.DebugFormat("Finished cancel request: {0}, {1}", this._currentControllerRequest, result);

                    // the current operation was cancelled, allowing another operation to start
                    this._currentControllerRequest = null;

                    this.DequeueAndProcessAction();
                }
            }
        }

        private void StartOperation<TPreconditionResult>(IOperation operation, OperationControllerCallback<TPreconditionResult>? startCallback, RequestState result, TPreconditionResult? preconditionResult) where TPreconditionResult : PreconditionResult
        {
            OperationStartCallback? callback = null;

            if (result != RequestState.RefusedCanceling)
            {
                this.TransitionState = TransitionState.RequestingStart;
            }

            // Every non-Executed state ends the request here without starting the operation.
            if (result != RequestState.Executed)
            {
                // something failed, call back immediately and continue with next start request in queue
                if (startCallback != null)
                {
                    startCallback(result, preconditionResult);
                }

                // A refused request never became current, so clearing it here would drop another
                // request in flight.
                if (result != RequestState.RefusedCanceling)
                {
                    Logger.DebugFormat("Finished start request: {0}, {1}", this._currentControllerRequest, result);
                    this._currentControllerRequest = null;

                    this.DequeueAndProcessAction();
                }
            }
            else
            {
                // times are good, start the operation
                operation.Start(callback ?? (callback = (started) => this.HandleStartCallback(operation, startCallback, started, preconditionResult)));
                // Set after Start returns; if Start calls back synchronously, the callback is
                // dispatched to the worker, so this assignment still happens first.
                this.TransitionState = TransitionState.Starting;
            }
        }
        private void HandleStartCallback<TPreconditionResult>(IOperation operation, OperationControllerCallback<TPreconditionResult>? startCallback, bool started, TPreconditionResult? preconditionResult) where TPreconditionResult : PreconditionResult
        {
            // Operation callbacks may come from any thread; all controller state is changed only
            // on the worker.
            this._worker.DoTask(() => this.HandleStartCallbackDispatched(operation, startCallback, started, preconditionResult));
        }

        private void HandleStartCallbackDispatched<TPreconditionResult>(IOperation operation, OperationControllerCallback<TPreconditionResult>? startCallback, bool started, TPreconditionResult? preconditionResult) where TPreconditionResult : PreconditionResult
        {
            // subscribe to operation and add to currentOperations list
            lock (this._lock)
            {
                if (started)
                {
                    // Subscribed under the lock together with the add, so Finished cannot remove
                    // an operation that is not in the list yet.
                    operation.Finished += this.CurrentOperationOnFinished;

                    this._operations.Add(operation);
                }
            }

            Logger.DebugFormat("HandleStartCallbackDispatched: {0}, {1}->{2}", this._currentControllerRequest, RequestState.Executed, started);

            // The current request is released and the next queued one is processed before the
            // caller's callback, so the callback sees the next request already under way.
            this._currentControllerRequest = null;

            this.DequeueAndProcessAction();

            var requestState = started ? RequestState.Executed : RequestState.AbortedStartFailed;
            if (startCallback != null)
            {
                startCallback(requestState, preconditionResult);
            }

            if (started)
            {
                this.RunningOperationsChanged.Raise(this, EventArgs.Empty);
            }
        }

        private void RemoveOperation(IOperation operation)
        {
            this._operations.Remove(operation);
            // Unsubscribing prevents a later Finished event from trying to remove the operation
            // again.
            operation.Finished -= this.CurrentOperationOnFinished;
        }

        private void CurrentOperationOnFinished(object? sender, EventArgs eventArgs)
        {
            this._worker.DoTask(() =>
            {
                lock (this._lock)
                {
                    // The cast gives null if the sender is not an IOperation.
                    this.RemoveOperation(sender as IOperation);
                }

                Logger.DebugFormat("Operation finished: {0}", sender.GetType().FullName);

                this.RunningOperationsChanged.Raise(this, EventArgs.Empty);
            });
        }

        private void HandleCancelCallback(IControllerRequest controllerRequest, IOperation canceledOperation, bool operationCancelled, bool executionAllowed, PreconditionResult? preconditionResult)
        {
            this._worker.DoTask(() => this.HandleCancelCallbackDispatched(controllerRequest, canceledOperation, operationCancelled, executionAllowed, preconditionResult));
        }

        private void HandleCancelCallbackDispatched(IControllerRequest controllerRequest, IOperation canceledOperation, bool operationCancelled, bool executionAllowed, PreconditionResult? preconditionResult)
        {
            // A forced request may have replaced this one while the cancel was pending; a stale
            // callback must not execute the new request.
            if (controllerRequest != this._currentControllerRequest)
            {
                Logger.DebugFormat("Cancel Callback ignored - no longer current request: {0}, {1}", controllerRequest, canceledOperation);

                // Ignore callback from cancel since the current request is no longer the one
                // that started the canceling
                return;
            }

            Logger.DebugFormat("Cancel Callback: {0}, {1}", this._currentControllerRequest, canceledOperation);

            IOperation? operationToCancel = null;

            // be sure about the state, then cancel / process callback
            lock (this._lock)
            {
                if (operationCancelled)
                {
                    this.RemoveOperation(canceledOperation);

                    if (this._operations.Count > 0)
                    {
                        // Cancelling continues with the next youngest, e.g. with operations A, B,
                        // C, first C, then B, then A.
                        operationToCancel = this._operations[this._operations.Count - 1]; // cancel youngest
                    }
                }
            }

            if (operationToCancel != null)
            {
                // if there are more operations to cancel
                this.RunningOperationsChanged.Raise(this, EventArgs.Empty);
                // Uses the current request, which equals controllerRequest because of the check
                // above.
                this.CancelOperation(this._currentControllerRequest, operationToCancel, executionAllowed, preconditionResult);
            }
            else
            {
                var cancelRequestState = GetCancelRequestState(operationCancelled, executionAllowed);

                Logger.DebugFormat("Executing request: {0}, {1}", this._currentControllerRequest, cancelRequestState);

                this._currentControllerRequest.Execute(cancelRequestState, preconditionResult);

                if (operationCancelled)
                {
                    this.RunningOperationsChanged.Raise(this, EventArgs.Empty);
                }
            }
        }

        private static RequestState GetCancelRequestState(bool operationCancelled, bool executionAllowed)
        {
            // Executed only when the operation was cancelled and every operation in the chain
            // allowed execution; otherwise FinishedCancel, so the start request does not run its
            // operation.
            var cancelRequestState = operationCancelled && executionAllowed ? RequestState.Executed : RequestState.AbortedCancelResult;
            return cancelRequestState;
        }
        private delegate void ControllerAction<TPreconditionResult>(RequestState result, TPreconditionResult? preconditionReason, OperationControllerCallback<TPreconditionResult>? callback) where TPreconditionResult : PreconditionResult;

        private class DelegatingControllerRequest<TPreconditionResult> : IControllerRequest where TPreconditionResult : PreconditionResult
        {
            private readonly Guid _requestId;
            private readonly Precondition<TPreconditionResult>? _precondition;
            private readonly ControllerAction<TPreconditionResult>? _action;
            private readonly OperationControllerCallback<TPreconditionResult>? _callback;

            private bool _isAccepted;
            public DelegatingControllerRequest(Precondition<TPreconditionResult>? precondition, ControllerAction<TPreconditionResult>? action, bool exclusive, bool forceCancel, OperationControllerCallback<TPreconditionResult>? callback)
            {
                this._requestId = Guid.NewGuid();
                this._precondition = precondition;
                this._action = action;
                this._callback = callback;

                this.Exclusive = exclusive;
                this.ForceCancel = forceCancel;
            }

            public bool Exclusive { get; private set; }

            public bool ForceCancel { get; private set; }

            public void Execute(RequestState result, PreconditionResult? preconditionResult)
            {
                // Guards the order Accept, then Execute; only RefusedCanceling may skip
                // acceptance.
                if (!this._isAccepted && result != RequestState.RefusedCanceling)
                {
                    throw new InvalidOperationException("Controller Request must be accepted first");
                }

                // The value originates from this request's own precondition, so its runtime type
                // matches TPreconditionResult; null stays null.
                var convertedPreconditionResult = (TPreconditionResult?)preconditionResult;
                this._action?.Invoke(result, convertedPreconditionResult, this._callback);
            }

            public void Accept()
            {
                // Repeated Accept calls are ignored, so the Accepted callback fires at most once
                // per request.
                if (this._isAccepted)
                {
                    return;
                }

                this._isAccepted = true;

                this._callback?.Invoke(RequestState.Accepted, null);
            }

            public PreconditionResult? CheckPrecondition()
            {
                return this._precondition?.Invoke();
            }

            /// <summary>
            /// The per-request Guid lets log lines about the same request be matched.
            /// </summary>
            public override string ToString() => this._requestId.ToString();
        }

        private interface IControllerRequest
        {
            bool Exclusive { get; }

            bool ForceCancel { get; }

            void Execute(RequestState result, PreconditionResult? preconditionResult);

            PreconditionResult? CheckPrecondition();

            void Accept();
        }
    }
}
