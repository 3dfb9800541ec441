/*
 * Drives one titration weighing item through an RFID tag workflow: the pending start, reading a
 * tag, weighing, and writing the result back to the tag. A Stateless state machine holds the
 * workflow state in the State property, and a strategy object decides the state-dependent targets
 * and entry actions. Events from the RFID controller and from the weighing result adder, and every
 * public operation, are posted to the business worker and run under ServiceLock, so the state
 * machine is only fired from those tasks. Each transition logs, suspends or resumes automatic
 * results on the adder, and raises StateChanged.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.Devices.Loadcell;
using Stateless;
using PRIRONOR.DaVinci.Devices.RfidDataAdapter;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using log4net;
using IDisposable=System.IDisposable;
using PRIRONOR.Spectra.Database.Datasets.EnvironmentAwareness;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Titration 
{ 
    /// <summary>
    /// Owns the RFID controller it creates and the strategy it is given, and disposes both; the
    /// worker and result adder are only used and unsubscribed.
    /// </summary>
    internal class TitrationWeighingItemWorkflow : ITitrationWeighingItemWorkflow, IInternalWeighingItemWorkflow
    {
        #region Fields

        /// <summary>
        /// One logger for all instances; every state machine transition is written at debug level
        /// through it.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(TitrationWeighingItemWorkflow));

        /// <summary>
        /// Every state machine access is queued on this worker, and runs inside a ServiceLock
        /// scope.
        /// </summary>
        private readonly IWorker _businessWorker;
        /// <summary>
        /// Source of user-added and automatic weighing results; its ResultAdded event fires the
        /// WeighingComplete trigger.
        /// </summary>
        private readonly IWeighingResultAdder _weighingResultAdder;
        /// <summary>
        /// Supplies the initial state, the dynamic transition targets and most entry actions of the
        /// state machine.
        /// </summary>
        private readonly TitrationWeighingItemWorkflowStrategy _workflowStrategy;

        /// <summary>
        /// Created on the worker during Initialize, so it is null until that task has run and again
        /// after disposal.
        /// </summary>
        private ITitrationRfidController _titrationRfidController;
        /// <summary>
        /// Built by InitStateMachine after State has its initial value, because the machine reads
        /// and writes State through accessors.
        /// </summary>
        private StateMachine<TitrationWeighingItemWorkflowState, Trigger> _stateMachine;

        // When an RFID controller gets disposed and deregisters its event handler, creating a new controller immediately ensues.
        // This can cause a OnTitrationRfidControllerStateChanged to be evoked, but the new controller has not yet performed its initialization.
        // In order to avoid handling this event, a latch is used.
        private bool _initializing = false;
        /// <summary>
        /// Kept here for OnEntryFromTagReadToStartPendingAndTagConnected; the strategy holds its
        /// own copy, which the state machine guards read.
        /// </summary>
        private bool _isAutomaticProceedAllowed;
        private bool _disposed = false;
        /// <summary>
        /// True from the start of a user add-result until the progress notifier reports it
        /// finished; IsProcessing includes it.
        /// </summary>
        private bool _isAddResultOngoing;

        #endregion

        #region Construction and Destruction

        /// <summary>
        /// All four arguments are required; a null one throws before any event is subscribed.
        /// </summary>
        public TitrationWeighingItemWorkflow(
            IWorker worker,
            ITitrationRfidControllerFactory titrationRfidControllerFactory,
            IWeighingResultAdder weighingResultAdder,
            TitrationWeighingItemWorkflowStrategy workflowStrategy)
        {
            _businessWorker = ParameterHelper.ThrowIfNull(worker, "businessWorker");
            // The factory is only checked here and then passed to Initialize, so it is not kept in
            // a field.
            ParameterHelper.ThrowIfNull(titrationRfidControllerFactory, "titrationRfidControllerFactory");

            _weighingResultAdder = ParameterHelper.ThrowIfNull(weighingResultAdder, "weighingResultAdder");
            // Both adder events are subscribed before the asynchronous initialization and are
            // removed again in ReleaseResources.
            _weighingResultAdder.PropertyChanged += OnWeighingResultAdderPropertyChanged;
            _weighingResultAdder.ResultAdded += OnWeighingResultAdderResultAdded;

            _workflowStrategy = ParameterHelper.ThrowIfNull(workflowStrategy, "workflowStrategy");

            // Initialization runs later on the worker, so the constructor can return before the
            // RFID controller and state machine exist.
            Initialize(titrationRfidControllerFactory);
        }

        /// <summary>
        /// Creates the internal-reader RFID controller, derives the start state from its snapshot,
        /// and only then builds the state machine around that state.
        /// </summary>
        private void Initialize(ITitrationRfidControllerFactory titrationRfidControllerFactory)
        {
            _businessWorker.DoTask(() =>
                                       {
                                           // Holds ServiceLock for the whole setup so no other
                                           // locked task sees a half-built workflow.
                                           using (var scope = new LockScope(ServiceLock.Instance))
                                           {
                                               // A workflow disposed before this task ran gets no
                                               // controller, so ReleaseResources and this setup
                                               // never both act on one controller.
                                               if (_disposed)
                                               {
                                                   Logger.Warn(
                                                       "Initialize: DensityDeterminationWeighingItemWorkflow is disposed. Execution is discontinued.");
                                                   return;
                                               }

                                               // When an RFID controller gets disposed and deregisters its event handler, creating a new controller immediately ensues.
                                               // This can cause a OnTitrationRfidControllerStateChanged to be evoked, but the new controller has not yet performed its initialization.
                                               // In order to avoid handling this event, a latch is used.
                                               _initializing = true;

                                               // The reader type is always Internal here;
                                               // RfidReaderType is taken from the controller
                                               // afterwards.
                                               _titrationRfidController = titrationRfidControllerFactory.CreateTitrationRfidController(RfidReaderType.Internal);
                                               _titrationRfidController.StateChanged += OnTitrationRfidControllerStateChanged;

                                               RfidReaderType = _titrationRfidController.Type;

                                               // The initial state is picked from a snapshot of the
                                               // controller, for example whether a reader or tag is
                                               // present, and not from live reads.
                                               var titrationRfidControllerSnapshot = _titrationRfidController.CreateSnapshot();
                                               State = _workflowStrategy.GetInitialState(titrationRfidControllerSnapshot);

                                               _initializing = false;

                                               // Setting State directly is no transition, so
                                               // Transitioned does not run; this call syncs the
                                               // adder's automatic trigger with the initial state
                                               // by hand.
                                               UpdateWeighingResultAdder();
                                               InitStateMachine();

                                           }
                                       });
        }

        #endregion

        #region Events

        /// <summary>
        /// Both events start with an empty delegate so the Raise methods can invoke them without a
        /// null check.
        /// </summary>
        public event EventHandler StateChanged = delegate { };
        public event EventHandler<WeighingResultAddedEventArgs> WorkflowAddResultFinished = delegate { };

        #endregion

        #region Properties

        /// <summary>
        /// Written only by Initialize and by the state machine's state mutator.
        /// </summary>
        public TitrationWeighingItemWorkflowState State { get; private set; }

        public TitrationWeighingItemWorkflowState GetState()
        {
            return State;
        }

        public object GetState(Type type)
        {
            // Any type other than the workflow state enum throws InvalidOperationException instead
            // of returning a value.
            if (type != typeof(TitrationWeighingItemWorkflowState))
            {
                throw new InvalidOperationException("Invalid type.");
            }

            return GetState();
        }

        /// <summary>
        /// Set once during Initialize from the created controller.
        /// </summary>
        public RfidReaderType RfidReaderType { get; private set; }

        /// <summary>
        /// Indicates that the workflow is started, which means it has not been stopped or cancelled. 
        /// The workflow is then in a weighing state, in the process of reading a tag, formatting the tag or writing the tag.
        /// </summary>
        public bool IsStarted
        {
            get
            {
                // State is read once into a local so all four comparisons test one value.
                var state = State;
                    // Example: WaitingUntilTagRemoved is none of the four StartPending states, so
                    // IsStarted is true there.
                    return state != TitrationWeighingItemWorkflowState.StartPendingAndNoTagRequired &&
                           state != TitrationWeighingItemWorkflowState.StartPendingAndReaderDisconnected &&
                           state != TitrationWeighingItemWorkflowState.StartPendingAndTagConnected &&
                           state != TitrationWeighingItemWorkflowState.StartPendingAndTagDisconnected;
            }
        }

        /// <summary>
        /// Exactly the opposite of IsStarted: a start is offered only in the four StartPending
        /// states.
        /// </summary>
        public bool IsStartPossible
        {
            get
            {
                var started = IsStarted;
                return !started;
            }
        }

        public bool IsGoToNextStatePossible
        {
            get
            {
                // Requires both the Weighing state and the adder's AllowAddResult; a change of
                // AllowAddResult raises StateChanged through OnWeighingResultAdderPropertyChanged.
                bool possible = State == TitrationWeighingItemWorkflowState.Weighing && _weighingResultAdder.AllowAddResult;
                return possible;
            }
        }

        /// <summary>
        /// Fixed at false; this workflow never expects the user interface to move it on
        /// automatically.
        /// </summary>
        public bool IsAutomaticGoToNextStateByUserInterfaceExpected
        {
            get { return false; }
        }

        /// <summary>
        /// Only WritingTagHasFailed permits the retry trigger among the states that RetryAsync can
        /// lead to.
        /// </summary>
        public bool IsRetryPossible
        {
            get
            {
                return State == TitrationWeighingItemWorkflowState.WritingTagHasFailed;
            }
        }

        public bool IsCancelPossible
        {
            get
            {
                // Example: in Weighing all four tests pass, so cancel is possible; in WritingTag
                // or WaitingUntilTagRemoved it is not, even though the workflow is started.
                return 
                    IsStarted && 
                    State != TitrationWeighingItemWorkflowState.ReadingTag &&
                    State != TitrationWeighingItemWorkflowState.WritingTag &&
                    State != TitrationWeighingItemWorkflowState.WaitingUntilTagRemoved;
            }
        }

        public bool IsAddResultPossible
        {
            // Unlike IsGoToNextStatePossible, this ignores the adder's AllowAddResult.
            get { return State == TitrationWeighingItemWorkflowState.Weighing; }
        }

        /// <summary>
        /// Zeroing is allowed before start or while weighing, never while a tag is read, written or
        /// awaited.
        /// </summary>
        public bool IsZeroPossible
        {
            get { return !IsStarted || State == TitrationWeighingItemWorkflowState.Weighing; }
        }

        /// <summary>
        /// Same rule as IsZeroPossible.
        /// </summary>
        public bool IsTarePossible
        {
            get { return !IsStarted || State == TitrationWeighingItemWorkflowState.Weighing; }
        }

        /// <summary>
        /// True during tag reading or writing, or while a user add-result started by
        /// GoToNextStateAsync has not finished.
        /// </summary>
        public bool IsProcessing
        {
            get
            {
                var isProcessing = State == TitrationWeighingItemWorkflowState.ReadingTag ||
                                   State == TitrationWeighingItemWorkflowState.WritingTag ||
                                   _isAddResultOngoing;
                return isProcessing;

            }
        }

        /// <summary>
        /// Example: WaitingForTagToReadAndReaderConnected is started and neither Weighing nor
        /// WaitingUntilTagRemoved, so suspension is refused there.
        /// </summary>
        public bool CanSuspendExecution
        {
            get
            {
                var state = State;
                bool canSuspend = !IsStarted || state == TitrationWeighingItemWorkflowState.Weighing || state == TitrationWeighingItemWorkflowState.WaitingUntilTagRemoved;
                return canSuspend;
            }
        }

        /// <summary>
        /// Passed through unchanged from the strategy.
        /// </summary>
        public bool InitialReadingRequired
        {
            get
            {
                var required = _workflowStrategy.InitialReadingRequired;
                return required;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Called after every transition and once at initialization, so automatic results can only
        /// be produced while in Weighing.
        /// </summary>
        private void UpdateWeighingResultAdder()
        {
            if (State == TitrationWeighingItemWorkflowState.Weighing)
            {
                _weighingResultAdder.ResumeAutomaticResultTrigger();
            }
            else
            {
                _weighingResultAdder.SuspendAutomaticResultTrigger();
            }
        }

        #endregion

        #region ITitrationWeighingItemWorkflow Members

        /// <summary>
        /// The callback is not used; the start runs on the worker with a fresh controller snapshot.
        /// </summary>
        public void StartAsync(Action<object> validationFailedCallback)
        {
            DoTaskOnWorker(() =>
                                {
                                    // The strategy is told first, so its state is set before the
                                    // StartTitration trigger chooses a target.
                                    _workflowStrategy.Start();

                                    // StartPendingAndTagConnected routes StartTitration through
                                    // the strategy using this snapshot; other states ignore the
                                    // parameter.
                                    var titrationRfidControllerSnapshot = _titrationRfidController.CreateSnapshot();
                                    _stateMachine.Fire(_startTitrationTrigger, titrationRfidControllerSnapshot);
                                },"StartAsync");
        }

        /// <summary>
        /// The controller is cancelled before the trigger, so the snapshot passed with Cancel
        /// already shows the cancelled controller.
        /// </summary>
        public void CancelAsync()
        {
            DoTaskOnWorker(() =>
                                {
                                    // In states without a Cancel transition, such as WritingTag,
                                    // the controller is still cancelled but the unhandled trigger
                                    // leaves State unchanged.
                                    _titrationRfidController.Cancel();

                                    var titrationRfidControllerSnapshot = _titrationRfidController.CreateSnapshot();
                                    _stateMachine.Fire(_cancelTrigger, titrationRfidControllerSnapshot);
                                },
                                "CancelAsync");
        }

        /// <summary>
        /// The callback is not used; the Weighing check is repeated on the worker because the state
        /// can change between the call and the task run.
        /// </summary>
        public void GoToNextStateAsync(Action<Object> validationFailedCallback)
        {
            DoTaskOnWorker(() =>
                                {
                                    if (_stateMachine.State == TitrationWeighingItemWorkflowState.Weighing)
                                    {
                                        // Set before StartAddResult so IsProcessing is already
                                        // true if the adder reports back at once.
                                        _isAddResultOngoing = true;

                                        // Runs when the add-result process ends, with whatever
                                        // outcome; it raises WorkflowAddResultFinished before
                                        // clearing the ongoing flag.
                                        ProcessProgress<EnvironmentAwareWeighingState, AddToProtocolResult, WeighingProcessAbortReason>.ProcessFinishedNotifier processFinishedNotifier =
                                            (progress, outcome) => 
                                            {
                                                // The cast goes through object because the progress
                                                // type is generic over other parameters; a progress
                                                // not implementing the interface throws
                                                // InvalidCastException.
                                                RaiseWorkflowAddResultFinishedEvent(outcome, (IWeighingProcessProgress<AddToProtocolResult>)(object)progress);
                                                _isAddResultOngoing = false;
                                            };

                                        var weighingProcessProgress = new WeighingProcessProgress<AddToProtocolResult>(processFinishedNotifier);
                                        // A successful add raises the adder's ResultAdded, which
                                        // fires WeighingComplete through
                                        // OnWeighingResultAdderResultAdded.
                                        _weighingResultAdder.StartAddResult(weighingProcessProgress, Initiator.User);
                                    }
                                }, "GoToNextStateAsync");
        }

        /// <summary>
        /// Only asks the controller to retry; the state change follows from the controller's
        /// StateChanged event with the Retry sub-trigger.
        /// </summary>
        public void RetryAsync()
        {
            DoTaskOnWorker(() =>
                                {
                                    _titrationRfidController.Retry();
                                },
                                   "RetryAsync");
        }

        /// <summary>
        /// Both copies are set in one locked task so the state machine guards and the automatic
        /// start never disagree.
        /// </summary>
        public void UpdateAutomaticProceedAllowed(bool value)
        {
            DoTaskOnWorker(() =>
                                {
                                    _isAutomaticProceedAllowed = value;
                                    _workflowStrategy.IsAutomaticProceedAllowed = value;
                                },
                                   "UpdateAutomaticProceedAllowed");
        }

        /// <summary>
        /// Only forwarded to the strategy; no trigger is fired.
        /// </summary>
        public void UpdateCurrentItem(IWeighingItem weighingItem)
        {
            DoTaskOnWorker(() =>
                                {
                                    _workflowStrategy.UpdateCurrentItem(weighingItem);
                                }, "UpdateCurrentItem");
        }

        #endregion

        #region Helper methods

        #region ..state machine controls

        /// <summary>
        /// Internal triggers of the workflow state machine; several are also wrapped below as
        /// triggers carrying a controller snapshot.
        /// </summary>
        enum Trigger
        {
            RfidReaderConnected,
            RfidReaderDisconnected,
            TagDisconnected,
            DifferentTagConnected,
            StartTitration,
            ReadingTag,
            TagRead,
            FormattingTagComplete,
            WeighingComplete,
            WritingTagComplete,
            WritingTagFailed,
            Retry,
            Cancel
        }

        /// <summary>
        /// Builds the state machine and its transition table; it reads and writes State through
        /// accessors, so the machine starts in whatever state Initialize set.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
        private void InitStateMachine()
        {
            // The state lives in the State property, not inside the machine, so GetState and the
            // property getters always see the machine's current state.
            _stateMachine = new StateMachine<TitrationWeighingItemWorkflowState, Trigger>(
                () => State, s => State = s);
            // The empty handler makes any trigger without a transition in the current state a
            // silent no-op instead of an exception.
            _stateMachine.OnUnhandledTrigger((s, t) =>
            {
            });
            // Every transition, including reentry of StartPendingAndTagConnected, goes through
            // Transitioned.
            _stateMachine.OnTransitioned(Transitioned);

            // These wrappers let Fire pass a controller snapshot to the strategy methods that
            // compute targets or run entry actions.
            _tagReadTrigger = new StateMachine<TitrationWeighingItemWorkflowState, Trigger>.TriggerWithParameters<TitrationRfidControllerSnapshot>(Trigger.TagRead);
            _formattingTagComplete = new StateMachine<TitrationWeighingItemWorkflowState, Trigger>.TriggerWithParameters<TitrationRfidControllerSnapshot>(Trigger.FormattingTagComplete);
            _startTitrationTrigger = new StateMachine<TitrationWeighingItemWorkflowState, Trigger>.TriggerWithParameters<TitrationRfidControllerSnapshot>(Trigger.StartTitration);

            _rfidReaderConnectedTrigger = new StateMachine<TitrationWeighingItemWorkflowState, Trigger>.TriggerWithParameters<TitrationRfidControllerSnapshot>(Trigger.RfidReaderConnected);

            _weighingCompleteTrigger = new StateMachine<TitrationWeighingItemWorkflowState, Trigger>.TriggerWithParameters<TitrationRfidControllerSnapshot>(Trigger.WeighingComplete);
            _cancelTrigger = new StateMachine<TitrationWeighingItemWorkflowState, Trigger>.TriggerWithParameters<TitrationRfidControllerSnapshot>(Trigger.Cancel);
            _retryTrigger = new StateMachine<TitrationWeighingItemWorkflowState, Trigger>.TriggerWithParameters<TitrationRfidControllerSnapshot>(Trigger.Retry);

            // With no tag needed, StartTitration goes straight to Weighing; a tag being read moves
            // on only with automatic proceed, to a state chosen by the strategy.
            _stateMachine.Configure(TitrationWeighingItemWorkflowState.StartPendingAndNoTagRequired)
                .OnEntry(OnEnterStartPendingWithTagDataReset)
                .PermitDynamicIf(Trigger.ReadingTag, () => _workflowStrategy.GetNextStateForStartPendingAndNoTagRequired(), () => _workflowStrategy.IsAutomaticProceedAllowed)
                .Permit(Trigger.StartTitration, TitrationWeighingItemWorkflowState.Weighing);

            // While the reader is absent, starting waits for a tag; reconnecting before a start
            // gives StartPendingAndTagDisconnected.
            _stateMachine.Configure(TitrationWeighingItemWorkflowState.StartPendingAndReaderDisconnected)
                .OnEntry(OnEnterStartPendingWithTagDataReset)
                .Permit(Trigger.RfidReaderConnected, TitrationWeighingItemWorkflowState.StartPendingAndTagDisconnected)
                .Permit(Trigger.StartTitration, TitrationWeighingItemWorkflowState.WaitingForTagToReadAndReaderDisconnected);

            // The two ReadingTag guards are exact opposites, so exactly one applies: with
            // automatic proceed the strategy picks the target, otherwise the workflow moves to
            // StartPendingAndTagConnected.
            _stateMachine.Configure(TitrationWeighingItemWorkflowState.StartPendingAndTagDisconnected)
                .OnEntry(OnEnterStartPendingWithTagDataReset)
                .PermitDynamicIf(Trigger.ReadingTag, () => _workflowStrategy.GetNextStateForStartPendingAndTagDisconnected(), () => _workflowStrategy.IsAutomaticProceedAllowed)
                .PermitIf(Trigger.ReadingTag, TitrationWeighingItemWorkflowState.StartPendingAndTagConnected, () => !_workflowStrategy.IsAutomaticProceedAllowed)
                .Permit(Trigger.StartTitration, TitrationWeighingItemWorkflowState.WaitingForTagToReadAndReaderConnected)
                .Permit(Trigger.RfidReaderDisconnected, TitrationWeighingItemWorkflowState.StartPendingAndReaderDisconnected);

            // Only this pending state keeps tag data on entry; each new TagRead re-enters it and
            // runs both entry actions again, the plain one first.
            _stateMachine.Configure(TitrationWeighingItemWorkflowState.StartPendingAndTagConnected)
                .OnEntry(OnEnterStartPending)
                .OnEntryFrom(_tagReadTrigger, OnEntryFromTagReadToStartPendingAndTagConnected)
                .PermitReentry(Trigger.TagRead)
                .Permit(Trigger.TagDisconnected, TitrationWeighingItemWorkflowState.StartPendingAndTagDisconnected)
                .Permit(Trigger.RfidReaderDisconnected, TitrationWeighingItemWorkflowState.StartPendingAndReaderDisconnected)
                .PermitDynamic(_startTitrationTrigger, snapshot => _workflowStrategy.GetNextStateForStartPendingAndTagConnected(snapshot));

            // Waiting for a tag with no reader: reconnecting returns to waiting with a reader, and
            // Cancel returns to a pending state.
            _stateMachine.Configure(TitrationWeighingItemWorkflowState.WaitingForTagToReadAndReaderDisconnected)
                .OnEntry(_workflowStrategy.OnEntryToWaitingForTagToReadAndReaderDisconnected)
                .Permit(Trigger.RfidReaderConnected, TitrationWeighingItemWorkflowState.WaitingForTagToReadAndReaderConnected)
                .Permit(Trigger.Cancel, TitrationWeighingItemWorkflowState.StartPendingAndReaderDisconnected);

            // A tag being read starts ReadingTag; removing the reader falls back to the
            // disconnected waiting state.
            _stateMachine.Configure(TitrationWeighingItemWorkflowState.WaitingForTagToReadAndReaderConnected)
                .OnEntry(_workflowStrategy.OnEntryToWaitingForTagToReadAndReaderConnected)
                .Permit(Trigger.ReadingTag, TitrationWeighingItemWorkflowState.ReadingTag)
                .Permit(Trigger.Cancel, TitrationWeighingItemWorkflowState.StartPendingAndTagDisconnected)
                .Permit(Trigger.RfidReaderDisconnected, TitrationWeighingItemWorkflowState.WaitingForTagToReadAndReaderDisconnected);

            // The read result, carried by the TagRead trigger, decides the next state through the
            // strategy; removing tag or reader goes back to waiting.
            _stateMachine.Configure(TitrationWeighingItemWorkflowState.ReadingTag)
                .Permit(Trigger.TagDisconnected, TitrationWeighingItemWorkflowState.WaitingForTagToReadAndReaderConnected)
                .Permit(Trigger.RfidReaderDisconnected, TitrationWeighingItemWorkflowState.WaitingForTagToReadAndReaderDisconnected)
                .Permit(Trigger.Cancel, TitrationWeighingItemWorkflowState.StartPendingAndTagConnected)
                .PermitDynamic(_tagReadTrigger, _workflowStrategy.GetNextStateForReadingTag);

            // Another ReadingTag event tries the read again; removal or cancel leaves this state
            // as in ReadingTag.
            _stateMachine.Configure(TitrationWeighingItemWorkflowState.ReadingTagFailed)
                .Permit(Trigger.ReadingTag, TitrationWeighingItemWorkflowState.ReadingTag)
                .Permit(Trigger.TagDisconnected, TitrationWeighingItemWorkflowState.WaitingForTagToReadAndReaderConnected)
                .Permit(Trigger.RfidReaderDisconnected, TitrationWeighingItemWorkflowState.WaitingForTagToReadAndReaderDisconnected)
                .Permit(Trigger.Cancel, TitrationWeighingItemWorkflowState.StartPendingAndTagConnected);

            // Formatting this tag leads to Weighing, and a new read restarts ReadingTag.
            _stateMachine.Configure(TitrationWeighingItemWorkflowState.PipetteTagTypeRecognizedAfterReading)
                .Permit(Trigger.FormattingTagComplete, TitrationWeighingItemWorkflowState.Weighing)
                .Permit(Trigger.TagDisconnected, TitrationWeighingItemWorkflowState.WaitingForTagToReadAndReaderConnected)
                .Permit(Trigger.RfidReaderDisconnected, TitrationWeighingItemWorkflowState.WaitingForTagToReadAndReaderDisconnected)
                .Permit(Trigger.Cancel, TitrationWeighingItemWorkflowState.StartPendingAndTagConnected)
                .Permit(Trigger.ReadingTag, TitrationWeighingItemWorkflowState.ReadingTag);

            // Same transitions as the pipette case after reading.
            _stateMachine.Configure(TitrationWeighingItemWorkflowState.UnknownTagTypeRecognizedAfterReading)
                .Permit(Trigger.FormattingTagComplete, TitrationWeighingItemWorkflowState.Weighing)
                .Permit(Trigger.TagDisconnected, TitrationWeighingItemWorkflowState.WaitingForTagToReadAndReaderConnected)
                .Permit(Trigger.RfidReaderDisconnected, TitrationWeighingItemWorkflowState.WaitingForTagToReadAndReaderDisconnected)
                .Permit(Trigger.Cancel, TitrationWeighingItemWorkflowState.StartPendingAndTagConnected)
                .Permit(Trigger.ReadingTag, TitrationWeighingItemWorkflowState.ReadingTag);

            // No formatting or reread is offered here: only removing the tag or reader, or
            // cancelling, leaves this state.
            _stateMachine.Configure(TitrationWeighingItemWorkflowState.NotSupportedTagTypeRecognizedAfterReading)
                .Permit(Trigger.TagDisconnected, TitrationWeighingItemWorkflowState.WaitingForTagToReadAndReaderConnected)
                .Permit(Trigger.RfidReaderDisconnected, TitrationWeighingItemWorkflowState.WaitingForTagToReadAndReaderDisconnected)
                .Permit(Trigger.Cancel, TitrationWeighingItemWorkflowState.StartPendingAndTagConnected);

            // Both entry actions run when Weighing is reached through FormattingTagComplete; the
            // strategy picks the target after a result and after cancel.
            _stateMachine.Configure(TitrationWeighingItemWorkflowState.Weighing)
                .OnEntry(_workflowStrategy.OnEntryToWeighing)
                .OnEntryFrom(_formattingTagComplete, _workflowStrategy.OnEntryToWeighingOnFormattingTagComplete)
                .PermitDynamic(_weighingCompleteTrigger, _workflowStrategy.GetNextStateForWeighingOnWeighingComplete)
                .PermitDynamic(_cancelTrigger, _workflowStrategy.GetStateAfterCancelWorkflow);

            // From here on, every writing-related state takes the strategy's target for Cancel.
            _stateMachine.Configure(TitrationWeighingItemWorkflowState.WaitingForTagToWriteAndReaderDisconnected)
                .Permit(Trigger.RfidReaderConnected, TitrationWeighingItemWorkflowState.WaitingForTagToWriteAndReaderConnected)
                .PermitDynamic(_cancelTrigger, _workflowStrategy.GetStateAfterCancelWorkflow);

            // A tag being read while waiting to write moves to PreparingToWriteTag rather than to
            // ReadingTag.
            _stateMachine.Configure(TitrationWeighingItemWorkflowState.WaitingForTagToWriteAndReaderConnected)
                .Permit(Trigger.ReadingTag, TitrationWeighingItemWorkflowState.PreparingToWriteTag)
                .Permit(Trigger.RfidReaderDisconnected, TitrationWeighingItemWorkflowState.WaitingForTagToWriteAndReaderDisconnected)
                .PermitDynamic(_cancelTrigger, _workflowStrategy.GetStateAfterCancelWorkflow);

            // Entry starts the write through the strategy; the outcome, tag or reader removal, or
            // a different tag each lead to their own state.
            _stateMachine.Configure(TitrationWeighingItemWorkflowState.WritingTag)
                .OnEntry(OnEntryToWritingTag)
                .Permit(Trigger.WritingTagComplete, TitrationWeighingItemWorkflowState.WaitingUntilTagRemoved)
                .Permit(Trigger.WritingTagFailed, TitrationWeighingItemWorkflowState.WritingTagHasFailed)
                .Permit(Trigger.TagDisconnected, TitrationWeighingItemWorkflowState.TagRemovedWhileWritingTag)
                .Permit(Trigger.RfidReaderDisconnected, TitrationWeighingItemWorkflowState.ReaderRemovedWhileWritingTag)
                .Permit(Trigger.DifferentTagConnected, TitrationWeighingItemWorkflowState.WrongTagForWriting)
                .PermitDynamic(_cancelTrigger, _workflowStrategy.GetStateAfterCancelWorkflow);

            // The strategy checks the tag read before writing and picks the next state from the
            // snapshot.
            _stateMachine.Configure(TitrationWeighingItemWorkflowState.PreparingToWriteTag)
                .PermitDynamic(_tagReadTrigger, _workflowStrategy.GetNextStateForWritingTagAndPreparingToWriteOnTagRead)
                .Permit(Trigger.TagDisconnected, TitrationWeighingItemWorkflowState.TagRemovedWhileWritingTag)
                .Permit(Trigger.RfidReaderDisconnected, TitrationWeighingItemWorkflowState.ReaderRemovedWhileWritingTag)
                .Permit(Trigger.WritingTagFailed, TitrationWeighingItemWorkflowState.WritingTagHasFailed)
                .PermitDynamic(_cancelTrigger, _workflowStrategy.GetStateAfterCancelWorkflow);

            // On reconnect a fresh snapshot decides: with a tag present the write resumes,
            // otherwise the workflow waits for a tag.
            _stateMachine.Configure(TitrationWeighingItemWorkflowState.ReaderRemovedWhileWritingTag)
                .PermitDynamic(Trigger.RfidReaderConnected,
                                    () =>
                                    {
                                        // The controller is asked anew because the plain
                                        // RfidReaderConnected trigger carries no snapshot.
                                        var snapshot = _titrationRfidController.CreateSnapshot();

                                        if (snapshot.IsTagConnected)
                                        {
                                            return TitrationWeighingItemWorkflowState.WritingTag;
                                        }
                                        else
                                        {
                                            return TitrationWeighingItemWorkflowState.WaitingForTagToWriteAndReaderConnected;
                                        }
                                    })
                .PermitDynamic(_cancelTrigger, _workflowStrategy.GetStateAfterCancelWorkflow);

            // Putting a tag back goes to PreparingToWriteTag, so the tag is checked again before
            // any write.
            _stateMachine.Configure(TitrationWeighingItemWorkflowState.TagRemovedWhileWritingTag)
                .Permit(Trigger.ReadingTag, TitrationWeighingItemWorkflowState.PreparingToWriteTag)
                .Permit(Trigger.RfidReaderDisconnected, TitrationWeighingItemWorkflowState.ReaderRemovedWhileWritingTag)
                .PermitDynamic(_cancelTrigger, _workflowStrategy.GetStateAfterCancelWorkflow);

            // Formatting completes into WritingTag; a reread goes back to PreparingToWriteTag.
            _stateMachine.Configure(TitrationWeighingItemWorkflowState.PipetteTagTypeRecognizedForWriting)
                .Permit(Trigger.FormattingTagComplete, TitrationWeighingItemWorkflowState.WritingTag)
                .Permit(Trigger.TagDisconnected, TitrationWeighingItemWorkflowState.TagRemovedWhileWritingTag)
                .Permit(Trigger.RfidReaderDisconnected, TitrationWeighingItemWorkflowState.ReaderRemovedWhileWritingTag)
                .Permit(Trigger.ReadingTag, TitrationWeighingItemWorkflowState.PreparingToWriteTag)
                .PermitDynamic(_cancelTrigger, _workflowStrategy.GetStateAfterCancelWorkflow);

            // Same transitions as the pipette case for writing.
            _stateMachine.Configure(TitrationWeighingItemWorkflowState.UnknownTagTypeRecognizedForWriting)
                .Permit(Trigger.FormattingTagComplete, TitrationWeighingItemWorkflowState.WritingTag)
                .Permit(Trigger.TagDisconnected, TitrationWeighingItemWorkflowState.TagRemovedWhileWritingTag)
                .Permit(Trigger.RfidReaderDisconnected, TitrationWeighingItemWorkflowState.ReaderRemovedWhileWritingTag)
                .Permit(Trigger.ReadingTag, TitrationWeighingItemWorkflowState.PreparingToWriteTag)
                .PermitDynamic(_cancelTrigger, _workflowStrategy.GetStateAfterCancelWorkflow);

            // Like WrongTagForWriting, this state can only be left by removing the tag or reader,
            // or by cancelling.
            _stateMachine.Configure(TitrationWeighingItemWorkflowState.NotSupportedTagTypeRecognizedForWriting)
                .Permit(Trigger.TagDisconnected, TitrationWeighingItemWorkflowState.TagRemovedWhileWritingTag)
                .Permit(Trigger.RfidReaderDisconnected, TitrationWeighingItemWorkflowState.ReaderRemovedWhileWritingTag)
                .PermitDynamic(_cancelTrigger, _workflowStrategy.GetStateAfterCancelWorkflow);

            // Reached when the controller reports a different tag during writing.
            _stateMachine.Configure(TitrationWeighingItemWorkflowState.WrongTagForWriting)
                .Permit(Trigger.TagDisconnected, TitrationWeighingItemWorkflowState.TagRemovedWhileWritingTag)
                .Permit(Trigger.RfidReaderDisconnected, TitrationWeighingItemWorkflowState.ReaderRemovedWhileWritingTag)
                .PermitDynamic(_cancelTrigger, _workflowStrategy.GetStateAfterCancelWorkflow);

            // The strategy picks the target for Retry from the snapshot; this is the only state
            // where IsRetryPossible is true.
            _stateMachine.Configure(TitrationWeighingItemWorkflowState.WritingTagHasFailed)
                .PermitDynamic(_retryTrigger, _workflowStrategy.GetNextStateForWritingAndFailedOnRetry)
                .Permit(Trigger.TagDisconnected, TitrationWeighingItemWorkflowState.TagRemovedWhileWritingTag)
                .Permit(Trigger.RfidReaderDisconnected, TitrationWeighingItemWorkflowState.ReaderRemovedWhileWritingTag)
                .PermitDynamic(_cancelTrigger, _workflowStrategy.GetStateAfterCancelWorkflow);

            // Taking the written tag away ends the workflow at a state from the strategy; a lost
            // reader returns directly to StartPendingAndReaderDisconnected.
            _stateMachine.Configure(TitrationWeighingItemWorkflowState.WaitingUntilTagRemoved)
                .PermitDynamic(Trigger.TagDisconnected, _workflowStrategy.GetStateAfterWorkflowEnded)
                .Permit(Trigger.RfidReaderDisconnected, TitrationWeighingItemWorkflowState.StartPendingAndReaderDisconnected)
                .PermitDynamic(_cancelTrigger, _workflowStrategy.GetStateAfterCancelWorkflow);
        }

        /// <summary>
        /// Runs after each transition, so automatic results follow the new state and listeners are
        /// told of it.
        /// </summary>
        private void Transitioned(StateMachine<TitrationWeighingItemWorkflowState, Trigger>.Transition tr)
        {
            Logger.Debug(" *** TITRATION WORKFLOW STATE MACHINE *** " + tr.Source + " ==[" + tr.Trigger + "]==> " + tr.Destination);
            UpdateWeighingResultAdder();
            RaiseStateChangedEvent();
        }

        /// <summary>
        /// Queues the task on the business worker under ServiceLock and drops it with a warning
        /// naming the caller if the workflow is disposed by then.
        /// </summary>
        private void DoTaskOnWorker(Action task,string caller)
        {
            _businessWorker.DoTask(() =>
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

        #region ..action methods

        /// <summary>
        /// Passes the controller so the strategy can start the write on it.
        /// </summary>
        private void OnEntryToWritingTag()
        {
            _workflowStrategy.OnEntryToWritingTag(_titrationRfidController);
        }

        private void OnEnterStartPending()
        {
            _workflowStrategy.OnEnterStartPending();
        }

        /// <summary>
        /// Used by the StartPending states other than StartPendingAndTagConnected, so their entry
        /// clears data from a previous tag.
        /// </summary>
        private void OnEnterStartPendingWithTagDataReset()
        {
            OnEnterStartPending();
            _workflowStrategy.ResetTagData();
        }

        /// <summary>
        /// Runs when a TagRead enters or re-enters StartPendingAndTagConnected; with automatic
        /// proceed it starts titration at once with the same snapshot.
        /// </summary>
        private void OnEntryFromTagReadToStartPendingAndTagConnected(TitrationRfidControllerSnapshot rfidControllerSnapshot)
        {
            _workflowStrategy.OnEntryFromTagReadToStartPendingAndTagConnected(rfidControllerSnapshot);

            // Automatic proceed
            if (_isAutomaticProceedAllowed)
            {
                // Fired from inside an entry action, so the start follows the tag read without a
                // further worker task.
                _stateMachine.Fire(_startTitrationTrigger, rfidControllerSnapshot);
            }
        }

        #endregion

        #region ..eventhandlers

        /// <summary>
        /// Translates controller state changes into workflow triggers; states and sub-triggers not
        /// listed fire nothing.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private void OnTitrationRfidControllerStateChanged(object sender, TitrationRfidControllerStateChangedEventArgs e)
        {
            // Do not performing firing synchronously in the event handler callback
            _businessWorker.DoTask(() =>
                                         {
                                             using (new LockScope(ServiceLock.Instance))
                                             {
                                                 // Also drops events while Initialize has the latch
                                                 // set.
                                                 if (_disposed || _initializing)
                                                 {
                                                     Logger.Warn(
                                                         "OnTitrationRfidControllerStateChanged: DensityDeterminationWeighingItemWorkflow is disposed or initializing. Execution is discontinued.");
                                                     return;
                                                 }

                                                 // Switches on the snapshot carried by the event, not
                                                 // on a new read of the controller.
                                                 switch (e.Snapshot.State)
                                                 {
                                                     case TitrationRfidControllerState.ReaderDisconnected:
                                                         _stateMachine.Fire(Trigger.RfidReaderDisconnected);
                                                         break;
                                                     case TitrationRfidControllerState.WaitingForTagToReadAndReaderConnected:
                                                         HandleRfidControllerStateChangedToWaitingForTagToReadAndReaderConnected(
                                                             e);
                                                         break;
                                                     case TitrationRfidControllerState.ReadingTag:
                                                         _stateMachine.Fire(Trigger.ReadingTag);
                                                         break;
                                                     case TitrationRfidControllerState.TagRead:
                                                         HandleRfidControllerStateChangedToTagRead(e);
                                                         break;
                                                     // Both outcomes reuse the TagRead trigger with the
                                                     // snapshot, so the strategy sorts them out in
                                                     // GetNextStateForReadingTag.
                                                     case TitrationRfidControllerState.ReadingTagFailed:
                                                     case TitrationRfidControllerState.NotSupportedTagTypeRecognized:
                                                         _stateMachine.Fire(_tagReadTrigger, e.Snapshot);
                                                         break;

                                                     case TitrationRfidControllerState.WritingTagFailed:
                                                         _stateMachine.Fire(Trigger.WritingTagFailed);
                                                         break;
                                                     // The sub-trigger tells what happened while the
                                                     // controller is in WritingTag: a retry, a finished
                                                     // format, a finished read, or a reconnected reader.
                                                     case TitrationRfidControllerState.WritingTag:
                                                         switch (e.StateTrigger)
                                                         {
                                                             case TitrationRfidControllerStateTrigger.Retry:
                                                                 _stateMachine.Fire(_retryTrigger, e.Snapshot);
                                                                 break;
                                                             case TitrationRfidControllerStateTrigger.FormattingTagComplete:
                                                                 _stateMachine.Fire(Trigger.FormattingTagComplete);
                                                                 break;
                                                             case TitrationRfidControllerStateTrigger.ReadingTagComplete:
                                                                 _stateMachine.Fire(_tagReadTrigger, e.Snapshot);
                                                                 break;
                                                             case TitrationRfidControllerStateTrigger.RfidTagReaderConnected:
                                                                 _stateMachine.Fire(Trigger.RfidReaderConnected);
                                                                 break;
                                                         }
                                                         break;
                                                     // For the workflow, a controller waiting for a tag
                                                     // to write means the tag has gone.
                                                     case TitrationRfidControllerState.WaitingForTagToWrite:
                                                         _stateMachine.Fire(Trigger.TagDisconnected);
                                                         break;
                                                     // Only a newly connected tag or a retry fires a
                                                     // trigger here; any other sub-trigger is ignored.
                                                     case TitrationRfidControllerState.ReadingTagAfterWritingTagFailed:
                                                     case TitrationRfidControllerState.ReadingTagAfterWrongTagConnectedForWriting:
                                                         if (e.StateTrigger ==
                                                             TitrationRfidControllerStateTrigger.TagConnected)
                                                         {
                                                             _stateMachine.Fire(Trigger.ReadingTag);
                                                         }
                                                         else if (e.StateTrigger == TitrationRfidControllerStateTrigger.Retry)
                                                         {
                                                             _stateMachine.Fire(_retryTrigger, e.Snapshot);
                                                         }
                                                         break;


                                                     // Leads from WritingTag to WrongTagForWriting.
                                                     case TitrationRfidControllerState.WrongTagConnectedForWriting:
                                                         _stateMachine.Fire(Trigger.DifferentTagConnected);
                                                         break;
                                                     case TitrationRfidControllerState.WaitingForCorrectTagToWrite:
                                                         _stateMachine.Fire(Trigger.TagDisconnected);
                                                         break;
                                                     case TitrationRfidControllerState.ReaderDisconnectedWhileWritingTag:
                                                         _stateMachine.Fire(Trigger.RfidReaderDisconnected);
                                                         break;
                                                 }
                                             }
                                         });
        }

        /// <summary>
        /// Reaching this controller state because the reader reconnected fires RfidReaderConnected
        /// with the snapshot; reaching it any other way counts as the tag being removed.
        /// </summary>
        private void HandleRfidControllerStateChangedToWaitingForTagToReadAndReaderConnected(
            TitrationRfidControllerStateChangedEventArgs args)
        {
            if (args.StateTrigger == TitrationRfidControllerStateTrigger.RfidTagReaderConnected)
            {
                _stateMachine.Fire(_rfidReaderConnectedTrigger, args.Snapshot);
            }
            else
            {
                _stateMachine.Fire(Trigger.TagDisconnected);
            }
        }

        /// <summary>
        /// A finished write moves WritingTag to WaitingUntilTagRemoved; a finished format carries
        /// the snapshot into Weighing or WritingTag; anything else is a plain tag read.
        /// </summary>
        private void HandleRfidControllerStateChangedToTagRead(TitrationRfidControllerStateChangedEventArgs args)
        {
            if (args.StateTrigger == TitrationRfidControllerStateTrigger.WritingTagComplete)
            {
                _stateMachine.Fire(Trigger.WritingTagComplete);
            }
            else if (args.StateTrigger == TitrationRfidControllerStateTrigger.FormattingTagComplete)
            {
                _stateMachine.Fire(_formattingTagComplete, args.Snapshot);
            }
            else
            {
                _stateMachine.Fire(_tagReadTrigger, args.Snapshot);
            }
        }

        /// <summary>
        /// Only AllowAddResult changes are passed on, because IsGoToNextStatePossible depends on
        /// it.
        /// </summary>
        private void OnWeighingResultAdderPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.IsPropertyNotified("AllowAddResult"))
            {
                DoTaskOnWorker(RaiseStateChangedEvent,"OnWeighingResultAdderPropertyChanged");
            }
        }

        /// <summary>
        /// Each added result, by user or automatic trigger, fires WeighingComplete with a fresh
        /// snapshot so the strategy can choose the next state.
        /// </summary>
        private void OnWeighingResultAdderResultAdded(object sender, ResultAddedEventArgs e)
        {
            DoTaskOnWorker(() =>
                                {
                                    var titrationRfidControllerSnapshot = _titrationRfidController.CreateSnapshot();
                                    _stateMachine.Fire(_weighingCompleteTrigger, titrationRfidControllerSnapshot);
                                }
                                   ,"OnWeighingResultAdderResultAdded");
        }

        #endregion

        #region ..eventnotification methods

        /// <summary>
        /// Listeners re-read the Is... properties after this event; it is raised from the worker
        /// task that made the change.
        /// </summary>
        private void RaiseStateChangedEvent()
        {
            StateChanged(this, new EventArgs());
        }

        private void RaiseWorkflowAddResultFinishedEvent(ProcessOutcome outcome, IWeighingProcessProgress<AddToProtocolResult> weighingProcessProgress)
        {
            WorkflowAddResultFinished(this, new WeighingResultAddedEventArgs(outcome, weighingProcessProgress));
        }

        #endregion

        #region ..state machine triggers
        /// <summary>
        /// Assigned in InitStateMachine; until then these are null.
        /// </summary>
        StateMachine<TitrationWeighingItemWorkflowState, Trigger>.TriggerWithParameters<TitrationRfidControllerSnapshot> _tagReadTrigger;
        StateMachine<TitrationWeighingItemWorkflowState, Trigger>.TriggerWithParameters<TitrationRfidControllerSnapshot> _formattingTagComplete;
        StateMachine<TitrationWeighingItemWorkflowState, Trigger>.TriggerWithParameters<TitrationRfidControllerSnapshot> _startTitrationTrigger;
        StateMachine<TitrationWeighingItemWorkflowState, Trigger>.TriggerWithParameters<TitrationRfidControllerSnapshot> _rfidReaderConnectedTrigger;
        StateMachine<TitrationWeighingItemWorkflowState, Trigger>.TriggerWithParameters<TitrationRfidControllerSnapshot> _weighingCompleteTrigger;
        StateMachine<TitrationWeighingItemWorkflowState, Trigger>.TriggerWithParameters<TitrationRfidControllerSnapshot> _cancelTrigger;
        StateMachine<TitrationWeighingItemWorkflowState, Trigger>.TriggerWithParameters<TitrationRfidControllerSnapshot> _retryTrigger;
        #endregion

        #endregion

        #region IDisposable

        /// <summary>
        /// Disposal cannot be undone; queued worker tasks that run later see _disposed and do
        /// nothing.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// A second call returns at once, so resources are released only once.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }
            if (disposing && !_disposed)
            {
                _disposed = true;
                ReleaseResources();
            }
        }

        /// <summary>
        /// Unsubscribes before disposing, so the old controller no longer reaches this workflow's
        /// handler.
        /// </summary>
        private void ReleaseResources()
        {
            if (_titrationRfidController != null)
            {
                _titrationRfidController.StateChanged -= OnTitrationRfidControllerStateChanged;

                // The controller interface is not disposable itself, so it is disposed only when
                // the instance implements IDisposable.
                var disposable = _titrationRfidController as IDisposable;
                disposable.WhenNotNull(controller => controller.Dispose());
                _titrationRfidController = null;
            }

            // The adder is shared, not owned, so only the handlers are removed and it is not
            // disposed.
            _weighingResultAdder.PropertyChanged -= OnWeighingResultAdderPropertyChanged;
            _weighingResultAdder.ResultAdded -= OnWeighingResultAdderResultAdded;

            // The strategy is disposed last, after the RFID controller and the adder handlers are
            // released.
            _workflowStrategy.Dispose();
        }

        #endregion
    }
}
