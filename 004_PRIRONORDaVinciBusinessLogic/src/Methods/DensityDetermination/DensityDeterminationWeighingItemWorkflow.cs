/*
 * Runs one density determination item through a Stateless state machine. The item starts with a
 * start confirmation and a parameter check, then zeroing (pycnometer) or taring (the other types),
 * then one weighing, or two for Solid, then a density confirmation before returning to the initial
 * state. Every public action and every device completion callback is queued on the worker and runs
 * under ServiceLock, and all of them stop once the object is disposed. Zeroing and taring go
 * through the environment-aware weighing service, and weighing goes through the result adder;
 * their finished callbacks fire the triggers that advance or abort a step. Each transition logs
 * and raises StateChanged, and so does every AllowAddResult change on the adder. The current item
 * has to be set through UpdateCurrentItem before Cancel or the parameter check run, because both
 * read it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using Stateless;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination
{
    /// <summary>
    /// Serves as both the density-specific workflow and the generic weighing workflow, and the two
    /// interfaces share the same State and the same state machine.
    /// </summary>
    internal class DensityDeterminationWeighingItemWorkflow : IDensityDeterminationWeighingItemWorkflow, IInternalWeighingItemWorkflow
    {
        /// <summary>
        /// Every state machine fire and every callback reaction is queued through this worker by
        /// DoTaskOnWorker, so they run one at a time and never on the caller's or the device's
        /// thread.
        /// </summary>
        private readonly IWorker _worker;

        private readonly IEnvironmentAwareWeighingService _environmentAwareWeighingService;

        private readonly IWeighingResultAdder _weighingResultAdder;

        /// <summary>
        /// Set by UpdateCurrentItem and cleared by ReleaseResources, so it is null until an item
        /// has been loaded and again after disposal.
        /// </summary>
        private IDensityDeterminationItem _densityDeterminationItem;
        private DensityDeterminationWeighingItemWorkflowState _state;
        /// <summary>
        /// Set only when a tare process ends with Success, from its adjustment state, and reset to
        /// None whenever TaringAborted is left; Canceled, Abort and Exception outcomes leave it
        /// unchanged.
        /// </summary>
        private DensityDeterminationTareAbortReason _tareAbortReason;
        private static readonly ILog Logger = LogManager.GetLogger(typeof(DensityDeterminationWeighingItemWorkflow));

        private bool _disposed;

        /// <summary>
        /// Built in InitStateMachine, where it reads and writes its state through the State
        /// property rather than keeping a copy of its own.
        /// </summary>
        private StateMachine<DensityDeterminationWeighingItemWorkflowState, Trigger> _stateMachine;
        /// <summary>
        /// Parameterized form of GoToNextState that carries the validation callback, so the
        /// weighing states' OnEntryFrom handlers can pass it on to StartWeighing.
        /// </summary>
        private StateMachine<DensityDeterminationWeighingItemWorkflowState, Trigger>.TriggerWithParameters<Action<object>> _triggerGoToNextState;

        #region Constructors

        public DensityDeterminationWeighingItemWorkflow(DensityDeterminationType determinationType, IWorker worker, IEnvironmentAwareWeighingService environmentAwareWeighingService, IWeighingResultAdder weighingResultAdder)
        {
            DeterminationType = determinationType;
            // The three dependencies are checked here, so the rest of the class can use them
            // without null checks.
            _worker = ParameterHelper.ThrowIfNull(worker, "worker");
            _environmentAwareWeighingService = ParameterHelper.ThrowIfNull(environmentAwareWeighingService, "environmentAwareWeighingService");
            _weighingResultAdder = ParameterHelper.ThrowIfNull(weighingResultAdder, "weighingResultAdder");

            // Puts the workflow in StartAndParameterConfirmationPending1Of2 and wires every
            // transition before any event can reach this instance.
            InitStateMachine();

            // Unsubscribed again in ReleaseResources, so a disposed workflow no longer reacts to
            // the adder.
            _weighingResultAdder.PropertyChanged += OnWeighingResultAdderPropertyChanged;
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised after every transition and whenever the adder's AllowAddResult changes, each time
        /// from a worker task.
        /// </summary>
        public event EventHandler StateChanged;

        /// <summary>
        /// Raised once per weighing with the raw outcome and progress, before the state machine
        /// reacts to that outcome.
        /// </summary>
        public event EventHandler<WeighingResultAddedEventArgs> WorkflowAddResultFinished;

        #endregion

        #region IDensityDeterminationWeighingItemWorkflow Members

        public DensityDeterminationTareAbortReason TareAbortReason
        {
            get { return _tareAbortReason; }
        }

        public DensityDeterminationType DeterminationType { get; private set; }

        /// <summary>
        /// Set by ValidateDensity after a weighing when the last item with a result passes density
        /// validation, and cleared on cancel, on a failed validation and on disposal.
        /// </summary>
        public IDensityDeterminationItem LastAddedItemIfDensityWasValid { get; private set; }

        #endregion

        #region IWeighingItemWorkflow Members

        public DensityDeterminationWeighingItemWorkflowState State
        {
            get { return _state; }

            private set { _state = value; }
        }

        public DensityDeterminationWeighingItemWorkflowState GetState()
        {
            return State;
        }

        public object GetState(Type type)
        {
            // Only the density state enum type is accepted; any other type makes the caller's
            // request invalid.
            if (type != typeof(DensityDeterminationWeighingItemWorkflowState))
            {
                throw new InvalidOperationException("Invalid type.");
            }

            return GetState();
        }

        public bool IsStarted
        {
            // Only the initial state counts as not started, so start, zero and tare are offered
            // only there.
            get { return State != DensityDeterminationWeighingItemWorkflowState.StartAndParameterConfirmationPending1Of2; }
        }

        public bool IsStartPossible
        {
            get { return !IsStarted; }
        }

        /// <summary>
        /// Follows the transitions configured in InitStateMachine: confirmation and aborted states
        /// can advance, and the running process states cannot.
        /// </summary>
        public bool IsGoToNextStatePossible
        {
            get
            {
                switch (State)
                {
                    case DensityDeterminationWeighingItemWorkflowState.StartAndParameterConfirmationPending1Of2:
                        return false;
                    case DensityDeterminationWeighingItemWorkflowState.StartAndParameterConfirmationPending2Of2:
                    case DensityDeterminationWeighingItemWorkflowState.ZeroingConfirmationPending:
                    case DensityDeterminationWeighingItemWorkflowState.TaringConfirmationPending:
                    case DensityDeterminationWeighingItemWorkflowState.TaringAborted:
                        return true;
                    case DensityDeterminationWeighingItemWorkflowState.WeighingConfirmationPending1Of1:
                    case DensityDeterminationWeighingItemWorkflowState.WeighingConfirmationPending1Of2:
                    case DensityDeterminationWeighingItemWorkflowState.WeighingConfirmationPending2Of2:
                        // A weighing confirmation can advance only while the adder allows adding a
                        // result; OnWeighingResultAdderPropertyChanged raises StateChanged when
                        // that flag changes so listeners re-read this value.
                        return _weighingResultAdder.AllowAddResult;
                    case DensityDeterminationWeighingItemWorkflowState.Zeroing:
                    case DensityDeterminationWeighingItemWorkflowState.Taring:
                    case DensityDeterminationWeighingItemWorkflowState.Weighing1Of1:
                    case DensityDeterminationWeighingItemWorkflowState.Weighing1Of2:
                    case DensityDeterminationWeighingItemWorkflowState.Weighing2Of2:
                    // The machine still permits GoToNextState from DensityConfirmationPending, and
                    // IsAutomaticGoToNextStateByUserInterfaceExpected is true only in this state.
                    case DensityDeterminationWeighingItemWorkflowState.DensityConfirmationPending:
                        return false;
                    default:
                        // Reached only for a state value that this switch does not list.
                        throw new InvalidOperationException("Unknown state: " + State);
                }
            }
        }

        public bool IsAutomaticGoToNextStateByUserInterfaceExpected
        {
            get { return State == DensityDeterminationWeighingItemWorkflowState.DensityConfirmationPending; }
        }

        public bool IsRetryPossible
        {
            get { return false; }
        }

        /// <summary>
        /// True in exactly the states that have a Cancel transition configured;
        /// StartAndParameterConfirmationPending2Of2 has none, so it reports false.
        /// </summary>
        public bool IsCancelPossible
        {
            get
            {
                switch (State)
                {
                    case DensityDeterminationWeighingItemWorkflowState.StartAndParameterConfirmationPending1Of2:
                    case DensityDeterminationWeighingItemWorkflowState.StartAndParameterConfirmationPending2Of2:
                        return false;
                    case DensityDeterminationWeighingItemWorkflowState.ZeroingConfirmationPending:
                    case DensityDeterminationWeighingItemWorkflowState.TaringConfirmationPending:
                    case DensityDeterminationWeighingItemWorkflowState.TaringAborted:
                    case DensityDeterminationWeighingItemWorkflowState.WeighingConfirmationPending1Of1:
                    case DensityDeterminationWeighingItemWorkflowState.WeighingConfirmationPending1Of2:
                    case DensityDeterminationWeighingItemWorkflowState.WeighingConfirmationPending2Of2:
                        return true;
                    case DensityDeterminationWeighingItemWorkflowState.Zeroing:
                    case DensityDeterminationWeighingItemWorkflowState.Taring:
                    case DensityDeterminationWeighingItemWorkflowState.Weighing1Of1:
                    case DensityDeterminationWeighingItemWorkflowState.Weighing1Of2:
                    case DensityDeterminationWeighingItemWorkflowState.Weighing2Of2:
                    case DensityDeterminationWeighingItemWorkflowState.DensityConfirmationPending:
                        return false;
                    default:
                        throw new InvalidOperationException("Unknown state: " + State);
                }
            }
        }

        public bool IsAddResultPossible
        {
            get { return false; }
        }

        public bool IsZeroPossible
        {
            get { return !IsStarted; }
        }

        public bool IsTarePossible
        {
            get { return !IsStarted; }
        }

        public bool CanSuspendExecution
        {
            get { return true; }
        }

        public bool IsProcessing
        {
            get
            {
                // These are the states whose entry started a device process; each is left only
                // when that process's finished callback fires a completed or aborted trigger.
                var isProcessing = (State == DensityDeterminationWeighingItemWorkflowState.Zeroing || State == DensityDeterminationWeighingItemWorkflowState.Taring || State == DensityDeterminationWeighingItemWorkflowState.Weighing1Of1 || State == DensityDeterminationWeighingItemWorkflowState.Weighing1Of2 || State == DensityDeterminationWeighingItemWorkflowState.Weighing2Of2);
                return isProcessing;
            }
        }

        /// <summary>
        /// The callback is not used. Start is configured only from the initial state, and from any
        /// other state the unhandled-trigger handler ignores it.
        /// </summary>
        public void StartAsync(Action<object> validationFailedCallback)
        {
            DoTaskOnWorker(() => _stateMachine.Fire(Trigger.Start), "StartAsync");
        }

        public void CancelAsync()
        {
            DoTaskOnWorker(() =>
            {
                // Cleared first so that a density result excluded by the task is no longer
                // reported as valid.
                LastAddedItemIfDensityWasValid = null;
                //cancel the current work item and remove a valid density result (if necessary)
                var task = (IDensityDeterminationTask)_densityDeterminationItem.Task;
                task.CancelCurrentItemAndExcludeIfHasAlreadyResult();

                // The task-level cancel above runs even in states without a Cancel transition,
                // where this trigger is ignored.
                _stateMachine.Fire(Trigger.Cancel);
            }, "CancelAsync");
        }

        public void CancelCurrentStepAsync()
        {
            // Only asks the service to stop its running process; the state change comes later from
            // that process's finished callback.
            DoTaskOnWorker(() => _environmentAwareWeighingService.CancelEnvironmentAwareWeighing(), "CancelCurrentStepAsync");
        }

        public void GoToNextStateAsync(Action<object> validationFailedCallback)
        {
            // Checked synchronously, so a null callback fails in the caller before anything is
            // queued.
            ParameterHelper.ThrowIfNull(validationFailedCallback, "validationFailedCallback");

            DoTaskOnWorker(() =>
            {
                // Runs inside the worker task, so the check sees the state as it is when the task
                // executes, not when it was queued.
                if (ValidateGoToNextStatePossible(validationFailedCallback))
                {
                    // Transitions into the weighing states hand this callback to StartWeighing;
                    // all other transitions ignore the parameter.
                    _stateMachine.Fire(_triggerGoToNextState, validationFailedCallback);
                }
            }, "GoToNextStateAsync");
        }

        private bool ValidateGoToNextStatePossible(Action<object> validationFailedCallback)
        {
            // Parameters are validated only when leaving StartAndParameterConfirmationPending2Of2;
            // every other state passes straight through.
            return _state != DensityDeterminationWeighingItemWorkflowState.StartAndParameterConfirmationPending2Of2 || ValidateItemParameters(validationFailedCallback);
        }

        private bool ValidateItemParameters(Action<object> validationFailedCallback)
        {
            // Example: a Sinker item with Temperature and SinkerVolume both null gives two keys,
            // the callback receives UndefinedParameters with both, and the state stays where it
            // is.
            var undefinedParametersTranslationKeys = GetUndefinedParametersTranslationKeys();
            if (!undefinedParametersTranslationKeys.Any())
            {
                return true;
            }

            // The payload goes out typed as object, so receivers must cast it back to this
            // KeyValuePair to read the reason and the keys.
            validationFailedCallback(new KeyValuePair<DensityDeterminationWeighingItemWorkflowValidationFailed, IList<string>>(DensityDeterminationWeighingItemWorkflowValidationFailed.UndefinedParameters, undefinedParametersTranslationKeys));
            return false;
        }

        private void ValidateDensity(Action<object> validationFailedCallback)
        {
            //Validate density of last weighing item (task might have more for density determination with advanced repeatability)
            var items = _densityDeterminationItem.Task.Items.Cast<IDensityDeterminationItem>();
            // Last with a predicate throws when no item has a result; the only caller runs this
            // after a weighing reported OutputAvailable.
            var lastWeighingItemWithResult = items.Last(item => item.HasResult);
            var densityIsValid = lastWeighingItemWithResult.ValidateDensity();
            if (densityIsValid)
            {
                LastAddedItemIfDensityWasValid = lastWeighingItemWithResult;
            }
            else
            {
                LastAddedItemIfDensityWasValid = null;

                // A null callback only skips the notification; the valid item has already been
                // cleared.
                if (validationFailedCallback == null)
                {
                    return;
                }

                // Plausibility failures carry no key list, so the second value is null.
                validationFailedCallback(new KeyValuePair<DensityDeterminationWeighingItemWorkflowValidationFailed, IList<string>>(DensityDeterminationWeighingItemWorkflowValidationFailed.PlausibilityError, null));
            }
        }

        private IList<string> GetUndefinedParametersTranslationKeys()
        {
            // The keys are translation placeholders in braces, and each missing parameter adds
            // exactly one.
            var undefinedParametersTranslationKeys = new List<string>();

            // Temperature is required for every determination type.
            if (_densityDeterminationItem.Temperature == null)
            {
                undefinedParametersTranslationKeys.Add("{TaskWorkScreenParametersTemperature}");
            }
            switch (DeterminationType)
            {
                case DensityDeterminationType.Pycno:
                    if (_densityDeterminationItem.PycnometerVolume == null)
                    {
                        undefinedParametersTranslationKeys.Add("{TaskWorkScreenParametersPycnometerVolume}");
                    }
                    if (_densityDeterminationItem.PycnometerWeight == null)
                    {
                        undefinedParametersTranslationKeys.Add("{TaskWorkScreenParametersPycnometerWeight}");
                    }
                    break;
                case DensityDeterminationType.Sinker:
                    if (_densityDeterminationItem.SinkerVolume == null)
                    {
                        undefinedParametersTranslationKeys.Add("{TaskWorkScreenParametersSinkerVolume}");
                    }
                    break;
                case DensityDeterminationType.Solid:
                    if (String.IsNullOrEmpty(_densityDeterminationItem.AuxiliaryLiquidName))
                    {
                        undefinedParametersTranslationKeys.Add("{TaskWorkScreenParametersAuxiliaryLiquidName}");
                    }
                    // Density is required only for a custom auxiliary liquid; for the other
                    // liquids a missing value is accepted.
                    if (_densityDeterminationItem.AuxiliaryLiquidDensity == null && _densityDeterminationItem.AuxiliaryLiquid == AuxiliaryLiquid.Custom)
                    {
                        undefinedParametersTranslationKeys.Add("{TaskWorkScreenParametersAuxiliaryLiquidDensity}");
                    }
                    break;
                default:
                    // Reached only for a determination type not handled above.
                    throw new InvalidOperationException("Unknown determination type " + DeterminationType);
            }

            return undefinedParametersTranslationKeys;
        }

        /// <summary>
        /// Kept empty on purpose, since IsRetryPossible is always false for this workflow.
        /// </summary>
        public void RetryAsync()
        {
        }

        /// <summary>
        /// Does nothing in this workflow.
        /// </summary>
        public void UpdateAutomaticProceedAllowed(bool value)
        {
        }

        /// <summary>
        /// Switches the workflow to a new item and, when that item is halfway through a
        /// two-weighing determination, jumps straight to the second weighing.
        /// </summary>
        public void UpdateCurrentItem(IWeighingItem weighingItem)
        {
            var oldDensityDeterminationItem = _densityDeterminationItem;

            var newDensityDeterminationItem = weighingItem as IDensityDeterminationItem;

            // Items of other kinds, null and the item already loaded are ignored, so reloading the
            // same item never fires the trigger a second time.
            if (newDensityDeterminationItem == null || newDensityDeterminationItem == oldDensityDeterminationItem)
            {
                return;
            }

            _densityDeterminationItem = newDensityDeterminationItem;

            var isSecondWeighingStepRequired = _densityDeterminationItem.IsSecondWeighingStepRequired;
            // Example: a Solid item that has a result but no ResultOfSecondWeighingStep, and that
            // needs a second step, counts as having its first of two results.
            var isFirstResultReady = _densityDeterminationItem.HasResult && _densityDeterminationItem.ResultOfSecondWeighingStep == null;
            if (isSecondWeighingStepRequired && isFirstResultReady)
            {
                Action task = () =>
                              {
                                  // Configured only from the initial state, where it moves to
                                  // WeighingConfirmationPending2Of2; in any other state the
                                  // unhandled-trigger handler ignores it.
                                  _stateMachine.Fire(Trigger.ItemWithFirstOfTwoResultsLoaded);
                              };
                DoTaskOnWorker(task, "UpdateCurrentItem");
            }
        }

        #endregion

        #region State Machine

        private void InitStateMachine()
        {
            // Set before the machine is built, because the machine reads its starting state
            // through the State accessor.
            State = DensityDeterminationWeighingItemWorkflowState.StartAndParameterConfirmationPending1Of2;

            _stateMachine = new StateMachine<DensityDeterminationWeighingItemWorkflowState, Trigger>(() => State, s => State = s);
            // Stateless throws on an unhandled trigger by default; this empty handler makes such
            // triggers do nothing, which the public methods rely on when they are called in the
            // wrong state.
            _stateMachine.OnUnhandledTrigger((s, t) =>
                {
                });

            // Runs after every state change, including changes that return to the same state
            // through a different path.
            _stateMachine.OnTransitioned(Transitioned);

            _triggerGoToNextState = new StateMachine<DensityDeterminationWeighingItemWorkflowState, Trigger>.TriggerWithParameters<Action<object>>(Trigger.GoToNextState);

            _stateMachine.Configure(DensityDeterminationWeighingItemWorkflowState.StartAndParameterConfirmationPending1Of2)
                         .Permit(Trigger.Start, DensityDeterminationWeighingItemWorkflowState.StartAndParameterConfirmationPending2Of2)
                         .Permit(Trigger.ItemWithFirstOfTwoResultsLoaded, DensityDeterminationWeighingItemWorkflowState.WeighingConfirmationPending2Of2);

            // Chosen when the trigger fires: Pycno goes to zeroing, while Sinker and Solid go to
            // taring.
            _stateMachine.Configure(DensityDeterminationWeighingItemWorkflowState.StartAndParameterConfirmationPending2Of2)
                         .PermitDynamic(Trigger.GoToNextState, () => (DeterminationType == DensityDeterminationType.Pycno)
                                                                         ? DensityDeterminationWeighingItemWorkflowState.ZeroingConfirmationPending
                                                                         : DensityDeterminationWeighingItemWorkflowState.TaringConfirmationPending);

            _stateMachine.Configure(DensityDeterminationWeighingItemWorkflowState.ZeroingConfirmationPending)
                         .Permit(Trigger.GoToNextState, DensityDeterminationWeighingItemWorkflowState.Zeroing)
                         .Permit(Trigger.Cancel, DensityDeterminationWeighingItemWorkflowState.StartAndParameterConfirmationPending1Of2);
            // Entering Zeroing starts the device process; an abort returns to the confirmation
            // state so the user can try again, and success leads to a single weighing.
            _stateMachine.Configure(DensityDeterminationWeighingItemWorkflowState.Zeroing)
                         .OnEntry(StartZeroing)
                         .Permit(Trigger.ZeroingCompleted, DensityDeterminationWeighingItemWorkflowState.WeighingConfirmationPending1Of1)
                         .Permit(Trigger.ZeroingAborted, DensityDeterminationWeighingItemWorkflowState.ZeroingConfirmationPending);

            _stateMachine.Configure(DensityDeterminationWeighingItemWorkflowState.TaringConfirmationPending)
                         .Permit(Trigger.GoToNextState, DensityDeterminationWeighingItemWorkflowState.Taring)
                         .Permit(Trigger.Cancel, DensityDeterminationWeighingItemWorkflowState.StartAndParameterConfirmationPending1Of2);
            // Solid needs two weighings, and every other type that reaches taring needs one.
            _stateMachine.Configure(DensityDeterminationWeighingItemWorkflowState.Taring)
                         .OnEntry(StartTaring)
                         .PermitDynamic(Trigger.TaringCompleted, () => DeterminationType == DensityDeterminationType.Solid ? DensityDeterminationWeighingItemWorkflowState.WeighingConfirmationPending1Of2 : DensityDeterminationWeighingItemWorkflowState.WeighingConfirmationPending1Of1)
                         .Permit(Trigger.TaringAborted, DensityDeterminationWeighingItemWorkflowState.TaringAborted);
            // Leaving this state by retry or by cancel clears the stored reason, so
            // TareAbortReason is meaningful only while the state is TaringAborted.
            _stateMachine.Configure(DensityDeterminationWeighingItemWorkflowState.TaringAborted)
                         .OnExit(ResetTareAbortReason)
                         .Permit(Trigger.GoToNextState, DensityDeterminationWeighingItemWorkflowState.Taring)
                         .Permit(Trigger.Cancel, DensityDeterminationWeighingItemWorkflowState.StartAndParameterConfirmationPending1Of2);

            _stateMachine.Configure(DensityDeterminationWeighingItemWorkflowState.WeighingConfirmationPending1Of1)
                         .Permit(Trigger.GoToNextState, DensityDeterminationWeighingItemWorkflowState.Weighing1Of1)
                         .Permit(Trigger.Cancel, DensityDeterminationWeighingItemWorkflowState.StartAndParameterConfirmationPending1Of2);
            // Every way into a weighing state is GoToNextState, so OnEntryFrom on the
            // parameterized trigger always starts the weighing with the caller's validation
            // callback.
            _stateMachine.Configure(DensityDeterminationWeighingItemWorkflowState.Weighing1Of1)
                         .OnEntryFrom(_triggerGoToNextState, StartWeighing)
                         .Permit(Trigger.WeighingCompleted, DensityDeterminationWeighingItemWorkflowState.DensityConfirmationPending)
                         .Permit(Trigger.WeighingAborted, DensityDeterminationWeighingItemWorkflowState.WeighingConfirmationPending1Of1);

            _stateMachine.Configure(DensityDeterminationWeighingItemWorkflowState.WeighingConfirmationPending1Of2)
                         .Permit(Trigger.GoToNextState, DensityDeterminationWeighingItemWorkflowState.Weighing1Of2)
                         .Permit(Trigger.Cancel, DensityDeterminationWeighingItemWorkflowState.StartAndParameterConfirmationPending1Of2);
            // First of the two Solid weighings; completing it goes to the confirmation of the
            // second one.
            _stateMachine.Configure(DensityDeterminationWeighingItemWorkflowState.Weighing1Of2)
                         .OnEntryFrom(_triggerGoToNextState, StartWeighing)
                         .Permit(Trigger.WeighingCompleted, DensityDeterminationWeighingItemWorkflowState.WeighingConfirmationPending2Of2)
                         .Permit(Trigger.WeighingAborted, DensityDeterminationWeighingItemWorkflowState.WeighingConfirmationPending1Of2);

            _stateMachine.Configure(DensityDeterminationWeighingItemWorkflowState.WeighingConfirmationPending2Of2)
                         .Permit(Trigger.GoToNextState, DensityDeterminationWeighingItemWorkflowState.Weighing2Of2)
                         .Permit(Trigger.Cancel, DensityDeterminationWeighingItemWorkflowState.StartAndParameterConfirmationPending1Of2);
            _stateMachine.Configure(DensityDeterminationWeighingItemWorkflowState.Weighing2Of2)
                         .OnEntryFrom(_triggerGoToNextState, StartWeighing)
                         .Permit(Trigger.WeighingCompleted, DensityDeterminationWeighingItemWorkflowState.DensityConfirmationPending)
                         .Permit(Trigger.WeighingAborted, DensityDeterminationWeighingItemWorkflowState.WeighingConfirmationPending2Of2);

            // Confirming the density returns to the initial state and finishes the item; this
            // state has no Cancel transition.
            _stateMachine.Configure(DensityDeterminationWeighingItemWorkflowState.DensityConfirmationPending)
                         .Permit(Trigger.GoToNextState, DensityDeterminationWeighingItemWorkflowState.StartAndParameterConfirmationPending1Of2);
        }

        private void Transitioned(StateMachine<DensityDeterminationWeighingItemWorkflowState, Trigger>.Transition transition)
        {
            // Logs source, trigger and destination at debug level before the listeners run.
            Logger.Debug(" *** DENSITY DETERMINATION WORKFLOW STATE MACHINE *** " + transition.Source + " ==[" + transition.Trigger + "]==> " + transition.Destination);

            RaiseStateChangedEvent();
        }

        private void RaiseStateChangedEvent()
        {
            // Reads the delegate into a local once, so a listener that unsubscribes in between
            // cannot leave a null delegate to be invoked.
            var stateChanged = StateChanged;
            if (stateChanged != null)
            {
                stateChanged(this, new EventArgs());
            }
        }

        private void StartZeroing()
        {
            // The notifier may run on the device's thread and after disposal, so it takes
            // ServiceLock and checks _disposed before it hands the outcome on.
            var processProgress = new WeighingProcessProgress<EnvironmentAwareAdjustmentState>(new ProcessProgress<EnvironmentAwareWeighingState, EnvironmentAwareAdjustmentState, WeighingProcessAbortReason>.ProcessFinishedNotifier((progress, outcome) =>
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    if (_disposed)
                    {
                        Logger.Warn("StartZeroing notifyProcessFinished: DensityDeterminationWeighingItemWorkflow is disposed. Execution is discontinued.");
                        return;
                    }

                    ZeroingFinishedCallback((IWeighingProcessProgress<EnvironmentAwareAdjustmentState>)progress, outcome);
                }
            }));

            // Entering Zeroing ends here; the machine stays in Zeroing until the notifier above
            // leads to a trigger.
            _environmentAwareWeighingService.StartZeroEnvironmentAware(processProgress, Initiator.ExternalSystem);
        }

        private void ZeroingFinishedCallback(IWeighingProcessProgress<EnvironmentAwareAdjustmentState> zeroProcessProgress, ProcessOutcome zeroOutcome)
        {
            // Queued on the worker so that the trigger fires in the same order as the other state
            // machine work.
            DoTaskOnWorker(() =>
                           {
                               switch (zeroOutcome)
                               {
                                   case ProcessOutcome.Success:
                                       // A Success outcome whose adjustment state is not Adjusted
                                       // is treated as an abort and returns to
                                       // ZeroingConfirmationPending.
                                       Trigger nextTrigger = zeroProcessProgress.ProcessResult.AdjustmentState == AdjustmentState.Adjusted ? Trigger.ZeroingCompleted : Trigger.ZeroingAborted;
                                       _stateMachine.Fire(nextTrigger);
                                       break;
                                   case ProcessOutcome.Canceled:
                                   case ProcessOutcome.Abort:
                                       _stateMachine.Fire(Trigger.ZeroingAborted);
                                       break;
                                   case ProcessOutcome.Exception:
                                       // For exception types it does not recognise the handler
                                       // rethrows, so the trigger below is not fired and the
                                       // machine stays in Zeroing.
                                       HandleWeighingProcessException(zeroProcessProgress.Exception, "Zeroing");
                                       _stateMachine.Fire(Trigger.ZeroingAborted);
                                       break;
                               }
                           }, "ZeroingFinishedCallback");
        }

        private void StartTaring()
        {
            // Same disposal guard as in StartZeroing, because the tare process can also finish
            // after this object is disposed.
            var processProgress = new WeighingProcessProgress<EnvironmentAwareAdjustmentState>(new ProcessProgress<EnvironmentAwareWeighingState, EnvironmentAwareAdjustmentState, WeighingProcessAbortReason>.ProcessFinishedNotifier((progress, outcome) =>
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    if (_disposed)
                    {
                        Logger.Warn("StartTaring notifyProcessFinished: DensityDeterminationWeighingItemWorkflow is disposed. Execution is discontinued.");
                        return;
                    }

                    TaringFinishedCallback((IWeighingProcessProgress<EnvironmentAwareAdjustmentState>)progress, outcome);
                }
            }));

            _environmentAwareWeighingService.StartTareEnvironmentAware(processProgress, Initiator.ExternalSystem);
        }

        private void TaringFinishedCallback(IWeighingProcessProgress<EnvironmentAwareAdjustmentState> tareProcessProgress, ProcessOutcome tareOutcome)
        {
            DoTaskOnWorker(() => {
                switch (tareOutcome) {
                    case ProcessOutcome.Success:
                        AdjustmentState tareAdjustmentState = tareProcessProgress.ProcessResult.AdjustmentState;
                        // Example: NotTaredDueToGrossWeightNegative stores NegativeGrossWeight and
                        // fires TaringAborted, while Adjusted stores None and fires
                        // TaringCompleted.
                        _tareAbortReason = MapAdjustmentStateToTareAbortReason(tareAdjustmentState);
                        Trigger nextTrigger = tareAdjustmentState == AdjustmentState.Adjusted ? Trigger.TaringCompleted : Trigger.TaringAborted;
                        _stateMachine.Fire(nextTrigger);
                        break;
                    // These outcomes keep the current reason, which is None after the reset on
                    // exit unless something else has set it since.
                    case ProcessOutcome.Canceled:
                    case ProcessOutcome.Abort:
                        _stateMachine.Fire(Trigger.TaringAborted);
                        break;
                    case ProcessOutcome.Exception:
                        // Unrecognised exceptions are rethrown here before the trigger, which
                        // leaves the machine in Taring.
                        HandleWeighingProcessException(tareProcessProgress.Exception, "Taring");
                        _stateMachine.Fire(Trigger.TaringAborted);
                        break;
                }
            }, "TaringFinishedCallback");
        }

        /// <summary>
        /// Translates the loadcell adjustment state into the reason the user is shown;
        /// AbortedByUser, Default and any other unlisted value all become Undefined.
        /// </summary>
        private static DensityDeterminationTareAbortReason MapAdjustmentStateToTareAbortReason(AdjustmentState adjustmentState)
        {
            var state = adjustmentState;
            switch (state) {
                case AdjustmentState.Adjusted: return DensityDeterminationTareAbortReason.None;
                case AdjustmentState.NotTaredDueToGrossWeightNegative: return DensityDeterminationTareAbortReason.NegativeGrossWeight;
                case AdjustmentState.AbortingBecauseOfUnderload: return DensityDeterminationTareAbortReason.Underload;
                case AdjustmentState.AbortingBecauseOfOverload: return DensityDeterminationTareAbortReason.Overload;
                case AdjustmentState.AbortingBecauseOfTimeout: return DensityDeterminationTareAbortReason.Timeout;
                case AdjustmentState.AbortedByUser:
                case AdjustmentState.Default: return DensityDeterminationTareAbortReason.Undefined;
                default: return DensityDeterminationTareAbortReason.Undefined;
            }
        }

        private void ResetTareAbortReason()
        {
            _tareAbortReason = DensityDeterminationTareAbortReason.None;
        }

        private void StartWeighing(Action<object> validationFailedCallback)
        {
            // This notifier takes no lock itself; WeighingFinishedCallback goes through
            // DoTaskOnWorker, which takes ServiceLock and checks for disposal.
            var processProgress = new WeighingProcessProgress<AddToProtocolResult>(new ProcessProgress<EnvironmentAwareWeighingState, AddToProtocolResult, WeighingProcessAbortReason>.ProcessFinishedNotifier((progress, outcome) =>
            {
                WeighingFinishedCallback(outcome, progress, validationFailedCallback);
            }));

            // The adder runs the weighing, and its progress reports an AddToProtocolResult that is
            // examined in WeighingFinishedCallback.
            _weighingResultAdder.StartAddResult(processProgress, Initiator.ExternalSystem);
        }

        private void WeighingFinishedCallback(ProcessOutcome weighingOutcome, IProcessProgress<EnvironmentAwareWeighingState, AddToProtocolResult, WeighingProcessAbortReason> weighingProcessProgress, Action<object> validationFailedCallback)
        {
            DoTaskOnWorker(() =>
            {
                // Raised for every outcome and before any trigger, so the listeners see the result
                // while the state is still the weighing state.
                RaiseWorkflowAddResultFinishedEvent(weighingOutcome, (IWeighingProcessProgress<AddToProtocolResult>)weighingProcessProgress);

                switch (weighingOutcome)
                {
                    case ProcessOutcome.Success:
                        // A successful process that has no output available is treated as an abort
                        // and returns to that step's confirmation state.
                        if (weighingProcessProgress.ProcessResult.ResultState == ResultState.OutputAvailable)
                        {
                            // Validated before the transition so that
                            // LastAddedItemIfDensityWasValid is already updated when Transitioned
                            // raises StateChanged.
                            ValidateDensity(validationFailedCallback);
                            _stateMachine.Fire(Trigger.WeighingCompleted);
                        }
                        else
                        {
                            _stateMachine.Fire(Trigger.WeighingAborted);
                        }
                        break;
                    case ProcessOutcome.Canceled:
                    case ProcessOutcome.Abort:
                        _stateMachine.Fire(Trigger.WeighingAborted);
                        break;
                    case ProcessOutcome.Exception:
                        // Recognised refusals are logged and the step is aborted; any other
                        // exception is rethrown from the worker task before the trigger can fire.
                        HandleWeighingProcessException(weighingProcessProgress.Exception, "Weighing");
                        _stateMachine.Fire(Trigger.WeighingAborted);
                        break;
                }
            }, "WeighingFinishedCallback");
        }

        /// <summary>
        /// Logs three known refusal exception types and swallows them, and rethrows everything
        /// else.
        /// </summary>
        private static void HandleWeighingProcessException(Exception weighingProcessException, string weighingProcess)
        {
            if (weighingProcessException is OperationRefusedException)
            {
                Logger.WarnFormat("{0} was aborted because loadcell refused it: {1}", weighingProcess, weighingProcessException.Message);
            }
            else if (weighingProcessException is OperationRefusedAlibiException)
            {
                Logger.DebugFormat("{0} was aborted as the alibi memory is currently busy: {1}", weighingProcess, weighingProcessException.Message);
            }
            else if (weighingProcessException is LoadcellInvalidOperationAlibiException)
            {
                Logger.DebugFormat("{0} was aborted because the loadcell refused it due to activated alibi memory: {1}", weighingProcess, weighingProcessException.Message);
            }
            else
            {
                // The rethrow leaves the calling switch before its trigger fires.
                throw weighingProcessException;
            }
        }

        private void RaiseWorkflowAddResultFinishedEvent(ProcessOutcome outcome, IWeighingProcessProgress<AddToProtocolResult> weighingProcessProgress)
        {
            // The local copy is passed to the Raise helper, so a listener that unsubscribes in
            // between cannot change which delegate is invoked.
            var workflowAddResultFinished = WorkflowAddResultFinished;
            workflowAddResultFinished.Raise(this, new WeighingResultAddedEventArgs(outcome, weighingProcessProgress));
        }

        /// <summary>
        /// Every public action and callback reaction goes through here: it is queued on the worker,
        /// serialized with ServiceLock, and skipped once disposed, with caller naming the origin in
        /// the log.
        /// </summary>
        private void DoTaskOnWorker(Action task, string caller)
        {
            _worker.DoTask(() =>
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    if (_disposed)
                    {
                        Logger.WarnFormat("{0} DoTaskOnWorker: DensityDeterminationWeighingItemWorkflow is disposed. Execution is discontinued.", caller);
                        return;
                    }

                    task();
                }
            });
        }

        #endregion

        private void OnWeighingResultAdderPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // AllowAddResult decides IsGoToNextStatePossible in the weighing confirmation states,
            // so listeners are told to re-read the state even though no transition took place.
            if (e.IsPropertyNotified("AllowAddResult"))
            {
                DoTaskOnWorker(RaiseStateChangedEvent, "OnWeighingResultAdderPropertyChanged");
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_useDisposeLock")]
        private void Dispose(bool disposing)
        {
            if (!disposing || _disposed)
            {
                return;
            }

            _disposed = true;

            ReleaseResources();
        }

        /// <summary>
        /// Unsubscribes from the adder and drops the item references; the state machine and its
        /// current state are left as they are.
        /// </summary>
        private void ReleaseResources()
        {
            if (_weighingResultAdder != null)
            {
                _weighingResultAdder.PropertyChanged -= OnWeighingResultAdderPropertyChanged;
            }

            _densityDeterminationItem = null;
            LastAddedItemIfDensityWasValid = null;
        }

        #endregion

        /// <summary>
        /// Internal triggers of the state machine: Start, GoToNextState and Cancel come from the
        /// public methods, ItemWithFirstOfTwoResultsLoaded comes from UpdateCurrentItem, and the
        /// rest come from the device completion callbacks.
        /// </summary>
        private enum Trigger
        {
            Start = 0,
            GoToNextState = 1,
            Cancel = 2,
            ZeroingCompleted = 3,
            ZeroingAborted = 4,
            TaringCompleted = 5,
            TaringAborted = 6,
            WeighingCompleted = 7,
            WeighingAborted = 8,
            ItemWithFirstOfTwoResultsLoaded = 9
        }
    }
}
