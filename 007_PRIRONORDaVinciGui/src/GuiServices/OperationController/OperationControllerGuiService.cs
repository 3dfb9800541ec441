/*
 * Wraps an operation controller for the GUI. It forwards the controller's state, current
 * operations and events, and covers the UI with invisible busy indicators while start and cancel
 * requests and state transitions are under way. Every Start and Cancel overload ends in Execute,
 * which shows an indicator, records it under a new request id, and builds one combined
 * precondition from the business-logic and UI checks before handing it to the controller. The
 * request's indicator is removed when the controller's callback reports a result. Controller
 * events first drive per-transition indicators on the UI thread and are then re-raised with this
 * service as sender.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.OperationController;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.Gui.GuiServices.OperationController
{
    public class OperationControllerGuiService : IOperationControllerGuiService, IDisposable
    {
        /// <summary>
        /// Used to run work on the UI thread and to test whether the caller is already on it; every
        /// indicator removal and the UI precondition go through it.
        /// </summary>
        private readonly ISyncWorker _uiWorker;
        private readonly IBusyIndicatorService _busyIndicatorService;
        private readonly IOperationController _operationController;
        /// <summary>
        /// Maps each request id made in Execute to its invisible indicator; Hide removes an entry
        /// once, so a second hide for the same request does nothing.
        /// </summary>
        private readonly Dictionary<Guid, Guid> _requestIdToInitialBusyIndicatorMap = new Dictionary<Guid, Guid>();
        /// <summary>
        /// Shown when a transition to RequestingCancel begins and hidden whenever the state becomes
        /// Idle; the field keeps its value after hiding.
        /// </summary>
        private Guid _requestingCancelBusyIndicator = Guid.Empty;
        /// <summary>
        /// Shown when a transition to RequestingStart begins; Guid.Empty means none is shown, and
        /// the field is reset to Empty once hidden.
        /// </summary>
        private Guid _requestingStartBusyIndicator = Guid.Empty;

        public OperationControllerGuiService(IOperationController operationController, ISyncWorker uiWorker, IBusyIndicatorService busyIndicatorService)
        {
            _operationController = ParameterHelper.ThrowIfNull(operationController, "operationController");
            _uiWorker = ParameterHelper.ThrowIfNull(uiWorker, "uiWorker");
            _busyIndicatorService = ParameterHelper.ThrowIfNull(busyIndicatorService, "busyIndicatorService");

            // These subscriptions are removed only in Dispose(bool), so the controller keeps a
            // reference to this service until it is disposed.
            _operationController.RunningOperationsChanged += OperationControllerOnRunningOperationsChanged;
            _operationController.TransitionStateChanged += OperationControllerOnTransitionStateChanged;
            _operationController.TransitionStateChanging += OperationControllerOnTransitionStateChanging;
        }

        #region OperationController delegation

        public TransitionState TransitionState
        {
            get { return _operationController.TransitionState; }
        }

        public event EventHandler<TransitionStateChangeEventArgs> TransitionStateChanged;

        public event EventHandler<TransitionStateChangeEventArgs> TransitionStateChanging;
        
        public event EventHandler<EventArgs> RunningOperationsChanged;

        public IEnumerable<IOperation> CurrentOperations
        {
            get { return _operationController.CurrentOperations; }
        }

        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        public bool IsOperationRunning<T>() where T : IOperation
        {
            return _operationController.IsOperationRunning<T>();
        }

        #endregion

        #region BusyIndicator
        
        /// <summary>
        /// Shows a visible or invisible indicator and hides it on the UI thread at the first
        /// TransitionStateChanged whose new state differs from currentTransitionState; the handler
        /// then unsubscribes itself so it acts once.
        /// </summary>
        public void ShowBusyIndicatorUntilTransitionStateChanged(TransitionState currentTransitionState, bool visible)
        {
            Guid busyIndicator = visible ? _busyIndicatorService.Show(false) : _busyIndicatorService.ShowInvisible();

            // Set to null first so the lambda can name itself when it unsubscribes.
            EventHandler<TransitionStateChangeEventArgs> handler = null;
            handler = (sender, args) =>
                      {
                          if (args.NewState != currentTransitionState)
                          {
                              _uiWorker.DoTask(() => _busyIndicatorService.Hide(busyIndicator));
                              _operationController.TransitionStateChanged -= handler;
                          }
                      };

            // Subscribes before re-reading the state, so a change in between is still seen; if the
            // state already differs, the indicator is hidden at once. Example: called with
            // Starting while the controller is already Idle, the check below hides it immediately.
            _operationController.TransitionStateChanged += handler;
            if (_operationController.TransitionState != currentTransitionState)
            {
                _uiWorker.DoTask(() => _busyIndicatorService.Hide(busyIndicator));
                _operationController.TransitionStateChanged -= handler;
            }
        }
        
        #endregion BusyIndicator

        #region Action

        public void Start(IOperation operation, bool exclusive)
        {
            // Uses an always-fulfilled business-logic precondition, no UI precondition and no
            // callback.
            Start(operation, exclusive, () => PreconditionResult.FulfilledResult, null);
        }

        public void Start(IOperation operation, bool exclusive, OperationControllerCallbackWithoutPrecondition callback)
        {
            // Adapts the one-argument callback to the two-argument form and drops the precondition
            // result; a null callback is allowed.
            Start(operation, exclusive, (result, preconditionResult) =>
                                        {
                                            if (callback != null)
                                            {
                                                callback(result);
                                            }
                                        }, () => PreconditionResult.FulfilledResult, null);
        }

        public void Start(IOperation operation, bool exclusive, Precondition<PreconditionResult> businessLogicPrecondition, Precondition<PreconditionResult> userInterfacePrecondition)
        {
            // At least one precondition is required because the combined precondition in Execute
            // calls whichever one is present.
            if (businessLogicPrecondition == null && userInterfacePrecondition == null)
            {
                throw new ArgumentException("businessLogicPrecondition or userInterfacePrecondition must be provided");
            }

            // Passes a null callback, so the caller is not told the request's outcome.
            Start(operation, exclusive, null, businessLogicPrecondition, userInterfacePrecondition);
        }

        public void Start<TPreconditionResult>(IOperation operation, bool exclusive, OperationControllerCallback<TPreconditionResult> callback, Precondition<TPreconditionResult> businessLogicPrecondition, Precondition<TPreconditionResult> userInterfacePrecondition)
                where TPreconditionResult : PreconditionResult
        {
            // Repeated here because this overload is public too.
            if (businessLogicPrecondition == null && userInterfacePrecondition == null)
            {
                throw new ArgumentException("businessLogicPrecondition or userInterfacePrecondition must be provided");
            }

            // Checked after the preconditions, so a missing precondition is reported first.
            ParameterHelper.ThrowIfNull(operation, "operation");

            // The lambda captures operation and exclusive; Execute supplies the combined
            // precondition and the wrapping callback.
            Execute(
                (precondition, actionCallback) => _operationController.Start(precondition, operation, exclusive, actionCallback),
                callback,
                businessLogicPrecondition,
                userInterfacePrecondition);
        }

        #endregion

        #region Cancel

        /// <summary>
        /// Runs action only when the cancel request ends as Executed, using an always-fulfilled
        /// business check and no UI check.
        /// </summary>
        public void Cancel(Action action, bool forceCancel)
        {
            Cancel(
                (state, preconditionResult) =>
                {
                    if (state == RequestState.Executed)
                    {
                        action();
                    }
                },
                forceCancel,
                () => PreconditionResult.FulfilledResult,
                null);
        }

        public void Cancel<TPreconditionResult>(OperationControllerCallback<TPreconditionResult> callback, bool forceCancel, Precondition<TPreconditionResult> businessLogicPrecondition, Precondition<TPreconditionResult> userInterfacePrecondition)
            where TPreconditionResult : PreconditionResult
        {
            if (businessLogicPrecondition == null && userInterfacePrecondition == null)
            {
                throw new ArgumentException("businessLogicPrecondition or userInterfacePrecondition must be provided");
            }

            // Unlike the Start overloads, a callback is required here.
            ParameterHelper.ThrowIfNull(callback, "cancelCallback");
            // Same shape as Start: the controller's Cancel receives the combined precondition, the
            // wrapping callback and forceCancel.
            Execute(
                (precondition, actionCallback) => _operationController.Cancel(precondition, actionCallback, forceCancel),
                callback,
                businessLogicPrecondition,
                userInterfacePrecondition);
        }

        #endregion Cancel

        private void Execute<TPreconditionResult>(Action<Precondition<TPreconditionResult>, OperationControllerCallback<TPreconditionResult>> action, OperationControllerCallback<TPreconditionResult> callback, Precondition<TPreconditionResult> businessLogicPrecondition, Precondition<TPreconditionResult> userInterfacePrecondition)
            where TPreconditionResult : PreconditionResult
        {
            // While waiting for the business logic precondition some time might pass. During this time we show an invisible busy indicator so that the user cannot
            // interact with the GUI until the process finishes.
            var requestId = Guid.NewGuid();
            // Keyed by a new id so that overlapping requests each remove only their own indicator.
            Guid initialBusyIndicator = _busyIndicatorService.ShowInvisible();
            _requestIdToInitialBusyIndicatorMap.Add(requestId, initialBusyIndicator);

            // Business check first: if it is unfulfilled or there is no UI check, its result is
            // returned; otherwise the UI check's result is returned. Example: business result
            // Fulfilled=false is returned and the UI check never runs; with no business check,
            // only the UI check runs.
            Precondition<TPreconditionResult> preconditionAction = () =>
                                                                   {
                                                                       if (businessLogicPrecondition != null)
                                                                       {
                                                                           TPreconditionResult check = businessLogicPrecondition();
                                                                           if (!check.Fulfilled || userInterfacePrecondition == null)
                                                                           {
                                                                                return check;
                                                                           }
                                                                       }

                                                                       // Runs the UI check on the UI worker and blocks the
                                                                       // precondition's thread until it returns, passing
                                                                       // int.MaxValue as the second argument.
                                                                       return _uiWorker.DoSyncTask(() => userInterfacePrecondition(), int.MaxValue);
                                                                   };
            action(
              preconditionAction,
              (result, preconditionResult) =>
              {
                  // if precondition or requestedCancel failes, we have to remove the busy indicator.
                  if (result == RequestState.RequestCancelled)
                  {
                      // On RequestCancelled the indicator is removed before the callback runs; for
                      // any other result it is removed after, so the UI stays blocked during the
                      // callback.
                      Hide(_requestIdToInitialBusyIndicatorMap, requestId);
                  }

                  if (callback != null)
                  {
                      callback(result, preconditionResult);
                  }

                  if (result != RequestState.RequestCancelled)
                  {
                      // Cleanup and Hide both post to the UI thread when needed, so the removal
                      // may happen after this line returns.
                      Cleanup(requestId);
                  }
              });
        }

        private void Cleanup(Guid requestId)
        {
            // Re-posts itself to the UI thread when called elsewhere, so the map and the indicator
            // are only touched there.
            if (_uiWorker.CheckAccess() == false)
            {
                _uiWorker.DoTask(() => Cleanup(requestId));
                return;
            }

            Hide(_requestIdToInitialBusyIndicatorMap, requestId);
        }

        /// <summary>
        /// Removes the map entry before hiding, so later calls for the same id find nothing and
        /// return.
        /// </summary>
        private void Hide(IDictionary<Guid, Guid> requestIdToBusyIndicatorMap, Guid requestId)
        {
            if (_uiWorker.CheckAccess() == false)
            {
                _uiWorker.DoTask(() => Hide(requestIdToBusyIndicatorMap, requestId));
                return;
            }

            Guid busyIndicator;
            if (requestIdToBusyIndicatorMap.TryGetValue(requestId, out busyIndicator))
            {
                requestIdToBusyIndicatorMap.Remove(requestId);
                _busyIndicatorService.Hide(busyIndicator);
            }
        }

        /// <summary>
        /// Runs for every TransitionStateChanged before subscribers are notified, re-posted to the
        /// UI thread if needed.
        /// </summary>
        private void OperationControllerOnTransitionStateChangedBusyIndicatorHandler(TransitionStateChangeEventArgs args)
        {
            if (_uiWorker.CheckAccess() == false)
            {
                _uiWorker.DoTask(() => OperationControllerOnTransitionStateChangedBusyIndicatorHandler(args));
                return;
            }

            // removes busy indicator of the requestincancel if sucessfully or unsucessfully cancled
            if (args.NewState == TransitionState.Idle)
            {
                // Runs on every change to Idle, whether the cancel succeeded or failed.
                _busyIndicatorService.Hide(_requestingCancelBusyIndicator);
            }

            // removes busy indicator if the requestinstart finishes or fails
            if (args.NewState != TransitionState.RequestingStart && _requestingStartBusyIndicator != Guid.Empty)
            {
                _busyIndicatorService.Hide(_requestingStartBusyIndicator);
                _requestingStartBusyIndicator = Guid.Empty;
            }
        }

        /// <summary>
        /// Shows invisible indicators as a transition begins, before subscribers of
        /// TransitionStateChanging hear of it.
        /// </summary>
        private void OperationControllerOnTransitionStateChangingBusyIndicatorHandler(TransitionStateChangeEventArgs args)
        {
            if (_uiWorker.CheckAccess() == false)
            {
                _uiWorker.DoTask(() => OperationControllerOnTransitionStateChangingBusyIndicatorHandler(args));
                return;
            }

            // Show busy indicator when requestingcancel and the others states are reached
            switch (args.NewState)
            {
                case TransitionState.RequestingCancel:
                    _requestingCancelBusyIndicator = _busyIndicatorService.ShowInvisible();
                    break;
                case TransitionState.RequestingStart:
                    _requestingStartBusyIndicator = _busyIndicatorService.ShowInvisible();
                    break;
                case TransitionState.Idle:
                case TransitionState.Starting:
                case TransitionState.Cancelling:
                    break;
                // Any TransitionState value not listed throws, so a new enum value needs a case
                // here.
                default:
                    throw new InvalidOperationException("Unknown TransitionState: " + args.NewState);
            }
        }
        
        private void OperationControllerOnRunningOperationsChanged(object sender, EventArgs eventArgs)
        {
            // Copied to a local so the null check and the call use the same delegate.
            var handler = RunningOperationsChanged;
            if (handler != null)
            {
                // Re-raised with this service as sender and new EventArgs instead of the
                // controller's.
                handler(this, new EventArgs());
            }
        }

        private void OperationControllerOnTransitionStateChanged(object sender, TransitionStateChangeEventArgs eventArgs)
        {
            // Indicator handling comes first but may be posted to the UI thread, so it can finish
            // after subscribers run.
            OperationControllerOnTransitionStateChangedBusyIndicatorHandler(eventArgs);

            var handler = TransitionStateChanged;
            if (handler != null)
            {
                handler(this, eventArgs);
            }
        }

        private void OperationControllerOnTransitionStateChanging(object sender, TransitionStateChangeEventArgs eventArgs)
        {
            OperationControllerOnTransitionStateChangingBusyIndicatorHandler(eventArgs);

            var handler = TransitionStateChanging;
            if (handler != null)
            {
                handler(this, eventArgs);
            }
        }

        #region IDisposable

        /// <summary>
        /// Only detaches the constructor's handlers; indicators still shown are not hidden.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _operationController.RunningOperationsChanged -= OperationControllerOnRunningOperationsChanged;
                _operationController.TransitionStateChanged -= OperationControllerOnTransitionStateChanged;
                _operationController.TransitionStateChanging -= OperationControllerOnTransitionStateChanging;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
