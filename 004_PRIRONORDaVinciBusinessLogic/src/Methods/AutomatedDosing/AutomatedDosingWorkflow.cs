/*
 * Runs an automated single-component dosing run on a sample changer. Start is accepted only when a
 * set of preconditions holds. A two-state machine (Preparing, Processing) is driven, and the jobs
 * of each round are handed to the sample changer substance processor. That processor's status
 * events are turned into the published WorkflowState, ProcessState and PreconditionState. Public
 * commands are queued as business tasks that take ServiceLock and check _disposed before acting.
 * Start hands a SampleChangerProcessOperation to the operation controller; its start handler
 * validates and fires StartProcessing, entering Processing starts a round, and the round's
 * finished callback records the outcome and fires ProcessingFinished back to Preparing. Dosing
 * head data arrives through asynchronous provider callbacks, and state objects are replaced by the
 * results of their Change... methods, then assigned through setters that raise change events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

using log4net;
using Stateless;

using PRIRONOR.DaVinci.Base.Events;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.DosingWorkflow;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.Configuration;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Titration;
using PRIRONOR.DaVinci.BusinessLogic.OperationController;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingLift;
using PRIRONOR.DaVinci.Devices.SampleChanger;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;

using IInternalDosingItem = PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing.IInternalDosingItem;
using Component = PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger.Component;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing
{
    /// <summary>
    /// <para>
    /// <see cref="AutomatedDosingWorkflow"/> manages the dosing of substances (in singles).
    /// </para>
    /// <para>
    /// The following methods notify <see cref="AutomatedDosingWorkflow"/> to start, pause, resume, or cancel the workflow:
    /// </para>
    /// <list type="bullet">
    /// <item>
    /// <see cref="Start"/> can be called any time.
    /// </item>
    /// <item>
    /// <see cref="Cancel"/> can be called any time.
    /// </item>
    /// <item>
    /// <see cref="Pause"/> can be called any time.
    /// </item>
    /// <item>
    /// <see cref="Resume"/> can be called any time.
    /// </item>
    /// </list>
    /// </summary>
    /// <threadsafety instance="true" />
    /// <filterpriority>2</filterpriority>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Use case manager.")]
    public class AutomatedDosingWorkflow : IAutomatedDosingWorkflow, IDisposable
    {
        #region Fields

        /// <summary>
        /// Shared by all instances. Transitions and unhandled triggers are logged at debug level,
        /// workflow state changes at info level.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(AutomatedDosingWorkflow));

        /// <summary>
        /// The task whose items receive the dosing results. Its Method is cast to
        /// IAutomatedDosingMethod throughout, and the same instance is cast to
        /// IInternalWeighingTask to subscribe to item property changes.
        /// </summary>
        private readonly IAutomatedDosingTask _automatedDosingTask;
        /// <summary>
        /// Called from OnSubstanceProcessorStatusChanged each time the derived public state is one
        /// that DetermineIsProcessing reports as not processing.
        /// </summary>
        private readonly IItemChangeFinishedHandler _itemChangeFinishedHandler;
        /// <summary>
        /// Executes the jobs of one round and reports its progress through
        /// SubstanceProcessorStatusChanged. Start, Pause, Resume and Cancel of this workflow end up
        /// as calls on it, and its DosingProcessStateChanged event is exposed directly by this
        /// class.
        /// </summary>
        private readonly ISampleChangerSubstanceProcessor _sampleChangerSubstanceProcessor;
        /// <summary>
        /// Holds the chosen head's type, id, substance data and connection status. Reads are
        /// asynchronous and report back through HandleReadDosingHeadDataResult. It is cast to
        /// IDisposable and disposed in Dispose(bool).
        /// </summary>
        private readonly IDosingHeadDataProvider _dosingHeadDataProvider;
        /// <summary>
        /// Queried for the current position, the status, the connection state and the number of
        /// positions. It is also handed to the job manager.
        /// </summary>
        private readonly ISampleChangerService _sampleChangerService;
        /// <summary>
        /// Only TakeOutSide is read from these settings, in GetTakeOutPosition.
        /// </summary>
        private readonly IModulesDosingSettings _modulesDosingSettings;
        /// <summary>
        /// Consulted only in ValidateAdditionalPreconditions, where a missing pump is an error only
        /// while a liquid head is chosen.
        /// </summary>
        private readonly IPumpService _pumpService;
        /// <summary>
        /// Holds system messages. Any InfoSystemMessage of type DosingProcessFailed makes
        /// IsDosingPossible false, and a faulted processor round adds such a message.
        /// </summary>
        private readonly ISystemMessageService _systemMessageService;
        /// <summary>
        /// Receives the SampleChangerProcessOperation created in Start and decides when its start
        /// handler and cancel handler run.
        /// </summary>
        private readonly IOperationController _operationController;
        /// <summary>
        /// Used only once per Start, to clear the vial-detected position before a new operation is
        /// created.
        /// </summary>
        private readonly IDosingLiftService _dosingLiftService;
        /// <summary>
        /// Stateless machine whose current state is not stored inside it but read from and written
        /// to _internalWorkflowState through the delegates passed in the constructor.
        /// </summary>
        private readonly StateMachine<InternalWorkflowState, Trigger> _stateMachine;
        /// <summary>
        /// Builds the jobs of a round for the single component, persists or excludes their results,
        /// and answers questions about remaining dosages and whether an item sits on the sample
        /// changer.
        /// </summary>
        private readonly DosingWorkflowJobManager _dosingWorkflowJobManager;
        /// <summary>
        /// Its TimeChanged event triggers a full revalidation. The handler is attached in the
        /// constructor and detached in Dispose(bool).
        /// </summary>
        private readonly IDateTimeService _dateTimeService;

        /// <summary>
        /// Backing field of ProcessState. It starts as NotAvailable, and after construction it is
        /// written only through the property so that ProcessStateChanged fires on each real change.
        /// </summary>
        private TaskProcessState _taskProcessState;
        /// <summary>
        /// Backing field of WorkflowState, created by CreateInitialWorkflowState and afterwards
        /// replaced only through the WorkflowState setter.
        /// </summary>
        private SampleChangerWorkflowState<AutomatedDosingWorkflowState> _automatedDosingWorkflowState;
        /// <summary>
        /// Current state of the machine, written only by UpdateInternalWorkflowState (the machine's
        /// mutator) and by InitializeStateMachine.
        /// </summary>
        private InternalWorkflowState _internalWorkflowState;
        /// <summary>
        /// A head update that arrived while a round was running and the processor was not paused.
        /// It is consumed by ReadUpdatedDosingHead() after the round ends. It is cleared together
        /// with _updatedDosingHeadId, and null means nothing is pending.
        /// </summary>
        private DosingHeadType? _updatedDosingHeadType;
        /// <summary>
        /// Set in Start and cleared in StopSampleChangerProcessOperation and Dispose(bool). While
        /// it is null, UpdateTaskProcessState reports NotAvailable whatever the processor does.
        /// </summary>
        private SampleChangerProcessOperation _sampleChangerProcessOperation;
        /// <summary>
        /// Set once in Dispose(bool). Queued tasks and processor callbacks check it inside
        /// ServiceLock and stop early when it is set.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Positional initial value. The constructor then overwrites the measuring allowance from
        /// the task, and InitializePreconditionState overwrites the finished-or-interrupted and
        /// dosing-possible flags.
        /// </summary>
        private DosingWorkflowPreconditionState _preconditionState =
            new DosingWorkflowPreconditionState(false, new List<DosingWorkflowValidationError>(), true, true, false, true);
        /// <summary>
        /// While true, GetStartPosition returns 0. It is cleared when the first job of a round is
        /// persisted or excluded, and set again when a round ends with the loaded samples done but
        /// not all samples done.
        /// </summary>
        private bool _startOnSampleChangerHomePosition = true;
        /// <summary>
        /// Pairs with _updatedDosingHeadType. Guid.Empty means no update is pending, and both must
        /// be set for ReadUpdatedDosingHead() to issue a read.
        /// </summary>
        private Guid _updatedDosingHeadId = Guid.Empty;

        #endregion

        #region Constructors and destructors

        /// <summary>
        /// Instantiates a new instance of type <see cref="AutomatedDosingWorkflow"/>.
        /// </summary>
        /// <exception cref="SpectraOperationRefusedException">
        /// <para>
        /// <paramref name="operationController"/> is <see langword="null" />.
        /// </para>
        /// </exception>
        /// <exception cref="SpectraOperationRefusedException">
        /// <para>
        /// <paramref name="systemMessageService"/> is <see langword="null" />.
        /// </para>
        /// </exception>
        /// <exception cref="SpectraOperationRefusedException">
        /// <para>
        /// <paramref name="dosingHeadDataProvider"/> is <see langword="null" />.
        /// </para>
        /// </exception>
        /// <exception cref="SpectraOperationRefusedException">
        /// <para>
        /// <paramref name="pumpService"/> is <see langword="null" />.
        /// </para>
        /// </exception>
        /// <exception cref="SpectraOperationRefusedException">
        /// <para>
        /// <paramref name="modulesDosingSettings"/> is <see langword="null" />.
        /// </para>
        /// </exception>
        /// <exception cref="SpectraOperationRefusedException">
        /// <para>
        /// <paramref name="sampleChangerSubstanceProcessor"/> is <see langword="null" />.
        /// </para>
        /// </exception>
        /// <exception cref="SpectraOperationRefusedException">
        /// <para>
        /// <paramref name="automatedDosingTask"/> is <see langword="null" />.
        /// </para>
        /// </exception>
        /// <exception cref="SpectraOperationRefusedException">
        /// <para>
        /// <paramref name="sampleChangerService"/> is <see langword="null" />.
        /// </para>
        /// </exception>
        /// <exception cref="SpectraOperationRefusedException">
        /// <para>
        /// <paramref name="dosingLiftService"/> is <see langword="null" />.
        /// </para>
        /// </exception>
        /// <exception cref="SpectraOperationRefusedException">
        /// <para>
        /// <paramref name="dateTimeService"/> is <see langword="null" />.
        /// </para>
        /// </exception>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Use case manager.")]
        public AutomatedDosingWorkflow(IAutomatedDosingTask automatedDosingTask, ISampleChangerSubstanceProcessor sampleChangerSubstanceProcessor,
            IDosingHeadDataProvider dosingHeadDataProvider, ISampleChangerService sampleChangerService, IModulesDosingSettings modulesDosingSettings,
            IPumpService pumpService, ISystemMessageService systemMessageService, IOperationController operationController, IDosingLiftService dosingLiftService,
            IDateTimeService dateTimeService,
            IItemChangeFinishedHandler itemChangeFinishedHandler)
        {
            // Every dependency is checked before any event handler is attached, so a failed check
            // leaves no subscription behind on the services already passed in.
            _automatedDosingTask = ParameterHelper.ThrowIfNull(automatedDosingTask, "automatedDosingTask");
            _itemChangeFinishedHandler = ParameterHelper.ThrowIfNull(itemChangeFinishedHandler, "itemChangedFinishedHandler");

            _sampleChangerSubstanceProcessor = ParameterHelper.ThrowIfNull(sampleChangerSubstanceProcessor, "sampleChangerSubstanceProcessor");
            _dosingHeadDataProvider = ParameterHelper.ThrowIfNull(dosingHeadDataProvider, "dosingHeadDataProvider");
            _sampleChangerService = ParameterHelper.ThrowIfNull(sampleChangerService, "sampleChangerService");
            _modulesDosingSettings = ParameterHelper.ThrowIfNull(modulesDosingSettings, "modulesDosingSettings");
            _pumpService = ParameterHelper.ThrowIfNull(pumpService, "pumpService");
            _systemMessageService = ParameterHelper.ThrowIfNull(systemMessageService, "systemMessageService");
            _operationController = ParameterHelper.ThrowIfNull(operationController, "operationController");
            _dosingLiftService = ParameterHelper.ThrowIfNull(dosingLiftService, "dosingLiftService");
            _dateTimeService = ParameterHelper.ThrowIfNull(dateTimeService, "dateTimeService");
            // Each subscription made here and below is removed again in Dispose(bool).
            _dateTimeService.TimeChanged += OnDateTimeServiceTimeChanged;

            _sampleChangerSubstanceProcessor.SubstanceProcessorStatusChanged += OnSubstanceProcessorStatusChanged;
            _automatedDosingTask.PropertyChanged += OnAutomatedDosingTaskPropertyChanged;
            ((IInternalWeighingTask)_automatedDosingTask).PropertyOfItemChanged += OnAutomatedDosingTaskPropertyOfItemChanged;

            // The measuring allowance is copied once here. Later changes arrive as
            // IsMeasuringAllowed notifications in OnAutomatedDosingTaskPropertyChanged.
            _preconditionState = _preconditionState.ChangeIsMeasuringAllowed(_automatedDosingTask.IsMeasuringAllowed);
            _taskProcessState = TaskProcessState.NotAvailable;

            // The getter and setter delegates make _internalWorkflowState the single place where
            // the machine's state lives, so code elsewhere can compare the field directly.
            _stateMachine = new StateMachine<InternalWorkflowState, Trigger>(() => _internalWorkflowState, UpdateInternalWorkflowState);
            // Must follow the creation of _stateMachine because InitializeStateMachine configures
            // it. It then builds the initial WorkflowState and derives the precondition flags from
            // the task and the system messages.
            InitializeWorkflowState();

            // Requests the head data that is already available. The result goes through the same
            // handler as later reads, but with false, so AttachDosingHead is never fired for this
            // initial read.
            _dosingHeadDataProvider.ReadInitialDosingHeadData(result => HandleReadDosingHeadDataResult(result, false));

            // The three delegates tell the job manager how to read an item's substance name, how
            // to write it and how to read its target weight. The component argument is ignored by
            // all three because only one component is dosed.
            _dosingWorkflowJobManager = new DosingWorkflowJobManager(_dosingHeadDataProvider, _sampleChangerService, _automatedDosingTask,
                (item, component) => ((IAutomatedDosingItem)item).SubstanceName, (item, component, substanceName) => ((IInternalAutomatedDosingItem)item).SetSubstanceName(substanceName), (item, component) => ((IWeighingResultItem)item).TargetWeight);
        }

        /// <summary>
        /// Mutator given to the state machine. Stateless calls it on every transition, including
        /// re-entry into the same state.
        /// </summary>
        private void UpdateInternalWorkflowState(InternalWorkflowState newState)
        {
            _internalWorkflowState = newState;
        }

        /// <summary>
        /// Order matters: the machine is configured first, then the initial workflow state is
        /// built, and last the precondition state is derived from the task items.
        /// </summary>
        private void InitializeWorkflowState()
        {
            InitializeStateMachine();

            _automatedDosingWorkflowState = CreateInitialWorkflowState();

            InitializePreconditionState();
        }

        private SampleChangerWorkflowState<AutomatedDosingWorkflowState> CreateInitialWorkflowState()
        {
            // Starts at FirstComponent with the sample count from GetNumberOfSamples, current
            // sample 0 and state Preparing. The quick-state dictionary and the list start empty
            // and are filled by later task property notifications.
            int numberOfSamples = GetNumberOfSamples();
            var workflowState = new SampleChangerWorkflowState<AutomatedDosingWorkflowState>(Component.FirstComponent,
                numberOfSamples, 0, AutomatedDosingWorkflowState.Preparing, 0, false, false, false,
                new Dictionary<int, ItemOnSampleChangerQuickState>(), new List<int>(), SubstanceProcessorPausedReason.None);

            return workflowState;
        }

        private void InitializePreconditionState()
        {
            // The workflow counts as finished or interrupted when every sample is processed or
            // when any item already holds a result. For example, a reopened task with 2 results
            // out of 5 samples gives true even though 3 samples remain.
            bool areAllSamplesProcessed = AreAllSamplesProcessed();
            bool hasResultsItems = _automatedDosingTask.Items.Any(item => ((IWeighingResultItem)item).HasResult);
            bool hasWorkflowBeenFinishedOrInterrupted = areAllSamplesProcessed || hasResultsItems;

            // A DosingProcessFailed system message left over from an earlier failure keeps dosing
            // impossible for as long as that message is present.
            bool isDosingPossible = !IsDosingProcessFailedSystemMessageAvailable();
            DosingWorkflowPreconditionState dosingWorkflowPreconditionState =
                _preconditionState.ChangeHasWorkflowBeenFinishedOrInterrupted(hasWorkflowBeenFinishedOrInterrupted).ChangeIsDosingPossible(isDosingPossible);

            _preconditionState = dosingWorkflowPreconditionState;
        }

        /// <summary>
        /// Initializes the state machine but does not initialize the states.
        /// </summary>
        private void InitializeStateMachine()
        {
            // The start state is assigned directly rather than reached by a trigger, so
            // OnEnterPreparing does not run during construction.
            _internalWorkflowState = InternalWorkflowState.Preparing;

            // OnUnhandledTrigger is registered so that triggers not permitted in the current state
            // are only logged; without it Stateless throws on such triggers.
            _stateMachine.OnTransitioned(OnStateMachineTransitioned);
            _stateMachine.OnUnhandledTrigger(OnUnhandledStateMachineTrigger);

            // The two guards are complementary, so StartProcessing always has exactly one outcome.
            // When all preconditions hold it moves to Processing; otherwise it re-enters
            // Preparing, which reruns OnEnterPreparing and so revalidates everything.
            // AttachDosingHead always re-enters Preparing for the same revalidation. In Processing
            // neither trigger is permitted, so both end in OnUnhandledStateMachineTrigger.
            _stateMachine.Configure(InternalWorkflowState.Preparing)
                .OnEntry(OnEnterPreparing)
                .PermitIf(Trigger.StartProcessing, InternalWorkflowState.Processing, IsStartProcessingPossible)
                .PermitReentryIf(Trigger.StartProcessing, () => !IsStartProcessingPossible())
                .PermitReentry(Trigger.AttachDosingHead);

            // Processing can be left only through ProcessingFinished. That trigger re-enters
            // Preparing and therefore revalidates all preconditions after every round.
            _stateMachine.Configure(InternalWorkflowState.Processing)
                .OnEntry(OnEnterProcessing)
                .Permit(Trigger.ProcessingFinished, InternalWorkflowState.Preparing);
        }

        /// <summary>
        /// Logs every transition, including re-entries, as trigger, source and destination.
        /// </summary>
        private static void OnStateMachineTransitioned(StateMachine<InternalWorkflowState, Trigger>.Transition transition)
        {
            Logger.DebugFormat("Transition {0} from {1} to {2}.", transition.Trigger, transition.Source, transition.Destination);
        }

        /// <summary>
        /// Logs triggers that the current state does not permit, for example AttachDosingHead
        /// arriving during Processing.
        /// </summary>
        private static void OnUnhandledStateMachineTrigger(InternalWorkflowState state, Trigger trigger)
        {
            Logger.DebugFormat("Unhandled trigger {0} in state {1}.", trigger, state);
        }

        /// <summary>
        /// Guard for StartProcessing. It reads the precondition state as last stored and does not
        /// validate itself, so StartProcessing and Resume call ValidateAllPreconditions before
        /// firing the trigger.
        /// </summary>
        private bool IsStartProcessingPossible()
        {
            bool isStartProcessingPossible = PreconditionState.AreAllPreconditionsFulfilled;

            return isStartProcessingPossible;
        }

        /// <summary>
        /// Each entry into Preparing, whether by transition or by re-entry, refreshes all
        /// preconditions and stores them in PreconditionState.
        /// </summary>
        private void OnEnterPreparing()
        {
            ValidateAllPreconditions();
        }

        /// <summary>
        /// Entering Processing immediately starts a processor round. That round can fire
        /// ProcessingFinished right away when no dosing head is chosen.
        /// </summary>
        private void OnEnterProcessing()
        {
            StartSubstanceProcessorRound();
        }

        /// <summary>
        /// Creates a <see cref="NearestOutOfToleranceVialPositions"/> containing the current position, the take-out position and
        /// the positions of the out-of-tolerance vials on the sample changer.
        /// </summary>
        /// <returns>The <see cref="NearestOutOfToleranceVialPositions"/>.</returns>
        public NearestOutOfToleranceVialPositions GetNearestOutOfToleranceVialPositions()
        {
            // Position reported by the sample changer at the moment of the call; it is not cached.
            int currentSampleChangerPosition = _sampleChangerService.GetCurrentPosition().Position;
            int takeOutPosition = GetTakeOutPosition();
            // Out-of-tolerance positions are the keys whose quick state is NotOk. For example,
            // quick states {3: Ok, 5: NotOk, 9: NotOk} give [5, 9].
            List<int> outOfToleranceVialPositions = GetItemOnSampleChangerQuickStates().
                Where(entry => entry.Value == ItemOnSampleChangerQuickState.NotOk).Select(entry => entry.Key).ToList();

            NearestOutOfToleranceVialPositions nearestOutOfToleranceVialPositions =
                NearestOutOfToleranceVialPositions.Create(currentSampleChangerPosition, takeOutPosition, outOfToleranceVialPositions);
            return nearestOutOfToleranceVialPositions;
        }

        private int GetTakeOutPosition()
        {
            // Left maps to 4 and Right to 27. Any other enum value throws
            // InvalidOperationException.
            TakeOutSide takeOutSide = _modulesDosingSettings.TakeOutSide;
            switch (takeOutSide)
            {
                case TakeOutSide.Left:
                    return 4;
                case TakeOutSide.Right:
                    return 27;
                default:
                    throw new InvalidOperationException("Unexpected take out side " + takeOutSide);
            }
        }

        #endregion

        #region Dosing process preconditions

        /// <summary>
        /// Occurs after the <see cref="PreconditionState"/> has changed.
        /// </summary>
        public event EventHandler<StateChangedEventArgs<DosingWorkflowPreconditionState>> PreconditionStateChanged;

        /// <summary>
        /// Gets the state of the validation of the preconditions of the automated dosing process methods.
        /// </summary>
        /// <remarks>
        /// <see cref="PreconditionState"/> is either computed directly from the required dosing head connection state, the validation
        /// results of required dosing head data, the additional preconditions and the measuring allowance as in <see cref="IWeighingTask.IsMeasuringAllowed"/>.
        /// The following methods are also called to determine the precondition state:
        /// <see cref="ChooseDosingHead"/>, <see cref="UpdateAutomatedDosingItemWithDataFromDosingHeadIfNeeded"/>, <see cref="Start"/>, <see cref="Pause"/>, <see cref="Resume"/>.
        /// </remarks>
        /// <filterpriority>1</filterpriority>
        public DosingWorkflowPreconditionState PreconditionState
        {
            get
            {
                return _preconditionState;
            }
            // Raises PreconditionStateChanged on every assignment, even when the new value equals
            // the old one. This differs from ProcessState, which ignores equal values.
            private set
            {
                var oldPreconditionState = new StateChangedEventArgs<DosingWorkflowPreconditionState>(_preconditionState, value);
                _preconditionState = value;

                PreconditionStateChanged.Raise(this, oldPreconditionState);
            }
        }

        /// <summary>
        /// Gets a value representing the target for validation of new dosing data.
        /// </summary>
        /// <remarks>
        /// In the automated dosing process the validation target is not null only when the workflow is in state <see cref="AutomatedDosingWorkflowState.Preparing"/> and at
        /// least one dosage has not been done yet.
        /// </remarks>
        /// <filterpriority>1</filterpriority>
        public DosingValidationTarget ValidationTarget
        {
            get
            {
                // A disposed task yields no target, so head data is then validated without one.
                if (_automatedDosingTask.IsDisposed)
                {
                    return null;
                }

                // Only Preparing produces a target. During Processing the property is null, so
                // ValidateDosingHeadData called from HandleReadDosingHeadDataResult while paused
                // validates without remaining-mass information.
                if (_internalWorkflowState == InternalWorkflowState.Preparing)
                {
                    int numberOfSamples = ((IAutomatedDosingMethod)_automatedDosingTask.Method).NumberOfSamples;
                    var numberRemainingOfDosagesOfSingleComponent = _dosingWorkflowJobManager.GetNumberRemainingOfDosagesOfSingleComponent(numberOfSamples);

                    // When the job manager reports no remaining dosage of the single component,
                    // for example after all samples are dosed, the property falls through to null.
                    if (numberRemainingOfDosagesOfSingleComponent > 0)
                    {
                        string substanceName = _dosingWorkflowJobManager.GetNextSubstanceNameOfSingleComponent();
                        Weight totalRemainingMassOfSingleComponent = _dosingWorkflowJobManager.GetTotalRemainingWeightOfSingleComponent(numberOfSamples);

                        // Combines the next substance name with the total remaining mass and count
                        // for the method's NumberOfSamples, so head data can be checked against
                        // what is still to be dosed.
                        var validationTarget = new DosingValidationTarget(substanceName, totalRemainingMassOfSingleComponent, numberRemainingOfDosagesOfSingleComponent);
                        return validationTarget;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Chooses the attached dosing head (of the type passed in <paramref name="dosingHeadType"/>) identified by <paramref name="dosingHeadId"/>
        /// and stores its data in the <see cref="ValidationTarget"/>, in the <see cref="PreconditionState"/> and in the items to add.
        /// </summary>
        /// <remarks>
        /// If the dosing head has been already chosen (even if it is not attached anymore), it is replaced with the <paramref name="dosingHeadId"/> and <paramref name="dosingHeadType"/> passed.
        /// </remarks>
        /// <filterpriority>1</filterpriority>
        public void ChooseDosingHead(DosingHeadType dosingHeadType, Guid dosingHeadId, bool isHeadChosenAfterAttaching)
        {
            // The work runs later on the business task queue under ServiceLock, so the caller
            // returns before the head is chosen. isHeadChosenAfterAttaching is passed on so that
            // only reads following an attach fire AttachDosingHead.
            BlUtilities.Task.QueueBusinessTask(() =>
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    if (_disposed)
                    {
                        Logger.Warn("NotifyDosingHeadConnectedOnDosingModule: AutomatedDosingWorkflow is already disposed. Execution of method is discontinued.");
                        return;
                    }

                    // The head is chosen on the provider first, and its data is then requested for
                    // the same type and id. The result arrives asynchronously in
                    // HandleReadDosingHeadDataResult.
                    _dosingHeadDataProvider.ChooseDosingHead(dosingHeadType, dosingHeadId);
                    _dosingHeadDataProvider.ReadDosingHeadData(dosingHeadType, dosingHeadId, result => HandleReadDosingHeadDataResult(result, isHeadChosenAfterAttaching));

                    // nothing after this call, wait for _dosingHeadDataProvider.ReadDosingHeadData result handled in HandleReadDosingHeadDataResult
                }
            }, "AutomatedDosingWorkflow.NotifyDosingHeadConnectedOnDosingModule");
        }

        /// <summary>
        /// The first delegate handles a successful read and the second handles a read that did not
        /// complete. A failed read only logs a SpectraException and leaves the precondition state
        /// unchanged.
        /// </summary>
        private void HandleReadDosingHeadDataResult(AsyncResult readDosingHeadDataResult, bool isHeadReadAfterAttaching)
        {
            readDosingHeadDataResult.HandleWithNotCompleted(delegate
            {
                // The connected flag is published before validation, so listeners see
                // IsRequiredHeadTypeConnected become true before any new validation errors arrive.
                var newPreconditionState = _preconditionState.ChangeIsRequiredHeadTypeConnected(true);
                PreconditionState = newPreconditionState;

                // Head data is revalidated only while preparing or while the processor waits to
                // move to the next vial. During an active dosing step the stored validation errors
                // are left alone.
                if (_internalWorkflowState == InternalWorkflowState.Preparing ||
                    _sampleChangerSubstanceProcessor.SubstanceProcessorStatus.State == SubstanceProcessorState.WaitingForResumeBeforeMovingToNextVial)
                {
                    ValidateDosingHeadData();
                }

                // Copies the head's substance data into the current item only when the validation
                // just stored allows it.
                UpdateAutomatedDosingItemWithDataFromDosingHeadIfNeeded();

                // AttachDosingHead re-enters Preparing and so runs ValidateAllPreconditions.
                // During Processing it is unhandled and only logged.
                if (isHeadReadAfterAttaching)
                {
                    FireStateMachineTriggerAndUpdateState(Trigger.AttachDosingHead);
                }
            },
            delegate
            {
                try
                {
                    // RethrowException turns the stored failure into a thrown exception so that a
                    // SpectraException can be caught and logged. Any other exception type leaves
                    // this handler.
                    readDosingHeadDataResult.RethrowException();
                }
                catch (SpectraException)
                {
                    Logger.Warn("ReadDosingHeadData has failed.", readDosingHeadDataResult.Exception);
                }
            });
        }

        private void UpdateAutomatedDosingItemWithDataFromDosingHeadIfNeeded()
        {
            DosingHeadType? dosingHeadType = _dosingHeadDataProvider.DosingHeadType;
            DosingHeadSubstanceData dosingHeadSubstanceData = _dosingHeadDataProvider.CurrentSubstanceData;

            // All five conditions must hold. For example, a compatible and valid but corrupt head
            // leaves the current item untouched, and so does a head whose data has not been read
            // yet.
            bool shouldUseDosingHeadData = dosingHeadType != null && dosingHeadSubstanceData != null && PreconditionState.IsDataVersionCompatible && PreconditionState.IsDosingHeadDataValid && !PreconditionState.IsDosingHeadDataCorrupt;
            if (!shouldUseDosingHeadData)
            {
                return;
            }

            // The task copies the substance data into its current item;
            // OnAutomatedDosingTaskPropertyChanged repeats this whenever CurrentItem changes.
            _automatedDosingTask.UpdateCurrentItemFromDosingHead(dosingHeadSubstanceData);
        }

        /// <summary>
        /// Invalidates the dosing head identified by <paramref name="dosingHeadId"/> and updates the <see cref="PreconditionState"/>.
        /// </summary>
        /// <filterpriority>1</filterpriority>
        public void InvalidateChosenDosingHead(Guid dosingHeadId)
        {
            // Any parked head update is cleared immediately, before the queued task runs, so a
            // round that finishes in between does not re-read the invalidated head.
            _updatedDosingHeadType = null;
            _updatedDosingHeadId = Guid.Empty;

            BlUtilities.Task.QueueBusinessTask(() =>
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    if (_disposed)
                    {
                        Logger.Warn("NotifyDosingHeadDisconnectedFromDosingModule: AutomatedDosingWorkflow is already disposed. Execution of method is discontinued.");
                        return;
                    }

                    // The provider drops its chosen head first, and the required head is then
                    // reported as disconnected through PreconditionStateChanged.
                    _dosingHeadDataProvider.InvalidateChosenDosingHead();
                    var newPreconditionState = _preconditionState.ChangeIsRequiredHeadTypeConnected(false);
                    PreconditionState = newPreconditionState;
                }
            }, "AutomatedDosingWorkflow.NotifyDosingHeadDisconnectedFromDosingModule");
        }

        /// <summary>
        /// Handles dosing head data updated on Dosing Module.
        /// </summary>
        /// <param name="dosingHeadType">The dosing head type.</param>
        /// <param name="dosingHeadId">The dosing head identifier.</param>
        /// <filterpriority>1</filterpriority>
        public void HandleDosingHeadDataUpdatedOnDosingModule(DosingHeadType dosingHeadType, Guid dosingHeadId)
        {
            // While a round runs and the processor is not paused, only the latest update is kept,
            // replacing any earlier parked one. In Preparing or while paused, the head is re-read
            // at once.
            if (_internalWorkflowState == InternalWorkflowState.Processing && !IsSubstanceProcessorPaused())
            {
                //next job is already in progress, do not interrupt it in middle of execution but wait until job is finished                            
                _updatedDosingHeadType = dosingHeadType;
                // Read back and cleared by ReadUpdatedDosingHead() in OnProcessingFinished.
                _updatedDosingHeadId = dosingHeadId;

                return;
            }

            ReadUpdatedDosingHead(dosingHeadType, dosingHeadId);
        }

        private bool IsSubstanceProcessorPaused()
        {
            SubstanceProcessorState substanceProcessorState = _sampleChangerSubstanceProcessor.SubstanceProcessorStatus.State;
            // Both waiting states count as paused, including an internal adjustment run while
            // waiting. ExecutingInternalAdjustmentBeforeMovingToNextVial does not count as paused.
            bool isSubstanceProcessorPaused = substanceProcessorState == SubstanceProcessorState.WaitingForResumeBeforeMovingToNextVial
                || substanceProcessorState == SubstanceProcessorState.ExecutingInternalAdjustmentWhileWaitingToMoveToNextVial;

            return isSubstanceProcessorPaused;
        }

        /// <summary>
        /// Re-reads the head without choosing it again and passes false, so no AttachDosingHead
        /// trigger follows the read.
        /// </summary>
        private void ReadUpdatedDosingHead(DosingHeadType dosingHeadType, Guid dosingHeadId)
        {
            BlUtilities.Task.QueueBusinessTask(() =>
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    if (_disposed)
                    {
                        Logger.Warn("ReadUpdatedDosingHead: AutomatedDosingWorkflow is already disposed. Execution of method is discontinued.");
                        return;
                    }

                    _dosingHeadDataProvider.ReadDosingHeadData(dosingHeadType, dosingHeadId, result => HandleReadDosingHeadDataResult(result, false));
                }
            }, "AutomatedDosingWorkflow.ReadUpdatedDosingHead");
        }

        #endregion

        #region Sample Changer workflow state

        /// <summary>
        /// Occurs after the <see cref="WorkflowState"/> has changed.
        /// </summary>
        public event EventHandler<StateChangedEventArgs<SampleChangerWorkflowState<AutomatedDosingWorkflowState>>> WorkflowStateChanged;

        /// <summary>
        /// Gets or sets the workflow state of the sample changer.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Temporary, remove suppression once setter is used.")]
        public SampleChangerWorkflowState<AutomatedDosingWorkflowState> WorkflowState
        {
            get
            {
                return _automatedDosingWorkflowState;
            }
            // Logs the new state and raises WorkflowStateChanged on every assignment. Callers
            // build the new value from the current one with Change... calls, so parts they do not
            // change are kept.
            private set
            {
                var oldWorkflowState = new StateChangedEventArgs<SampleChangerWorkflowState<AutomatedDosingWorkflowState>>(_automatedDosingWorkflowState, value);
                _automatedDosingWorkflowState = value;

                Logger.InfoFormat("Automated dosing workflow state changed: {0}", _automatedDosingWorkflowState);

                WorkflowStateChanged.Raise(this, oldWorkflowState);
            }
        }

        /// <summary>
        /// Explicit interface implementation that exposes the same backing field as the typed
        /// WorkflowState property.
        /// </summary>
        SampleChangerWorkflowState ISampleChangerWorkflow.WorkflowState
        {
            get { return _automatedDosingWorkflowState; }
        }

        #endregion

        #region Control sample changer

        /// <summary>
        /// Occurs when the operation controller requests to cancel the processing.
        /// </summary>
        public event EventHandler<DataEventArgs<CancelProcessingRequestedAnswer>> CancelProcessingRequested;

        /// <summary>
        /// Cancels.
        /// </summary>
        /// <filterpriority>1</filterpriority>
        public void Cancel()
        {
            // Public cancel with no completion callback. Completion is then observable only
            // through the processor's status events.
            Cancel(null);
        }

        /// <summary>
        /// Runs on the business task queue. When not disposed, the cancel goes to the processor
        /// together with onCanceled, which the processor calls when it has stopped.
        /// </summary>
        private void Cancel(Action onCanceled)
        {
            BlUtilities.Task.QueueBusinessTask(() =>
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    if (!_disposed)
                    {
                        // Cancel the processing of the substance processor. This cancels only the processor task and does not immediately replace the CurrentJobId.
                        _sampleChangerSubstanceProcessor.Cancel(onCanceled);

                        // nothing after this, wait for stopped event
                        return;
                    }
                }

                // Reached only when disposed. The log and the callback run after ServiceLock has
                // been released, and the callback is still handed to InvokeIfNotNull so that a
                // waiting caller gets an answer.
                Logger.Warn("Cancel: AutomatedDosingWorkflow is already disposed. Execution of method is discontinued.");
                onCanceled.InvokeIfNotNull();
            }, "AutomatedDosingWorkflow.Cancel");
        }

        /// <summary>
        /// Pauses.
        /// </summary>
        /// <filterpriority>1</filterpriority>
        public void Pause()
        {
            // Only the processor is paused here. WorkflowState and ProcessState follow later, when
            // its status event reports Pausing or Paused.
            BlUtilities.Task.QueueBusinessTask(
            () =>
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    if (_disposed)
                    {
                        Logger.Warn("Pause: AutomatedDosingWorkflow is already disposed. Execution of method is discontinued.");
                        return;
                    }

                    // Suspend the processing of the substance processor. This causes the processor to continue only after Resume is called.
                    _sampleChangerSubstanceProcessor.Pause();
                }
            }, "AutomatedDosingWorkflow.Pause");
        }

        /// <summary>
        /// Resumes.
        /// </summary>
        /// <filterpriority>1</filterpriority>
        public void Resume(AsyncCallback<IEnumerable<DosingWorkflowValidationError>> onResumed)
        {
            // Always revalidates first and passes those errors to onResumed, whether or not
            // anything was resumed. In Processing it resumes the paused processor only if a head
            // is chosen and all preconditions hold. In Preparing it fires StartProcessing, whose
            // guard chooses between starting a new round and re-entering Preparing.
            BlUtilities.Task.QueueBusinessTask(() =>
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    if (_disposed)
                    {
                        Logger.Warn("Resume: AutomatedDosingWorkflow is already disposed. Execution of method is discontinued.");

                        // A disposed workflow reports a SpectraOperationRefusedException to the
                        // caller instead of completing.
                        AsyncResult<IEnumerable<DosingWorkflowValidationError>>.NotifyFaulted(onResumed,
                            new SpectraOperationRefusedException("Resume: AutomatedDosingWorkflow is already disposed"));
                        return;
                    }

                    IList<DosingWorkflowValidationError> validationErrors = ValidateAllPreconditions();
                    if (_internalWorkflowState == InternalWorkflowState.Processing)
                    {
                        DosingHeadType? dosingHeadType = _dosingHeadDataProvider.DosingHeadType;
                        if (dosingHeadType != null && PreconditionState.AreAllPreconditionsFulfilled)
                        {
                            // The processor resumes with the currently chosen head, which may
                            // differ from the one used at Start, and skips the jobs the job
                            // manager reports as excluded.
                            _sampleChangerSubstanceProcessor.Resume(dosingHeadType.Value, _dosingHeadDataProvider.DosingHeadId,
                                _dosingWorkflowJobManager.GetExcludedJobs());
                        }
                        // nothing after this, wait for paused event or executed event
                    }
                    else
                    {
                        FireStateMachineTriggerAndUpdateState(Trigger.StartProcessing);
                    }

                    // Completion is reported inside the lock even when nothing was resumed or
                    // started. Callers must inspect the error list to tell the cases apart.
                    AsyncResult<IEnumerable<DosingWorkflowValidationError>>.NotifyCompleted(onResumed, validationErrors);
                }
            }, "AutomatedDosingWorkflow.Resume");
        }

        /// <summary>
        /// Starts dosing sample changer to end position with the current <see cref="AutomatedDosingWorkflowState"/> of <see cref="WorkflowState"/>.
        /// </summary>
        /// <filterpriority>1</filterpriority>
        public void Start(AsyncCallback<WorkflowStartResult> onStarted)
        {
            // Clears the vial-detected position and wraps StartProcessing in a
            // SampleChangerProcessOperation for the operation controller. Processing begins only
            // when the controller calls the start handler. ProcessState becomes Running before the
            // controller decides, and is reset to NotAvailable if the request ends as
            // AbortedStartFailed.
            BlUtilities.Task.QueueBusinessTask(
            () =>
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    if (_disposed)
                    {
                        Logger.Warn("Start: AutomatedDosingWorkflow is already disposed. Execution of method is discontinued.");

                        AsyncResult<WorkflowStartResult>.NotifyFaulted(onStarted,
                            new SpectraOperationRefusedException("Start: AutomatedDosingWorkflow is already disposed"));
                        return;
                    }

                    _dosingLiftService.ClearVialDetectedPosition();

                    // Runs when the controller starts the operation, outside the queued task, so
                    // it takes ServiceLock again itself. Its return value tells the controller
                    // whether processing actually began.
                    StartOperationHandler startOperationHandler = () =>
                    {
                        using (new LockScope(ServiceLock.Instance))
                        {
                            if (_disposed)
                            {
                                Logger.Warn("SampleChangerProcessOperation startOperationHandler: AutomatedDosingWorkflow is already disposed. Execution of method is discontinued.");

                                // Reset before reporting the failure, so ProcessStateChanged fires
                                // ahead of the faulted callback.
                                ProcessState = TaskProcessState.NotAvailable;
                                AsyncResult<WorkflowStartResult>.NotifyFaulted(onStarted,
                                    new SpectraOperationFailedException(
                                        "SampleChangerProcessOperation startOperationHandler: AutomatedDosingWorkflow is already disposed"));

                                return false;
                            }

                            return StartProcessing(onStarted);
                        }
                    };

                    // CancelProcessing becomes the operation's cancel handler, so cancel requests
                    // from the controller go through CancelProcessingRequested unless they are
                    // forced.
                    _sampleChangerProcessOperation = new SampleChangerProcessOperation(startOperationHandler, CancelProcessing);
                    ProcessState = TaskProcessState.Running;

                    // The callback reports the fate of the start request. Only AbortedStartFailed
                    // changes state here; other results leave ProcessState as Running.
                    _operationController.Start(_sampleChangerProcessOperation, true, requestResult =>
                    {
                        using (new LockScope(ServiceLock.Instance))
                        {
                            if (_disposed)
                            {
                                Logger.Warn("Start: _operationController.Start callback: AutomatedDosingWorkflow is already disposed. Execution of method is discontinued.");
                                return;
                            }

                            if (requestResult == RequestState.AbortedStartFailed)
                            {
                                ProcessState = TaskProcessState.NotAvailable;
                            }
                        }
                    });
                    // nothing after this, wait for StartProcessing(onStarted) being called in the next task
                }
            }, "AutomatedDosingWorkflow.Start");
        }

        /// <summary>
        /// Start processing and returns a value indicating if the processing was started.
        /// </summary>
        private bool StartProcessing(AsyncCallback<WorkflowStartResult> onStarted)
        {
            // The validation result and the sample changer status are always reported through
            // onStarted. StartProcessing is fired only when every precondition holds.
            IList<DosingWorkflowValidationError> validationErrors = ValidateAllPreconditions();
            if (PreconditionState.AreAllPreconditionsFulfilled)
            {
                FireStateMachineTriggerAndUpdateState(Trigger.StartProcessing);
            }

            var startResult = new WorkflowStartResult(validationErrors, _sampleChangerService.GetStatus());
            AsyncResult<WorkflowStartResult>.NotifyCompleted(onStarted, startResult);

            // Read after the trigger has been fired, so the controller is told true only if the
            // machine is in Processing at this point.
            bool isProcessing = _internalWorkflowState == InternalWorkflowState.Processing;
            return isProcessing;
        }

        /// <summary>
        /// A forced cancel skips the question to listeners. Otherwise the CancelProcessingRequested
        /// handlers answer through the delegate carried in the event args, and that answer alone
        /// decides.
        /// </summary>
        private void CancelProcessing(CancelOperationCallback cancelOperationCallback, bool forceCancel)
        {
            if (forceCancel)
            {
                CancelWorkflowProcessingIfAllowedOrForced(true, cancelOperationCallback);
                return;
            }

            EventHandler<DataEventArgs<CancelProcessingRequestedAnswer>> cancelProcessingRequested = CancelProcessingRequested;
            cancelProcessingRequested.Raise(this, new DataEventArgs<CancelProcessingRequestedAnswer>(isCancelingAllowed =>
            {
                CancelWorkflowProcessingIfAllowedOrForced(isCancelingAllowed, cancelOperationCallback);
            }));
        }

        private void CancelWorkflowProcessingIfAllowedOrForced(bool isCancelingAllowedOrForced,
            CancelOperationCallback cancelOperationCallback)
        {
            // When allowed, the workflow is marked finished or interrupted before the processor is
            // cancelled. The operation learns true only after the processor reports that it has
            // cancelled.
            if (isCancelingAllowedOrForced)
            {
                DosingWorkflowPreconditionState dosingWorkflowPreconditionState = PreconditionState.ChangeHasWorkflowBeenFinishedOrInterrupted(true);
                PreconditionState = dosingWorkflowPreconditionState;
                Cancel(() =>
                {
                    cancelOperationCallback.Invoke(true);
                });
                // nothing after this call, wait for substance processor cancelation to finish
            }
            else
            {
                // A refused cancel is answered with false at once, and the workflow and processor
                // keep running.
                cancelOperationCallback.Invoke(false);
            }
        }

        #endregion

        #region Process sample changer

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Use case manager with a lot of dependencies.")]
        private void StartSubstanceProcessorRound()
        {
            // Without a chosen head no round is started, and ProcessingFinished sends the machine
            // straight back to Preparing, which revalidates.
            DosingHeadType? dosingHeadType = _dosingHeadDataProvider.DosingHeadType;
            if (dosingHeadType == null)
            {
                Logger.Warn("StartSubstanceProcessorRound: No dosing head attached (anymore?). Execution of method is discontinued.");

                FireStateMachineTriggerAndUpdateState(Trigger.ProcessingFinished);
                return;
            }

            // Either home (0) or the position of the last positioned item, as decided by
            // GetStartPosition.
            int startPosition = GetStartPosition();

            var method = (IAutomatedDosingMethod)_automatedDosingTask.Method;
            // The method's position configuration is overlaid with the task's measured vial-detect
            // offset and dosing position before it is passed to the processor.
            DosingPositionConfiguration dosingPositionConfiguration = method.DosingPositionConfiguration
                .ChangeVialDetectPositionOffset(_automatedDosingTask.VialDetectPositionOffset).ChangeDosingPosition(_automatedDosingTask.DosingPosition);

            var substanceProcessConfiguration = new SubstanceProcessConfiguration(startPosition, method.AntistaticConfiguration.IsIonizerEnabled,
                dosingPositionConfiguration);

            // Jobs are created for NumberOfSamples. The AreLoadedSamplesCompletelyProcessed flag
            // stored by the previous OnProcessingFinished is passed along.
            IList<SubstanceProcessorJob> jobs = _dosingWorkflowJobManager.CreateJobsForSingleComponent(method.NumberOfSamples, WorkflowState.AreLoadedSamplesCompletelyProcessed);
            if (!jobs.Any())
            {
                // check should never happen because the jobs are always defined. The state machine should have checked this before.
                throw new InvalidOperationException("No jobs to process.");
            }

            // A liquid head switches the task to the liquid tolerance profile for this round;
            // OnProcessingFinished switches back to the powder profile whatever the head type.
            if (_dosingHeadDataProvider.DosingHeadType.Value == DosingHeadType.Liquid)
            {
                _automatedDosingTask.ActivateLiquidToleranceProfile();
            }

            Logger.InfoFormat(CultureInfo.CurrentCulture, "Active tolerance profile: {0}", _automatedDosingTask.ActiveToleranceProfileName);

            // The processor calls back three ways: to persist each job result, to exclude a job,
            // and once when the round ends. Each callback takes ServiceLock and checks _disposed
            // before it touches the task.
            _sampleChangerSubstanceProcessor.Start(_dosingHeadDataProvider.DosingHeadType.Value, _dosingHeadDataProvider.DosingHeadId, substanceProcessConfiguration, jobs,
                (jobId, dosingProcessResult, samplePosition, onPersisted) =>
                {
                    using (new LockScope(ServiceLock.Instance))
                    {
                        if (_disposed)
                        {
                            Logger.Warn("_sampleChangerSubstanceProcessor.Start persistJobResult: AutomatedDosingWorkflow is already disposed. Execution of method is discontinued.");

                            AsyncResult.NotifyFaulted(onPersisted,
                                new SpectraOperationFailedException(
                                    "_sampleChangerSubstanceProcessor.Start persistJobResult: AutomatedDosingWorkflow is already disposed. Dosing result is not persisted."));
                            return;
                        }

                        // The job manager stores the result on the item and completes onPersisted.
                        _dosingWorkflowJobManager.PersistJobResultOfSingleComponent(jobId, dosingProcessResult, samplePosition, onPersisted);
                    }

                    // After the first job result, a later round starts from the last positioned
                    // item instead of from home.
                    _startOnSampleChangerHomePosition = false;
                }, (jobId, exclusionCommentResourceKey, samplePosition, onExcluded) => 
                {
                    using (new LockScope(ServiceLock.Instance))
                    {
                        if (_disposed)
                        {
                            Logger.Warn("_sampleChangerSubstanceProcessor.Start excludeJob: AutomatedDosingWorkflow is already disposed. Execution of method is discontinued.");

                            AsyncResult.NotifyFaulted(onExcluded,
                                new SpectraOperationFailedException(
                                    "_sampleChangerSubstanceProcessor.Start excludeJob: AutomatedDosingWorkflow is already disposed. Current item is not excluded."));
                            return;
                        }

                        // The item of the job is excluded with the given comment key, and
                        // onExcluded is completed by the job manager.
                        _dosingWorkflowJobManager.ExcludeJobOfSingleComponent(jobId, exclusionCommentResourceKey, samplePosition, onExcluded);
                    }

                    // An excluded job also moves later rounds away from the home start position.
                    _startOnSampleChangerHomePosition = false;
                },
                result => result.HandleWithNotCompleted(
                    completedResult =>
                    {
                        using (new LockScope(ServiceLock.Instance))
                        {
                            if (_disposed)
                            {
                                Logger.Warn("_sampleChangerSubstanceProcessor.Start onFinished: AutomatedDosingWorkflow is already disposed. Execution of method is discontinued.");
                                return;
                            }

                            // A completed round hands the processor's outcome to
                            // OnProcessingFinished, which decides the flags and fires
                            // ProcessingFinished.
                            OnProcessingFinished(completedResult.Result);
                        }
                    },
                    faultedResult =>
                    {
                        // A faulted round is logged. Unless the workflow is disposed, it is turned
                        // into a DosingAborted outcome after DosingProcessFailed is posted and
                        // IsDosingPossible is cleared, which keeps later starts blocked while that
                        // message exists.
                        using (new LockScope(ServiceLock.Instance))
                        {
                            // Disposal does not stop the logging below; the disposed check after
                            // the error log ends the handling.
                            if (_disposed)
                            {
                                Logger.Warn("_sampleChangerSubstanceProcessor.Start onFinished: AutomatedDosingWorkflow is already disposed. Execution of method is discontinued.");
                            }

                            try
                            {
                                faultedResult.RethrowException();
                            }
                            catch (SpectraException spectraException)
                            {
                                Logger.Error("Dosing failed with an unexpected error. Sample changer substance processor round execution failed.", spectraException);
                                if (_disposed)
                                {
                                    // Do not handle this result because the workflow is already disposed.
                                    return;
                                }
                                // This message is what IsDosingProcessFailedSystemMessageAvailable
                                // looks for during later validation.
                                var dosingProcessFailedSystemMessage = new InfoSystemMessage(InfoSystemMessageType.DosingProcessFailed);
                                _systemMessageService.Add(dosingProcessFailedSystemMessage);

                                DosingWorkflowPreconditionState dosingWorkflowPreconditionState = PreconditionState.ChangeIsDosingPossible(false);
                                PreconditionState = dosingWorkflowPreconditionState;

                                // No round failure is attached, so
                                // FireSubstanceProcessorRoundFailedIfNecessary raises nothing for
                                // this outcome.
                                var substanceProcessingOutcome = new SubstanceProcessingOutcome(SubstanceProcessorRoundOutcome.DosingAborted,
                                    SubstanceProcessorRoundFailure.None);
                                OnProcessingFinished(substanceProcessingOutcome);
                            }
                        }
                    }));
        }

        private int GetStartPosition()
        {
            // The home start applies to the first round and to rounds after all loaded samples
            // were processed.
            if (_startOnSampleChangerHomePosition)
            {
                return 0;
            }

            // The last item in task order that has a SamplePosition. For example, items at
            // positions 1, 2 and 3 followed by one without a position give 3; with no positioned
            // item the result stays 0.
            IAutomatedDosingItem lastCompletedItem = _automatedDosingTask.Items.Cast<IAutomatedDosingItem>().LastOrDefault(item => item.SamplePosition != null);

            int startPosition = 0;
            if (lastCompletedItem != null)
            {
                startPosition = (int)lastCompletedItem.SamplePosition;
            }

            return startPosition;
        }

        private void OnProcessingFinished(SubstanceProcessingOutcome substanceProcessingOutcome)
        {
            // Round failures are reported before any state is changed, so listeners see the
            // failure ahead of the state update.
            FireSubstanceProcessorRoundFailedIfNecessary(substanceProcessingOutcome.SubstanceProcessorRoundFailure);

            // Captured before the branches below; unless all samples are done, this same value is
            // assigned back later.
            DosingWorkflowPreconditionState dosingWorkflowPreconditionState = PreconditionState;

            _automatedDosingTask.ActivatePowderToleranceProfile();

            // A disconnecting or disconnected sample changer ends the round early:
            // IsSampleChangerReady becomes false, the operation is stopped and the machine returns
            // to Preparing, without updating the processed flags.
            if (_sampleChangerService.ConnectionState == UsbRpcPeripheralConnectionState.Disconnecting ||
                _sampleChangerService.ConnectionState == UsbRpcPeripheralConnectionState.Disconnected)
            {
                PreconditionState = PreconditionState.ChangeIsSampleChangerReady(false);

                StopSampleChangerProcessOperation();

                FireStateMachineTriggerAndUpdateState(Trigger.ProcessingFinished);
                return;
            }

            // Loaded samples count as done when the changer stands at its last position, or when
            // the round was not aborted and all samples are processed. For example, with N
            // positions, ending at position N sets it even though samples remain.
            var areLoadedSamplesCompletelyProcessed = _sampleChangerService.GetCurrentPosition().Position == _sampleChangerService.GetNumberOfSampleChangerPositions() ||
                                                      (substanceProcessingOutcome.SubstanceProcessorRoundOutcome != SubstanceProcessorRoundOutcome.DosingAborted && AreAllSamplesProcessed());

            var workflowState = WorkflowState.ChangeAreLoadedSamplesCompletelyProcessed(areLoadedSamplesCompletelyProcessed);

            bool areAllSamplesProcessed = AreAllSamplesProcessed();
            // When all samples are done, the workflow is marked finished and the operation is
            // stopped. When only the loaded samples are done, the next round starts from home.
            if (areAllSamplesProcessed)
            {
                workflowState = workflowState.ChangeAreAllSamplesCompletelyProcessed(true);

                dosingWorkflowPreconditionState = PreconditionState.ChangeHasWorkflowBeenFinishedOrInterrupted(true);

                StopSampleChangerProcessOperation();
            }
            else if (areLoadedSamplesCompletelyProcessed)
            {
                _startOnSampleChangerHomePosition = true;
            }

            // WorkflowState is published before PreconditionState, and both before the machine
            // leaves Processing.
            WorkflowState = workflowState;
            PreconditionState = dosingWorkflowPreconditionState;

            // Reads any head update that HandleDosingHeadDataUpdatedOnDosingModule parked while
            // the round was running.
            ReadUpdatedDosingHead();

            // Re-enters Preparing, which revalidates all preconditions, and republishes the
            // workflow state as Preparing.
            FireStateMachineTriggerAndUpdateState(Trigger.ProcessingFinished);
            // nothing after this call, wait for substance processor to become in completed state
        }

        /// <summary>
        /// Stops the operation if one exists. It is nulled before stopping, so status events raised
        /// meanwhile report NotAvailable through UpdateTaskProcessState.
        /// </summary>
        private void StopSampleChangerProcessOperation()
        {
            // Hold the reference not to abort the operation but to give the task manager the chance to remove the operation from the queue.
            SampleChangerProcessOperation sampleChangerProcessOperation = _sampleChangerProcessOperation;

            // Cleared before ProcessState is set, so any status event raised while the operation
            // stops reports NotAvailable.
            _sampleChangerProcessOperation = null;
            ProcessState = TaskProcessState.NotAvailable;

            // Stopping a null reference is skipped through WhenNotNull, so a second call does
            // nothing further.
            sampleChangerProcessOperation.WhenNotNull(operation => operation.Stop());
        }

        /// <summary>
        /// Counts items that hold a result or are excluded and compares the count with the expected
        /// number: the task's item count for predefined items, otherwise the method's
        /// NumberOfSamples. For example, 6 expected with 4 results and 2 excluded gives true, while
        /// 4 results and 1 excluded gives false. Equality is required, so a count above the
        /// expected number also gives false.
        /// </summary>
        private bool AreAllSamplesProcessed()
        {
            int numberOfSamples;
            if (_automatedDosingTask.Method.PredefinedItems)
            {
                numberOfSamples = _automatedDosingTask.Items.Count;
            }
            else
            {
                numberOfSamples = ((IAutomatedDosingMethod)_automatedDosingTask.Method).NumberOfSamples;
            }

            int numberOfItemsWithResult = _automatedDosingTask.Items.Count(item => ((IInternalWeighingResultItem)item).HasResult || item.Excluded);
            bool areAllSamplesProcessed = numberOfSamples == numberOfItemsWithResult;

            return areAllSamplesProcessed;
        }

        #endregion

        #region Failures

        /// <summary>
        /// Occurs after the dosing process failed with a <see cref="SubstanceProcessorRoundFailure"/>.
        /// </summary>
        public event EventHandler<DataEventArgs<SubstanceProcessorRoundFailure>> SubstanceProcessorRoundFailed;

        private void FireSubstanceProcessorRoundFailedIfNecessary(SubstanceProcessorRoundFailure substanceProcessorRoundFailure)
        {
            // None and a move failure caused by too strong resistance are not reported. Every
            // other failure raises SubstanceProcessorRoundFailed.
            if (substanceProcessorRoundFailure == SubstanceProcessorRoundFailure.None ||
                substanceProcessorRoundFailure == SubstanceProcessorRoundFailure.SampleChangerMoveFailedWithTooStrongResistance)
            {
                // substance processor round did not fail or substance processor round just could not complete because sample changer could not move to the vial position anymore
                // in the last case, the sample changer is turned off at the moment
                return;
            }

            // The failure value is passed unchanged to listeners.
            var failuresEventArgs = new DataEventArgs<SubstanceProcessorRoundFailure>(substanceProcessorRoundFailure);
            SubstanceProcessorRoundFailed.Raise(this, failuresEventArgs);
        }
        #endregion

        #region Task control

        /// <summary>
        /// Gets a value indicating whether the workflow can immediately suspend it execution,
        /// i.e. it is in the right state; and if it yields true, the task will not suspend it before the execution has been completed.
        /// </summary>
        /// <remarks>
        /// Do not depend on a positive result of this method if the workflow state changes in between.
        /// </remarks>
        public bool CanSuspendExecution
        {
            get
            {
                // True in Preparing, when ProcessState is Paused, or while the processor runs
                // either internal adjustment. For example, a Processing workflow whose processor
                // is Dosing gives false.
                bool canSuspendExecution = _internalWorkflowState != InternalWorkflowState.Processing || ProcessState == TaskProcessState.Paused ||
                       _sampleChangerSubstanceProcessor.SubstanceProcessorStatus.State == SubstanceProcessorState.ExecutingInternalAdjustmentBeforeMovingToNextVial ||
                       _sampleChangerSubstanceProcessor.SubstanceProcessorStatus.State ==
                       SubstanceProcessorState.ExecutingInternalAdjustmentWhileWaitingToMoveToNextVial;

                return canSuspendExecution;
            }
        }

        /// <summary>
        /// Gets the state of the task process.
        /// </summary>
        /// <filterpriority>2</filterpriority>
        public TaskProcessState ProcessState
        {
            get
            {
                return _taskProcessState;
            }
            private set
            {
                // Equal values are ignored, so ProcessStateChanged fires only on real changes and
                // the debug log is not repeated.
                if (_taskProcessState == value)
                {
                    return;
                }

                Logger.DebugFormat("ProcessState changed: {0}", value);

                TaskProcessState oldState = _taskProcessState;
                _taskProcessState = value;

                FireProcessStateChanged(oldState, value);
            }
        }

        /// <summary>
        /// Occurs after <see cref="ProcessState"/> property value has changed.
        /// </summary>
        /// <filterpriority>2</filterpriority>
        public event EventHandler<StateChangedEventArgs<TaskProcessState>> ProcessStateChanged;

        private void UpdateTaskProcessState(SubstanceProcessorState substanceProcessorState)
        {
            // Without an operation, the process is NotAvailable whatever the processor reports,
            // for example after the operation was stopped at the end of all samples.
            if (_sampleChangerProcessOperation == null)
            {
                ProcessState = TaskProcessState.NotAvailable;
                return;
            }

            // Initial and WaitingForResumeBeforeMovingToNextVial map to Paused, and every other
            // processor state maps to Running.
            switch (substanceProcessorState)
            {
                // Paused state occurs when the process is handled by the Sample Changer Operation, until substance processor state is 
                // WaitingForResumeBeforeMovingToNextVial - paused just before Moving sample changer
                case SubstanceProcessorState.Initial:
                case SubstanceProcessorState.WaitingForResumeBeforeMovingToNextVial:
                    ProcessState = TaskProcessState.Paused;
                    break;

                default:
                    ProcessState = TaskProcessState.Running;
                    break;
            }
        }

        private void FireProcessStateChanged(TaskProcessState oldState, TaskProcessState newState)
        {
            // The event args carry both the old and the new value, captured before the field was
            // replaced.
            var stateChangedEventArgs = new StateChangedEventArgs<TaskProcessState>(oldState, newState);
            ProcessStateChanged.Raise(this, stateChangedEventArgs);
        }

        #endregion

        #region Precondition validation

        private IEnumerable<DosingWorkflowValidationError> ValidateDosingHeadData()
        {
            // Without substance data on the head, the error list stays empty. In both cases it
            // replaces the stored validation errors and is returned.
            DosingHeadSubstanceData dosingHeadSubstanceData = _dosingHeadDataProvider.CurrentSubstanceData;

            var validationErrors = new List<DosingWorkflowValidationError>();

            if (dosingHeadSubstanceData != null)
            {
                // The target comes from ValidationTarget, so the check against the remaining mass
                // and dosage count happens only in Preparing.
                var validationResult =
                    DosingDataValidator.ValidateDosingHeadData(ValidationTarget, dosingHeadSubstanceData, _dosingHeadDataProvider.LiquidAlgorithmParameterData, _dosingHeadDataProvider.DosingHeadProductionData,
                    _dosingHeadDataProvider.ServiceGeneralVersion, new DosingHeadDataValidator());
            validationErrors.AddRange(validationResult);
            }
            // This assignment raises PreconditionStateChanged on its own, even when
            // ValidateDosingHeadData is called as one step of ValidateAllPreconditions.
            DosingWorkflowPreconditionState dosingWorkflowPreconditionState = PreconditionState.ChangeValidationErrors(validationErrors);
            PreconditionState = dosingWorkflowPreconditionState;
            return validationErrors;
        }

        private IList<DosingWorkflowValidationError> ValidateAllPreconditions()
        {
            // Reads the system messages afresh on every validation, so removing the failure
            // message is enough to make dosing possible again at the next validation.
            bool isDosingPossible = !IsDosingProcessFailedSystemMessageAvailable();
            bool isSampleChangerReady;
            try
            {
                // The sample changer is ready only when it is available and its status is Ok. A
                // SpectraException while asking counts as not ready instead of failing the
                // validation.
                isSampleChangerReady = _sampleChangerService.IsSampleChangerAvailable && _sampleChangerService.GetStatus() == SampleChangerStatus.Ok;
            }
            catch (SpectraException)
            {
                isSampleChangerReady = false;
            }

            // Errors are collected in a fixed order: target weights first, then head data, then
            // additional preconditions. The combined list is stored and returned.
            var validationErrors = ValidateAutomatedDosingItemsTargetData();
            IEnumerable<DosingWorkflowValidationError> dosingHeadErrors = ValidateDosingHeadData();
            validationErrors.AddRange(dosingHeadErrors);
            IEnumerable<DosingWorkflowValidationError> additionalPreconditionErrors = ValidateAdditionalPreconditions();
            validationErrors.AddRange(additionalPreconditionErrors);

            // The flags and the combined list are applied to the state last stored, which already
            // holds the head-data-only errors from the step above, and are published in one
            // assignment.
            DosingWorkflowPreconditionState dosingWorkflowPreconditionState =
                PreconditionState
                    .ChangeIsDosingPossible(isDosingPossible)
                    .ChangeIsSampleChangerReady(isSampleChangerReady)
                    .ChangeValidationErrors(validationErrors);
            PreconditionState = dosingWorkflowPreconditionState;

            return validationErrors;
        }

        private List<DosingWorkflowValidationError> ValidateAutomatedDosingItemsTargetData()
        {
            var validationErrors = new List<DosingWorkflowValidationError>();

            // Each item is checked independently, so the list has one entry per item.
            foreach (IWeighingItem weighingItem in _automatedDosingTask.Items)
            {
                var item = (IAutomatedDosingItem)weighingItem;
                // One TargetWeightUndefined entry is added per item without a target weight, so
                // three such items give three identical errors.
                if (item.TargetWeight == null)
                {
                    validationErrors.Add(DosingWorkflowValidationError.TargetWeightUndefined);
                }
            }

            return validationErrors;
        }

        private IEnumerable<DosingWorkflowValidationError> ValidateAdditionalPreconditions()
        {
            var validationErrors = new List<DosingWorkflowValidationError>();

            // The method's vial-detect switches decide which of the dosing-position and
            // fine-adjustment checks apply; DosingDataValidator returns the errors.
            var method = (IAutomatedDosingMethod)_automatedDosingTask.Method;

            bool hasDosingPosition = _automatedDosingTask.DosingPosition != null;
            bool isDosingPositionConfigurationEnabled = method.DosingPositionConfiguration.IsVialDetectEnabled;
            validationErrors.AddRange(DosingDataValidator.ValidateDosingPosition(hasDosingPosition, isDosingPositionConfigurationEnabled));

            bool hasFineAdjustment = _automatedDosingTask.VialDetectPositionOffset != null;
            bool isFineAdjustmentConfigurationEnabled = method.DosingPositionConfiguration.IsVialDetectFineAdjustmentEnabled;
            validationErrors.AddRange(DosingDataValidator.ValidateFineAdjustment(hasFineAdjustment, isFineAdjustmentConfigurationEnabled, isDosingPositionConfigurationEnabled));

            // A missing liquid tolerance profile is an error only while a liquid head is chosen;
            // with a powder head or no head it is ignored.
            bool isToleranceProfileMissing = method.LiquidDosingToleranceProfileConfiguration.ToleranceProfile == null;
            if (isToleranceProfileMissing)
            {
                bool isLiquidHeadChosen = _dosingHeadDataProvider.DosingHeadType == DosingHeadType.Liquid;
                if (isLiquidHeadChosen)
                {
                    validationErrors.Add(DosingWorkflowValidationError.LiquidToleranceProfileMissing);
                }
            }

            // A missing pump is likewise an error only for a liquid head.
            if (!_pumpService.IsPumpAvailable)
            {
                bool isLiquidHeadChosen = _dosingHeadDataProvider.DosingHeadType == DosingHeadType.Liquid;
                if (isLiquidHeadChosen)
                {
                    validationErrors.Add(DosingWorkflowValidationError.PumpNotFound);
                }
            }

            return validationErrors;
        }
        #endregion

        #region Private helpers
        private bool IsDosingProcessFailedSystemMessageAvailable()
        {
            // True as soon as any system message is a DosingProcessFailed info message.
            bool isDosingProcessFailedSystemMessageAvailable = _systemMessageService.SystemMessages.Any(IsDosingProcessFailedMessage);

            return isDosingProcessFailedSystemMessageAvailable;
        }

        private static bool IsDosingProcessFailedMessage(SystemMessage.SystemMessage systemMessage)
        {
            // Messages of other types, and info messages of other kinds, are not counted.
            var infoSystemMessage = systemMessage as InfoSystemMessage;
            if (infoSystemMessage != null && infoSystemMessage.InfoSystemMessageType == InfoSystemMessageType.DosingProcessFailed)
            {
                return true;
            }
            return false;
        }

        private void FireStateMachineTriggerAndUpdateState(Trigger trigger)
        {
            // The trigger is fired first, so the entry actions of the new state have run before
            // the public state is derived.
            _stateMachine.Fire(trigger);

            // The public state is recomputed from the new internal state and the processor's
            // current status, so a trigger that only re-enters Preparing still republishes
            // WorkflowState.
            AutomatedDosingWorkflowState automatedDosingWorkflow = DetermineAutomatedDosingWorkflowState();
            bool isProcessing = DetermineIsProcessing(automatedDosingWorkflow);

            SampleChangerWorkflowState<AutomatedDosingWorkflowState> sampleChangerWorkflowState = WorkflowState.ChangeWorkflowState(automatedDosingWorkflow).ChangeIsProcessing(isProcessing);
            WorkflowState = sampleChangerWorkflowState;
        }

        private void OnSubstanceProcessorStatusChanged(object sender, DataEventArgs<SampleChangerSubstanceProcessorStatus> eventArgs)
        {
            // Status events are handled under ServiceLock, the same lock the queued commands and
            // callbacks use.
            using (new LockScope(ServiceLock.Instance))
            {
                if (_disposed)
                {
                    Logger.Warn("OnSubstanceProcessorStatusChanged: AutomatedDosingWorkflow is already disposed. Event is not handled");
                    return;
                }

                // Makes the job's item current when dosing starts and returns the one-based number
                // of the current sample.
                int currentSample = UpdateCurrentItemAndDetermineCurrentSample(eventArgs.Data.CurrentJobId, eventArgs.Data.State);

                AutomatedDosingWorkflowState automatedDosingWorkflow = DetermineAutomatedDosingWorkflowState(eventArgs.Data.State);
                bool isProcessing = DetermineIsProcessing(automatedDosingWorkflow);

                // The event's state, position, current sample and paused reason are copied into
                // the public state in one assignment, so listeners receive a single
                // WorkflowStateChanged.
                SampleChangerWorkflowState<AutomatedDosingWorkflowState> sampleChangerWorkflowState = WorkflowState
                    .ChangeWorkflowState(automatedDosingWorkflow).ChangeIsProcessing(isProcessing)
                    .ChangeSampleChangerPosition(eventArgs.Data.SampleChangerPosition).ChangeCurrentSample(currentSample)
                    .ChangePausedReason(eventArgs.Data.PausedReason);
                WorkflowState = sampleChangerWorkflowState;

                // ProcessState follows the processor only while an operation exists.
                UpdateTaskProcessState(eventArgs.Data.State);

                // The item-change handler is called for every status event whose derived state is
                // Preparing or Paused.
                if (!isProcessing)
                {
                    _itemChangeFinishedHandler.HandleItemChangeFinished();
                }
            }
        }

        private int UpdateCurrentItemAndDetermineCurrentSample(Guid currentJobId, SubstanceProcessorState substanceProcessorState)
        {
            // The current item is switched only for a non-empty job id in the Dosing state; other
            // states only read the current item.
            bool isItemOfJobCurrent = currentJobId != Guid.Empty;
            bool updateCurrentItem = substanceProcessorState == SubstanceProcessorState.Dosing;
            if (isItemOfJobCurrent)
            {
                if (updateCurrentItem)
                {
                    _dosingWorkflowJobManager.EnsureItemOfJobIsCurrent(currentJobId, WorkflowState.Component);
                }
            }

            var currentItem = (IAutomatedDosingItem)_automatedDosingTask.CurrentItem;
            int currentIndex = _automatedDosingTask.Items.IndexOf(currentItem);
            // One-based sample number, for example index 2 gives sample 3. Checked arithmetic
            // throws OverflowException instead of wrapping.
            int currentSample = checked(currentIndex + 1);

            return currentSample;
        }

        private static bool DetermineIsProcessing(AutomatedDosingWorkflowState automatedDosingWorkflow)
        {
            // Preparing and Paused are idle. Moving, dosing and pausing count as processing. Any
            // other value throws NotSupportedException.
            switch (automatedDosingWorkflow)
            {
                case AutomatedDosingWorkflowState.Preparing:
                case AutomatedDosingWorkflowState.Paused:
                    return false;
                case AutomatedDosingWorkflowState.MovingSampleChanger:
                case AutomatedDosingWorkflowState.DosingSubstance:
                case AutomatedDosingWorkflowState.Pausing:
                    return true;
                default:
                    throw new NotSupportedException("Value {0} of {1} is not yet supported.".Format(automatedDosingWorkflow,
                        typeof(AutomatedDosingWorkflowState)));
            }
        }

        private AutomatedDosingWorkflowState DetermineAutomatedDosingWorkflowState()
        {
            // Passes no processor state, so in Processing the state is read from the processor
            // itself.
            AutomatedDosingWorkflowState automatedDosingWorkflowState = DetermineAutomatedDosingWorkflowState(null);
            return automatedDosingWorkflowState;
        }

        private AutomatedDosingWorkflowState DetermineAutomatedDosingWorkflowState(SubstanceProcessorState? substanceProcessorState)
        {
            AutomatedDosingWorkflowState automatedDosingWorkflow;
            // Preparing ignores the processor state entirely. Processing maps the given processor
            // state, or the processor's current one when none is given.
            switch (_internalWorkflowState)
            {
                case InternalWorkflowState.Preparing:
                    automatedDosingWorkflow = AutomatedDosingWorkflowState.Preparing;
                    break;
                case InternalWorkflowState.Processing:
                    substanceProcessorState = substanceProcessorState ?? _sampleChangerSubstanceProcessor.SubstanceProcessorStatus.State;

                    // The current public state is passed in for the Initial case, which keeps it
                    // unchanged.
                    automatedDosingWorkflow = GetWorkflowStateFromSubstanceProcessorState(substanceProcessorState.Value, WorkflowState.WorkflowState);
                    break;
                default:
                    throw new NotSupportedException("Value {0} of {1} is not yet supported.".Format(_internalWorkflowState, typeof(InternalWorkflowState)));
            }

            return automatedDosingWorkflow;
        }

        private static AutomatedDosingWorkflowState GetWorkflowStateFromSubstanceProcessorState(SubstanceProcessorState substanceProcessorState, AutomatedDosingWorkflowState currentAutomatedDosingWorkflowState)
        {
            AutomatedDosingWorkflowState automatedDosingWorkflowState;
            // Initial keeps the current public state; for example, a workflow showing Preparing
            // stays Preparing until the processor reports a real step. Unknown processor states
            // throw NotSupportedException.
            switch (substanceProcessorState)
            {
                case SubstanceProcessorState.Initial:
                    automatedDosingWorkflowState = currentAutomatedDosingWorkflowState;
                    break;
                case SubstanceProcessorState.WaitingForResumeBeforeMovingToNextVial:
                case SubstanceProcessorState.ExecutingInternalAdjustmentWhileWaitingToMoveToNextVial:
                    automatedDosingWorkflowState = AutomatedDosingWorkflowState.Paused;
                    break;
                case SubstanceProcessorState.PausePendingAfterMove:
                case SubstanceProcessorState.PausePendingAfterDosing:
                    automatedDosingWorkflowState = AutomatedDosingWorkflowState.Pausing;
                    break;
                case SubstanceProcessorState.MovingToVial:
                case SubstanceProcessorState.ExecutingInternalAdjustmentBeforeMovingToNextVial:
                    automatedDosingWorkflowState = AutomatedDosingWorkflowState.MovingSampleChanger;
                    break;
                case SubstanceProcessorState.Dosing:
                    automatedDosingWorkflowState = AutomatedDosingWorkflowState.DosingSubstance;
                    break;
                default:
                    throw new NotSupportedException("Value {0} of {1} is not yet supported.".Format(substanceProcessorState,
                        typeof(SubstanceProcessorState)));
            }

            return automatedDosingWorkflowState;
        }

        private void ReadUpdatedDosingHead()
        {
            // The parked update is taken and cleared before reading, so each update is read at
            // most once.
            DosingHeadType? updatedDosingHeadType = _updatedDosingHeadType;
            Guid updatedDosingHeadId = _updatedDosingHeadId;

            _updatedDosingHeadType = null;
            _updatedDosingHeadId = Guid.Empty;

            // A read is issued only when both the type and a non-empty id are present.
            if (updatedDosingHeadType != null && updatedDosingHeadId != Guid.Empty)
            {
                ReadUpdatedDosingHead(updatedDosingHeadType.Value, updatedDosingHeadId);
            }
        }

        private void OnAutomatedDosingTaskPropertyChanged(object sender, PropertyChangedEventArgs eventArgs)
        {
            // Notifications from a disposed task are ignored.
            if (_automatedDosingTask.IsDisposed)
            {
                return;
            }

            // A new current item receives the head's substance data when the last validation
            // allowed it.
            if (eventArgs.IsPropertyNotified("CurrentItem"))
            {
                UpdateAutomatedDosingItemWithDataFromDosingHeadIfNeeded();
            }

            DosingWorkflowPreconditionState dosingWorkflowPreconditionState = PreconditionState;

            // The measuring allowance is re-read from the task rather than taken from the event.
            if (eventArgs.IsPropertyNotified("IsMeasuringAllowed"))
            {
                dosingWorkflowPreconditionState = PreconditionState.ChangeIsMeasuringAllowed(_automatedDosingTask.IsMeasuringAllowed);
            }

            // When Method changes, head data is revalidated, and the state is then taken again
            // from the stored PreconditionState, which that validation has just replaced.
            if (eventArgs.IsPropertyNotified("Method"))
            {
                IEnumerable<DosingWorkflowValidationError> validationErrors = ValidateDosingHeadData();
                dosingWorkflowPreconditionState = PreconditionState.ChangeValidationErrors(validationErrors);
            }

            // The finished flag is only ever set to true here, never cleared.
            bool areAllSamplesProcessed = AreAllSamplesProcessed();
            if (areAllSamplesProcessed)
            {
                dosingWorkflowPreconditionState = dosingWorkflowPreconditionState.ChangeHasWorkflowBeenFinishedOrInterrupted(true);
            }

            // On every notification the sample count and the quick-state map are refreshed,
            // whatever property changed.
            int numberOfSamples = GetNumberOfSamples();
            IDictionary<int, ItemOnSampleChangerQuickState> itemOnSampleChangerQuickStates = GetItemOnSampleChangerQuickStates();
            SampleChangerWorkflowState<AutomatedDosingWorkflowState> sampleChangerWorkflowState = WorkflowState.ChangeNumberOfSamples(numberOfSamples)
                .ChangeItemOnSampleChangerQuickStates(itemOnSampleChangerQuickStates);
            // WorkflowState is published before PreconditionState.
            WorkflowState = sampleChangerWorkflowState;
            PreconditionState = dosingWorkflowPreconditionState;
        }

        private void OnAutomatedDosingTaskPropertyOfItemChanged(object sender, PropertyChangedEventArgs eventArgs)
        {
            if (_automatedDosingTask.IsDisposed)
            {
                return;
            }

            // Only QuickState changes of items matter. The whole quick-state map is rebuilt from
            // all items rather than patched.
            if (eventArgs.IsPropertyNotified("QuickState"))
            {
                IDictionary<int, ItemOnSampleChangerQuickState> itemOnSampleChangerQuickStates = GetItemOnSampleChangerQuickStates();
                SampleChangerWorkflowState<AutomatedDosingWorkflowState> sampleChangerWorkflowState = WorkflowState
                    .ChangeItemOnSampleChangerQuickStates(itemOnSampleChangerQuickStates);
                WorkflowState = sampleChangerWorkflowState;
            }
        }

        private void OnDateTimeServiceTimeChanged(object sender, EventArgs e)
        {
            // A system time change triggers a full revalidation. PreconditionState is assigned
            // inside ValidateAllPreconditions and once more here with the same errors, so
            // listeners see more than one change event.
            IList<DosingWorkflowValidationError> validationErrors = ValidateAllPreconditions();
            PreconditionState = PreconditionState.ChangeValidationErrors(validationErrors);
        }

        private int GetNumberOfSamples()
        {
            int numberOfSamples;
            var method = (IAutomatedDosingMethod)_automatedDosingTask.Method;
            // With predefined items the count is the number of item templates; otherwise it is the
            // method's NumberOfSamples.
            if (method.PredefinedItems)
            {
                numberOfSamples = method.ItemTemplates.Count;
            }
            else
            {
                numberOfSamples = method.NumberOfSamples;
            }

            return numberOfSamples;
        }

        private IDictionary<int, ItemOnSampleChangerQuickState> GetItemOnSampleChangerQuickStates()
        {
            // Keys are the sample positions of the items the job manager reports as on the sample
            // changer. ToDictionary throws ArgumentException when two such items share a position,
            // and SamplePosition.Value throws when one of them has no position.
            var itemOnSampleChangerQuickStates =
                _automatedDosingTask.Items.Cast<IInternalDosingItem>().Where(item => _dosingWorkflowJobManager.IsItemOnSampleChanger(item)).ToDictionary(
                    item => item.SamplePosition.Value, item => GetItemOnSampleChangerQuickState(item.QuickState));

            return itemOnSampleChangerQuickStates;
        }

        private static ItemOnSampleChangerQuickState GetItemOnSampleChangerQuickState(QuickState quickState)
        {
            // A one-to-one mapping of the four quick states. Any other value throws
            // InvalidOperationException.
            switch (quickState)
            {
                case QuickState.Undefined:
                    return ItemOnSampleChangerQuickState.Undefined;
                case QuickState.Ok:
                    return ItemOnSampleChangerQuickState.Ok;
                case QuickState.Excluded:
                    return ItemOnSampleChangerQuickState.Excluded;
                case QuickState.NotOk:
                    return ItemOnSampleChangerQuickState.NotOk;
                default:
                    throw new InvalidOperationException("Unexpected quick state " + quickState);
            }
        }

        #endregion

        #region Dosing Process
        /// <summary>
        /// Occurs after <see cref="DosingProcessState"/> property value has changed.
        /// </summary>
        /// <exception cref="ArgumentNullException">
        /// <para>
        /// The <paramref name="value"/> is <see langword="null" />.
        /// </para>
        /// </exception>
        /// <filterpriority>2</filterpriority>
        public event EventHandler<StateChangedEventArgs<DosingProcessState>> DosingProcessStateChanged
        {
            // Subscriptions are forwarded to the processor, so handlers are attached to its event
            // rather than stored here.
            add
            {
                ParameterHelper.ThrowIfNull(value, "value");
                // Handlers added here are not removed in Dispose(bool); they stay on the processor
                // until removed through the remove accessor.
                _sampleChangerSubstanceProcessor.DosingProcessStateChanged += value;
            }
            remove
            {
                ParameterHelper.ThrowIfNull(value, "value");
                _sampleChangerSubstanceProcessor.DosingProcessStateChanged -= value;
            }
        }

        /// <summary>
        /// Gets the state of the dosing process.
        /// </summary>
        /// <filterpriority>2</filterpriority>
        public DosingProcessState DosingProcessState
        {
            get
            {
                // Read through to the processor on every access, so it always reflects the
                // processor's current value.
                return _sampleChangerSubstanceProcessor.DosingProcessState;
            }
        }

        /// <summary>
        /// Gets the connection status of the required dosing head required for the dosing process.
        /// </summary>
        /// <filterpriority>2</filterpriority>
        public DosingHeadConnectionStatus ConnectionStatus
        {
            get
            {
                // Read through to the dosing head data provider on every access.
                return _dosingHeadDataProvider.ConnectionStatus;
            }
        }

        /// <summary>
        /// Occurs after the <see cref="ConnectionStatus"/> property of the required dosing head required for the dosing process has changed.
        /// </summary>
        /// <exception cref="ArgumentNullException">
        /// <para>
        /// The <paramref name="value"/> is <see langword="null" />.
        /// </para>
        /// </exception>
        public event EventHandler<DataEventArgs<DosingHeadConnectionStatus>> ConnectionStatusChanged
        {
            add
            {
                ParameterHelper.ThrowIfNull(value, "value");
                // Handlers are attached directly to the provider's event.
                _dosingHeadDataProvider.ConnectionStatusChanged += value;
            }
            remove
            {
                ParameterHelper.ThrowIfNull(value, "value");
                _dosingHeadDataProvider.ConnectionStatusChanged -= value;
            }
        }

        /// <summary>
        /// Gets the current substance data on the dosing head
        /// </summary>
        public DosingHeadSubstanceData CurrentSubstanceData
        {
            get
            {
                // Same data that UpdateAutomatedDosingItemWithDataFromDosingHeadIfNeeded copies
                // into the current item.
                return _dosingHeadDataProvider.CurrentSubstanceData;
            }
        }

        /// <summary>
        /// Occurs after the <see cref="CurrentSubstanceData" /> property of the required dosing head required for the dosing process has changed.
        /// </summary>
        /// <exception cref="ArgumentNullException">
        /// <para>
        /// The <paramref name="value"/> is <see langword="null" />.
        /// </para>
        /// </exception>
        public event EventHandler<DataEventArgs<DosingHeadSubstanceData>> CurrentSubstanceDataChanged
        {
            add
            {
                ParameterHelper.ThrowIfNull(value, "value");
                // Handlers are attached directly to the provider's event.
                _dosingHeadDataProvider.CurrentSubstanceDataChanged += value;
            }
            remove
            {
                ParameterHelper.ThrowIfNull(value, "value");
                _dosingHeadDataProvider.CurrentSubstanceDataChanged -= value;
            }
        }
        #endregion

        #region IDisposable implementation
        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        /// <filterpriority>2</filterpriority>
        public void Dispose()
        {
            // Runs the managed cleanup once and suppresses finalization of this instance.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // Runs once. The flag is set first, so queued tasks and callbacks that run afterwards
            // see it and stop.
            if (disposing && !_disposed)
            {
                _disposed = true;
                // Detached first so that no revalidation is started by a time change during
                // teardown.
                _dateTimeService.TimeChanged -= OnDateTimeServiceTimeChanged;

                // A running operation is stopped and dropped, so the controller no longer refers
                // to this workflow's start and cancel handlers through it.
                _sampleChangerProcessOperation.WhenNotNull(operation => operation.Stop());
                _sampleChangerProcessOperation = null;
                // The remaining handlers attached in the constructor are detached before the head
                // data provider is disposed.
                _sampleChangerSubstanceProcessor.SubstanceProcessorStatusChanged -= OnSubstanceProcessorStatusChanged;
                _automatedDosingTask.PropertyChanged -= OnAutomatedDosingTaskPropertyChanged;
                ((IInternalWeighingTask)_automatedDosingTask).PropertyOfItemChanged -= OnAutomatedDosingTaskPropertyOfItemChanged;

                ((IDisposable)_dosingHeadDataProvider).Dispose();
            }
        }

        #endregion

        #region Nested types

        /// <summary>
        /// The machine's two internal states. The public AutomatedDosingWorkflowState is derived
        /// from these together with the processor state.
        /// </summary>
        private enum InternalWorkflowState
        {
            Preparing,
            Processing
        }

        /// <summary>
        /// Triggers of the machine. StartProcessing and AttachDosingHead are handled only in
        /// Preparing, and ProcessingFinished only in Processing.
        /// </summary>
        private enum Trigger
        {
            StartProcessing,
            ProcessingFinished,
            AttachDosingHead
        }
        #endregion
    }
}
