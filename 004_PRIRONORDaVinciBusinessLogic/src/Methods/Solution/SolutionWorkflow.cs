/*
 * Runs a two-component solution preparation on a sample changer: the first component is dosed as
 * solute and the second as solvent, which needs a liquid dosing head. A Stateless state machine
 * with the internal states EnteringTargetData, Preparing and Processing decides when dosing may
 * start. Public calls, dosing head reads and finished processor rounds feed it triggers. Public
 * operations are queued as business tasks that take ServiceLock and give up once the object is
 * disposed. Validation results are gathered into a precondition state. A public workflow state is
 * rebuilt from the internal state, the substance processor status and the task items, and each
 * change of either raises an event. DosingWorkflowJobManager creates the jobs for each component,
 * and the substance processor calls back into this class to persist or exclude job results and to
 * report the end of a round.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Solution
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Xml.Serialization;
    using BusinessLogic.Dosing.DosingHead;
    using PRIRONOR.DaVinci.Base.Events;
    using PRIRONOR.DaVinci.Base.Exceptions;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.BusinessLogic.Dosing.Configuration;
    using PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger;
    using PRIRONOR.DaVinci.BusinessLogic.DosingWorkflow;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation;
    using PRIRONOR.DaVinci.BusinessLogic.OperationController;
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
    using Stateless;
    using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;
    using Component = PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger.Component;

    [SuppressMessage(
        "Microsoft.Maintainability",
        "CA1506:AvoidExcessiveClassCoupling",
        Justification = "Use case manager.")]
    public class SolutionWorkflow : ISolutionWorkflow, IDisposable
    {
        /// <summary>
        /// The task whose method, items and current item drive the workflow. Its PropertyChanged
        /// and PropertyOfItemChanged events are subscribed in the constructor and unsubscribed in
        /// Dispose.
        /// </summary>
        private readonly ISolutionTask _solutionTask;
        /// <summary>
        /// Notified from OnSubstanceProcessorStatusChanged whenever a status change leaves the
        /// public workflow state in a non-processing state.
        /// </summary>
        private readonly IItemChangeFinishedHandler _itemChangeFinishedHandler;

        private readonly ISampleChangerSubstanceProcessor _sampleChangerSubstanceProcessor;
        private readonly IDosingHeadDataProvider _dosingHeadDataProvider;
        private readonly ISampleChangerService _sampleChangerService;
        private readonly IModulesDosingSettings _modulesDosingSettings;
        private readonly IPumpService _pumpService;
        private readonly ISystemMessageService _systemMessageService;
        private readonly IOperationController _operationController;
        private readonly IDosingLiftService _dosingLiftService;
        /// <summary>
        /// Keeps no state of its own: the constructor gives it a getter and a setter over
        /// _internalWorkflowState, so that field is the single source of truth for the machine.
        /// </summary>
        private readonly StateMachine<InternalWorkflowState, Trigger> _stateMachine;
        /// <summary>
        /// Created at the end of the constructor, after the event subscriptions and the request for
        /// the initial dosing head read. It builds and tracks jobs per component through the name
        /// and weight delegates passed to it.
        /// </summary>
        private readonly DosingWorkflowJobManager _dosingWorkflowJobManager;
        private readonly IConcentrationCalculator _concentrationCalculator;
        private readonly IDateTimeService _dateTimeService;

        private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(typeof(SolutionWorkflow));

        /// <summary>
        /// Starts with an empty validation error list. The constructor overwrites the
        /// measuring-allowed flag from the task. Later changes go through the PreconditionState
        /// setter so that listeners are notified.
        /// </summary>
        private DosingWorkflowPreconditionState _preconditionState = new DosingWorkflowPreconditionState(
            false,
            new System.Collections.Generic.List<DosingWorkflowValidationError>(),
            true,
            true,
            false,
            true);

        /// <summary>
        /// NotAvailable until Start sets Running. Changes go through the ProcessState setter, which
        /// only raises ProcessStateChanged when the value really differs.
        /// </summary>
        private TaskProcessState _taskProcessState;
        /// <summary>
        /// Replaced as a whole by assigning the result of its Change methods through the
        /// WorkflowState setter. That setter logs the new value and raises WorkflowStateChanged on
        /// each assignment.
        /// </summary>
        private SampleChangerWorkflowState<SolutionWorkflowState> _solutionWorkflowState;
        /// <summary>
        /// Backing field of the state machine. Read directly by ValidationTarget, Resume,
        /// StartProcessing and the state mapping helpers.
        /// </summary>
        private InternalWorkflowState _internalWorkflowState;
        /// <summary>
        /// The operation handed to the operation controller in Start. It is set back to null when
        /// all samples are processed or on Dispose, and UpdateTaskProcessState reports NotAvailable
        /// while it is null.
        /// </summary>
        private SampleChangerProcessOperation _sampleChangerProcessOperation;
        /// <summary>
        /// Together with _updatedDosingHeadId, holds one deferred dosing head update that arrived
        /// while a round was actively dosing. Only the latest update is kept. It is read and
        /// cleared when the round finishes and cleared by InvalidateChosenDosingHead.
        /// </summary>
        private DosingHeadType? _updatedDosingHeadType;
        private Guid _updatedDosingHeadId = Guid.Empty;
        /// <summary>
        /// While true, GetStartPosition returns 0. It is cleared once the processor persists or
        /// excludes a job, and set again when a round reports the loaded samples as completely
        /// processed but not all samples are done.
        /// </summary>
        private bool _startOnSampleChangerHomePosition = true;
        private bool _disposed;
        /// <summary>
        /// Set through UpdateIsAutomaticProceedAllowed. When false, attaching a dosing head never
        /// moves the machine from Preparing to Processing on its own.
        /// </summary>
        private bool _isAutomaticProceedAllowed = true;

        [SuppressMessage(
            "Microsoft.Maintainability",
            "CA1506:AvoidExcessiveClassCoupling",
            Justification = "Use case manager.")]
        public SolutionWorkflow(
            ISolutionTask solutionTask,
            ISampleChangerSubstanceProcessor sampleChangerSubstanceProcessor,
            IDosingHeadDataProvider dosingHeadDataProvider,
            ISampleChangerService sampleChangerService,
            IModulesDosingSettings modulesDosingSettings,
            IPumpService pumpService,
            ISystemMessageService systemMessageService,
            IOperationController operationController,
            IDosingLiftService dosingLiftService,
            IConcentrationCalculator concentrationCalculator,
            IDateTimeService dateTimeService,
            IItemChangeFinishedHandler itemChangeFinishedHandler)
        {
            _solutionTask = solutionTask.ThrowIfNull("solutionTask");
            _itemChangeFinishedHandler = itemChangeFinishedHandler.ThrowIfNull("itemChangeFinishedHandler");
            _sampleChangerSubstanceProcessor = sampleChangerSubstanceProcessor.ThrowIfNull("sampleChangerSubstanceProcessor");
            _dosingHeadDataProvider = dosingHeadDataProvider.ThrowIfNull("dosingHeadDataProvider");
            _sampleChangerService = sampleChangerService.ThrowIfNull("sampleChangerService");
            _modulesDosingSettings = modulesDosingSettings.ThrowIfNull("modulesDosingSettings");
            _pumpService = pumpService.ThrowIfNull("pumpService");
            _systemMessageService = systemMessageService.ThrowIfNull("systemMessageService");
            _operationController = operationController.ThrowIfNull("operationController");
            _dosingLiftService = dosingLiftService.ThrowIfNull("dosingLiftService");
            _concentrationCalculator = concentrationCalculator.ThrowIfNull("concentrationCalculator");
            _dateTimeService = dateTimeService.ThrowIfNull("dateTimeService");
            // Each subscription made here is removed again in Dispose. Handlers check _disposed or
            // the task's IsDisposed before acting.
            _dateTimeService.TimeChanged += OnDateTimeServiceTimeChanged;

            _sampleChangerSubstanceProcessor.SubstanceProcessorStatusChanged += OnSubstanceProcessorStatusChanged;
            _solutionTask.PropertyChanged += OnSolutionTaskPropertyChanged;
            ((IInternalWeighingTask)_solutionTask).PropertyOfItemChanged += OnSolutionTaskPropertyOfItemChanged;

            // Copies the task's current measuring permission so the precondition state is correct
            // before the task raises any PropertyChanged for it.
            _preconditionState = _preconditionState.ChangeIsMeasuringAllowed(_solutionTask.IsMeasuringAllowed);

            _taskProcessState = TaskProcessState.NotAvailable;

            // The getter lambda reads _internalWorkflowState on every access, so
            // InitializeStateMachine can set the initial state by assigning the field directly.
            _stateMachine = new StateMachine<InternalWorkflowState, Trigger>(() => _internalWorkflowState, UpdateInternalWorkflowState);
            // Must follow the creation of _stateMachine because it configures that machine. It
            // also builds the initial public workflow state.
            InitializeWorkflowState();

            // The initial read passes false, so its result never fires AttachDosingHead. It only
            // refreshes head connection, validation and item data.
            _dosingHeadDataProvider.ReadInitialDosingHeadData(result => HandleReadDosingHeadDataResult(result, isHeadReadAfterAttaching: false));

            // The three delegates let the job manager reach the solute or solvent name and target
            // weight of an item without knowing the solution item types.
            _dosingWorkflowJobManager = new DosingWorkflowJobManager(
                _dosingHeadDataProvider,
                _sampleChangerService,
                _solutionTask,
                GetSubstanceName,
                SetSubstanceName,
                GetTargetWeight);
        }

        /// <summary>
        /// Maps FirstComponent to the item's solute name and SecondComponent to its solvent name.
        /// Any other Component value throws NotSupportedException. The cast requires every dosing
        /// item handed in by the job manager to be a solution item.
        /// </summary>
        private static string GetSubstanceName(IInternalDosingItem dosingItem, Component component)
        {
            var solutionItem = (ISolutionItem)dosingItem;
            switch (component)
            {
                case Component.FirstComponent:
                    return solutionItem.SubstanceNameSolute;
                case Component.SecondComponent:
                    return solutionItem.SubstanceNameSolvent;
                default:
                    throw new NotSupportedException(StringHelper.Format("Value {0} of {1} is not yet supported.", component, typeof(Component)));
            }
        }

        /// <summary>
        /// Write counterpart of GetSubstanceName. It stores the name on the solute or the solvent
        /// side of the internal solution item, and other components throw.
        /// </summary>
        private static void SetSubstanceName(IInternalDosingItem dosingItem, Component component, string substanceName)
        {
            var solutionItem = (IInternalSolutionItem)dosingItem;
            switch (component)
            {
                case Component.FirstComponent:
                    solutionItem.SetSubstanceNameSolute(substanceName);
                    return;
                case Component.SecondComponent:
                    solutionItem.SetSubstanceNameSolvent(substanceName);
                    return;
                default:
                    throw new NotSupportedException(StringHelper.Format("Value {0} of {1} is not yet supported.", component, typeof(Component)));
            }
        }

        /// <summary>
        /// For the first component it first copies the purity from the attached head's substance
        /// data onto the item, when such data exists, and then returns TargetWeightSolute. The
        /// second component returns TargetWeightSolvent without touching the item.
        /// </summary>
        private Weight GetTargetWeight(IInternalDosingItem dosingItem, Component component)
        {
            var solutionItem = (ISolutionItem)dosingItem;
            switch (component)
            {
                case Component.FirstComponent:
                    if (_dosingHeadDataProvider.CurrentSubstanceData != null)
                    {
                        var purity = ValueWithPrecision.Create(_dosingHeadDataProvider.CurrentSubstanceData.Purity);
                        ((IInternalSolutionItem)solutionItem).SetPurity(purity);
                    }

                    return solutionItem.TargetWeightSolute;
                case Component.SecondComponent:
                    return solutionItem.TargetWeightSolvent;
                default:
                    throw new NotSupportedException(StringHelper.Format("Value {0} of {1} is not yet supported.", component, typeof(Component)));
            }
        }

        /// <summary>
        /// Setter given to the Stateless machine. It is called on every transition, including
        /// reentries.
        /// </summary>
        private void UpdateInternalWorkflowState(InternalWorkflowState newState)
        {
            _internalWorkflowState = newState;
        }

        /// <summary>
        /// Configures the machine first and then builds the public state snapshot that starts in
        /// EnteringTargetData.
        /// </summary>
        private void InitializeWorkflowState()
        {
            InitializeStateMachine();
            _solutionWorkflowState = CreateInitialWorkflowState();
        }

        /// <summary>
        /// The initial snapshot is on the first component, in EnteringTargetData, with no processed
        /// samples, empty quick-state and spillover collections and no paused reason. The sample
        /// count comes from GetNumberOfSamples, so with predefined items it is the template count.
        /// </summary>
        private SampleChangerWorkflowState<SolutionWorkflowState> CreateInitialWorkflowState()
        {
            var numberOfSamples = this.GetNumberOfSamples();

            var solutionWorkflowState = new SampleChangerWorkflowState<SolutionWorkflowState>(
                Component.FirstComponent,
                numberOfSamples,
                0,
                SolutionWorkflowState.EnteringTargetData,
                0,
                false,
                false,
                false,
                new System.Collections.Generic.Dictionary<int, ItemOnSampleChangerQuickState>(),
                new System.Collections.Generic.List<int>(),
                SubstanceProcessorPausedReason.None);
            return solutionWorkflowState;
        }

        private void InitializeStateMachine()
        {
            // Setting the field directly is how the machine starts in EnteringTargetData, because
            // its state getter reads this field.
            _internalWorkflowState = InternalWorkflowState.EnteringTargetData;

            // Every transition is logged. A trigger that the current state does not configure only
            // logs in OnUnhandledStateMachineTrigger and does not throw. For example,
            // StartProcessing fired in EnteringTargetData leaves the state unchanged.
            _stateMachine.OnTransitioned(OnStateMachineTransitioned);
            _stateMachine.OnUnhandledTrigger(OnUnhandledStateMachineTrigger);

            // ValidateTargetData moves on to Preparing only when IsEnteredTargetDataValid is true
            // and otherwise re-enters. AttachDosingHead re-enters. No transition in this
            // configuration leads back to EnteringTargetData, so once left it is never entered
            // again.
            _stateMachine.Configure(InternalWorkflowState.EnteringTargetData)
                .PermitIf(Trigger.ValidateTargetData, InternalWorkflowState.Preparing, IsEnteredTargetDataValid)
                .PermitReentryIf(Trigger.ValidateTargetData, () => !IsEnteredTargetDataValid())
                .PermitReentry(Trigger.AttachDosingHead);

            // Every entry into Preparing, reentries included, re-runs ValidateAllPreconditions.
            // StartProcessing moves to Processing when all preconditions hold. AttachDosingHead
            // does the same only under the stricter automatic rule. In each case the negated guard
            // turns a blocked trigger into a reentry.
            _stateMachine.Configure(InternalWorkflowState.Preparing)
                .OnEntry(OnEnterPreparing)
                .PermitIf(Trigger.StartProcessing, InternalWorkflowState.Processing, IsStartProcessingPossible)
                .PermitReentryIf(Trigger.StartProcessing, () => !IsStartProcessingPossible())
                .PermitIf(Trigger.AttachDosingHead, InternalWorkflowState.Processing, IsAutomaticStartProcessingPossible)
                .PermitReentryIf(Trigger.AttachDosingHead, () => !IsAutomaticStartProcessingPossible());

            // Entering Processing starts a substance processor round. ProcessingFinished is the
            // only way out and always returns to Preparing. A StartProcessing or AttachDosingHead
            // fired while processing is unhandled and only logged.
            _stateMachine.Configure(InternalWorkflowState.Processing)
                .OnEntry(OnEnterProcessing)
                .Permit(Trigger.ProcessingFinished, InternalWorkflowState.Preparing);
        }

        private static void OnStateMachineTransitioned(StateMachine<InternalWorkflowState, Trigger>.Transition transition)
        {
            Logger.DebugFormat("Transition {0} from {1} to {2}.", transition.Trigger, transition.Source, transition.Destination);
        }

        private static void OnUnhandledStateMachineTrigger(InternalWorkflowState state, Trigger trigger)
        {
            Logger.DebugFormat("Unhandled trigger {0} in state {1}.", trigger, state);
        }

        /// <summary>
        /// Only these eight target-data errors block leaving EnteringTargetData. Head, pump or
        /// position errors in the same list do not. The check reads the stored PreconditionState,
        /// so the errors must be stored before the ValidateTargetData trigger fires, as
        /// ValidateTargetData does.
        /// </summary>
        private bool IsEnteredTargetDataValid()
        {
            var targetDataValidationErrors = new[]
                                             {
                                                 DosingWorkflowValidationError.TargetWeightSolutionUndefined,
                                                 DosingWorkflowValidationError.TargetVolumeSolutionUndefined,
                                                 DosingWorkflowValidationError.TargetVolumeSolutionBelowMinimumValue,
                                                 DosingWorkflowValidationError.TargetVolumeSolutionExceedsBalanceCapacity,
                                                 DosingWorkflowValidationError.TargetConcentrationUndefined,
                                                 DosingWorkflowValidationError.DilutionFactorUndefined,
                                                 DosingWorkflowValidationError.InitialSolutionConcentrationUndefined,
                                                 DosingWorkflowValidationError.TargetWeightSoluteTooLow
                                             };
            var noValidationError = !targetDataValidationErrors.Any(validationError => this.PreconditionState.ValidationErrors.Contains(validationError));
            return noValidationError;
        }

        /// <summary>
        /// Delegates to the precondition state's combined flag. It uses whatever was last stored,
        /// and OnEnterPreparing refreshes that on every entry.
        /// </summary>
        private bool IsStartProcessingPossible()
        {
            var areAllPreconditionsFulfilled = _preconditionState.AreAllPreconditionsFulfilled;
            return areAllPreconditionsFulfilled;
        }

        /// <summary>
        /// Automatic start after attaching a head needs all three conditions. For example, with the
        /// second component current, all preconditions fulfilled and automatic proceed allowed,
        /// AttachDosingHead goes from Preparing to Processing. On the first component the same
        /// trigger only re-enters Preparing.
        /// </summary>
        private bool IsAutomaticStartProcessingPossible()
        {
            var isSecondComponentCurrent = WorkflowState.Component == Component.SecondComponent;
            var isStartProcessingPossible = IsStartProcessingPossible();
            return isSecondComponentCurrent && isStartProcessingPossible && _isAutomaticProceedAllowed;
        }

        private void OnEnterPreparing()
        {
            this.ValidateAllPreconditions();
        }

        private void OnEnterProcessing()
        {
            StartSubstanceProcessorRound();
        }

        /// <summary>
        /// Collects the sample positions whose quick state for the current component is NotOk. It
        /// combines them with the current sample changer position and the take-out position; the
        /// selection is left to NearestOutOfToleranceVialPositions.Create.
        /// </summary>
        public NearestOutOfToleranceVialPositions GetNearestOutOfToleranceVialPositions()
        {
            var currentSamplePosition = _sampleChangerService.GetCurrentPosition().Position;
            var takeOutPosition = this.GetTakeOutPosition();
            var otfVialPositions = GetItemOnSampleChangerQuickStates(WorkflowState.Component)
                .Where(entry => entry.Value == ItemOnSampleChangerQuickState.NotOk)
                .Select(entry => entry.Key)
                .ToList();
            var nearestOutOfToleranceVialPositions = NearestOutOfToleranceVialPositions.Create(currentSamplePosition, takeOutPosition, otfVialPositions);
            return nearestOutOfToleranceVialPositions;
        }

        /// <summary>
        /// Returns 4 for the left take-out side and 27 for the right one. Any other setting value
        /// throws InvalidOperationException.
        /// </summary>
        private int GetTakeOutPosition()
        {
            var takeOutSide = _modulesDosingSettings.TakeOutSide;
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

        public event EventHandler<StateChangedEventArgs<DosingWorkflowPreconditionState>> PreconditionStateChanged;

        /// <summary>
        /// Gets the precondition state of this dosing have.
        /// </summary>
        public DosingWorkflowPreconditionState PreconditionState
        {
            get
            {
                return _preconditionState;
            }

            private set
            {
                // Raises PreconditionStateChanged on every assignment, even when the new value
                // equals the old one. The event args carry both values.
                var eventArgs = new StateChangedEventArgs<DosingWorkflowPreconditionState>(_preconditionState, value);
                _preconditionState = value;
                this.PreconditionStateChanged.Raise(this, eventArgs);
            }
        }

        /// <summary>
        /// Gets the validation target of the dosing step.
        /// </summary>
        /// <returns>
        /// The validation target; or
        /// <see langword="null"/> if the workflow is not preparing
        /// or there are no more dosings to be executed.
        /// </returns>
        public DosingValidationTarget ValidationTarget
        {
            get
            {
                // Checked first because a disposed task may no longer serve its method or items.
                if (_solutionTask.IsDisposed)
                {
                    return null;
                }

                // Only while preparing, and only when the job manager still counts remaining
                // dosages of the current component, is a target built. The target carries the next
                // substance name, the total remaining weight and the dosage count. The count is
                // bounded by the method's NumberOfSamples setting, even for predefined items.
                if (_internalWorkflowState == InternalWorkflowState.Preparing)
                {
                    var numberOfSamples = ((ISampleChangerSettings)(ISolutionMethod)_solutionTask.Method).NumberOfSamples;
                    var numberRemainingOfDosages = _dosingWorkflowJobManager.GetNumberRemainingOfDosagesOfComponent(WorkflowState.Component, numberOfSamples);
                    if (numberRemainingOfDosages > 0)
                    {
                        var nextSubstanceName = _dosingWorkflowJobManager.GetNextSubstanceNameOfComponent(WorkflowState.Component);
                        var totalRemainingWeight = _dosingWorkflowJobManager.GetTotalRemainingWeightOfComponent(WorkflowState.Component, numberOfSamples);
                        var dosingValidationTarget = new DosingValidationTarget(nextSubstanceName, totalRemainingWeight, numberRemainingOfDosages);
                        return dosingValidationTarget;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Returns at once and does the work on the business task queue. The provider chooses the
        /// head and then reads it. When isHeadChosenAfterAttaching is true, a successful read also
        /// fires AttachDosingHead and may start processing automatically.
        /// </summary>
        public void ChooseDosingHead(DosingHeadType dosingHeadType, Guid dosingHeadId, bool isHeadChosenAfterAttaching)
        {
            BlUtilities.Task.QueueBusinessTask(
                () =>
                {
                    using (new LockScope(ServiceLock.Instance))
                    {
                        if (_disposed)
                        {
                            Logger.Warn("NotifyDosingHeadConnectedOnDosingModule: SolutionWorkflow is already disposed. Execution of method is discontinued.");
                            return;
                        }

                        _dosingHeadDataProvider.ChooseDosingHead(dosingHeadType, dosingHeadId);
                        _dosingHeadDataProvider.ReadDosingHeadData(dosingHeadType, dosingHeadId, result => this.HandleReadDosingHeadDataResult(result, isHeadChosenAfterAttaching));
                    }
                },
                "SolutionWorkflow.NotifyDosingHeadConnectedOnDosingModule");
        }

        /// <summary>
        /// Shared completion path for every dosing head read. It refreshes the head-type
        /// precondition, validates head data where allowed, copies head data onto the current item
        /// and, for reads after attaching, fires AttachDosingHead. A faulted read is rethrown only
        /// to filter its type: SpectraException is logged as a warning, and any other exception
        /// leaves this handler.
        /// </summary>
        private void HandleReadDosingHeadDataResult(AsyncResult readDosingHeadDataResult, bool isHeadReadAfterAttaching)
        {
            readDosingHeadDataResult.HandleWithNotCompleted(
                completedResult =>
                {
                    // Runs before validation so the required-head flag already reflects the newly
                    // read head when preconditions are published.
                    this.UpdateRequiredHeadTypeConnectedState();

                    // Head data is validated only in Preparing or while the processor waits for
                    // resume after a head switch. During active dosing the stored validation
                    // errors are left as they are.
                    var onInitialSample = _internalWorkflowState == InternalWorkflowState.Preparing;
                    var isWaitingForResumeAfterHeadSwitch = _sampleChangerSubstanceProcessor.SubstanceProcessorStatus.State ==
                                                            SubstanceProcessorState.WaitingForResumeBeforeMovingToNextVial;
                    if (onInitialSample || isWaitingForResumeAfterHeadSwitch)
                    {
                        this.ValidateDosingHeadData();
                    }

                    UpdateSolutionItemWithDataFromDosingHeadIfNeeded();

                    if (isHeadReadAfterAttaching)
                    {
                        FireStateMachineTriggerAndUpdateState(Trigger.AttachDosingHead);
                    }
                },
                faultedResult =>
                {
                    try
                    {
                        faultedResult.RethrowException();
                    }
                    catch (SpectraException)
                    {
                        Logger.Warn("ReadDosingHeadData has failed.", faultedResult.Exception);
                    }
                });
        }

        /// <summary>
        /// The first component accepts any head and always sets the flag to true. The second
        /// component requires a liquid head. For example, a powder head on the second component, or
        /// no head at all, sets the flag to false.
        /// </summary>
        private void UpdateRequiredHeadTypeConnectedState()
        {
            bool isRequiredHeadTypeConnected;
            if (WorkflowState.Component != Component.FirstComponent)
            {
                var dosingHeadType = _dosingHeadDataProvider.DosingHeadType;
                isRequiredHeadTypeConnected = (dosingHeadType == DosingHeadType.Liquid) && dosingHeadType.HasValue;
            }
            else
            {
                isRequiredHeadTypeConnected = true;
            }

            var preconditionState = this.PreconditionState.ChangeIsRequiredHeadTypeConnected(isRequiredHeadTypeConnected);
            this.PreconditionState = preconditionState;
        }

        private void UpdateSolutionItemWithDataFromDosingHeadIfNeeded()
        {
            var dosingHeadType = _dosingHeadDataProvider.DosingHeadType;
            var dosingHeadSubstanceData = _dosingHeadDataProvider.CurrentSubstanceData;
            // The item is only updated from a head whose type is known and whose substance data is
            // present, version compatible, valid and not corrupt. If any of these fails, the item
            // keeps its current values.
            var shouldUpdate = dosingHeadType.HasValue
                               && (dosingHeadSubstanceData != null)
                               && PreconditionState.IsDataVersionCompatible
                               && PreconditionState.IsDosingHeadDataValid
                               && !PreconditionState.IsDosingHeadDataCorrupt;
            if (!shouldUpdate)
            {
                return;
            }

            var workflowComponent = WorkflowState.Component;
            switch (workflowComponent)
            {
                // The solute data goes to the current item for the first component. For the second
                // component only a liquid head's data is copied, as solvent data. A non-liquid
                // head leaves the item unchanged.
                case Component.FirstComponent:
                    _solutionTask.UpdateCurrentItemFromSoluteDosingHead(dosingHeadSubstanceData);
                    break;
                case Component.SecondComponent:
                    if (dosingHeadType.Value == DosingHeadType.Liquid)
                    {
                        _solutionTask.UpdateCurrentItemFromSolventDosingHead(dosingHeadType.Value, dosingHeadSubstanceData);
                    }

                    break;
                default:
                    throw new NotSupportedException(StringHelper.Format("Value {0} of {1} is not yet supported.", workflowComponent, typeof(Component)));
            }
        }

        /// <summary>
        /// The deferred head update is cleared at once on the caller's thread. The provider
        /// invalidation and the head-connected flag are done later on the business task queue. The
        /// flag becomes false regardless of the current component.
        /// </summary>
        public void InvalidateChosenDosingHead(Guid dosingHeadId)
        {
            _updatedDosingHeadType = null;
            _updatedDosingHeadId = Guid.Empty;
            BlUtilities.Task.QueueBusinessTask(
                () =>
                {
                    using (new LockScope(ServiceLock.Instance))
                    {
                        if (_disposed)
                        {
                            Logger.Warn("NotifyDosingHeadDisconnectedFromDosingModule: SolutionWorkflow is already disposed. Execution of method is discontinued.");
                            return;
                        }

                        _dosingHeadDataProvider.InvalidateChosenDosingHead();
                        var preconditionState = this.PreconditionState.ChangeIsRequiredHeadTypeConnected(false);
                        this.PreconditionState = preconditionState;
                    }
                },
                "SolutionWorkflow.NotifyDosingHeadDisconnectedFromDosingModule");
        }

        /// <summary>
        /// While a round is actively dosing, the update is only remembered and then read by the
        /// parameterless ReadUpdatedDosingHead after the round finishes. When not processing, or
        /// when the processor is paused, the head is read at once. A later deferred update replaces
        /// an earlier one.
        /// </summary>
        public void HandleDosingHeadDataUpdatedOnDosingModule(DosingHeadType dosingHeadType, Guid dosingHeadId)
        {
            var isProcessingOnItem = _internalWorkflowState == InternalWorkflowState.Processing;
            if (isProcessingOnItem && !IsSubstanceProcessorPaused())
            {
                _updatedDosingHeadType = dosingHeadType;
                _updatedDosingHeadId = dosingHeadId;
            }
            else
            {
                ReadUpdatedDosingHead(dosingHeadType, dosingHeadId);
            }
        }

        /// <summary>
        /// Counts as paused when waiting for resume before the next vial, including while an
        /// internal adjustment runs during that wait.
        /// </summary>
        private bool IsSubstanceProcessorPaused()
        {
            var substanceProcessorState = _sampleChangerSubstanceProcessor.SubstanceProcessorStatus.State;
            var isSubstanceProcessorPaused = (substanceProcessorState == SubstanceProcessorState.WaitingForResumeBeforeMovingToNextVial) ||
                                             (substanceProcessorState == SubstanceProcessorState.ExecutingInternalAdjustmentWhileWaitingToMoveToNextVial);
            return isSubstanceProcessorPaused;
        }

        /// <summary>
        /// Queues a read of the given head. The result goes through HandleReadDosingHeadDataResult
        /// with isHeadReadAfterAttaching false, so it never fires AttachDosingHead.
        /// </summary>
        private void ReadUpdatedDosingHead(DosingHeadType dosingHeadType, Guid dosingHeadId)
        {
            BlUtilities.Task.QueueBusinessTask(
                () =>
                {
                    using (new LockScope(ServiceLock.Instance))
                    {
                        if (_disposed)
                        {
                            Logger.Warn("ReadUpdatedDosingHead: SolutionWorkflow is already disposed. Execution of method is discontinued.");
                            return;
                        }

                        _dosingHeadDataProvider.ReadDosingHeadData(dosingHeadType, dosingHeadId, result => this.HandleReadDosingHeadDataResult(result, false));
                    }
                },
                "SolutionWorkflow.ReadUpdatedDosingHead");
        }

        public event EventHandler<StateChangedEventArgs<SampleChangerWorkflowState<SolutionWorkflowState>>> WorkflowStateChanged;

        [SuppressMessage(
            "Microsoft.Performance",
            "CA1811:AvoidUncalledPrivateCode",
            Justification = "Temporary, remove suppression once setter is used.")]
        public SampleChangerWorkflowState<SolutionWorkflowState> WorkflowState
        {
            get
            {
                return _solutionWorkflowState;
            }

            private set
            {
                // Logs and raises WorkflowStateChanged on every assignment, with the previous and
                // new snapshot.
                var eventArgs = new StateChangedEventArgs<SampleChangerWorkflowState<SolutionWorkflowState>>(_solutionWorkflowState, value);
                _solutionWorkflowState = value;
                Logger.InfoFormat("Solution workflow state changed: {0}", _solutionWorkflowState);
                this.WorkflowStateChanged.Raise(this, eventArgs);
            }
        }

        /// <summary>
        /// The non-generic interface view returns the same snapshot as the typed WorkflowState
        /// property.
        /// </summary>
        SampleChangerWorkflowState ISampleChangerWorkflow.WorkflowState => _solutionWorkflowState;

        /// <summary>
        /// Raised by CancelProcessing for a non-forced cancel. Each subscriber answers through the
        /// callback in the event args, and that answer decides whether processing is canceled.
        /// </summary>
        public event EventHandler<DataEventArgs<CancelProcessingRequestedAnswer>> CancelProcessingRequested;

        public void Cancel()
        {
            // The public overload passes no completion action, so nothing is notified when the
            // processor finishes canceling.
            this.Cancel(null);
        }

        /// <summary>
        /// When the object is still alive, the completion action goes to the processor, which
        /// decides when to call it. After disposal the warning is logged and the action is invoked
        /// directly outside the lock, so a waiting cancel request still completes.
        /// </summary>
        private void Cancel(Action onCanceled)
        {
            BlUtilities.Task.QueueBusinessTask(
                () =>
                {
                    using (new LockScope(ServiceLock.Instance))
                    {
                        if (!_disposed)
                        {
                            _sampleChangerSubstanceProcessor.Cancel(onCanceled);
                            return;
                        }
                    }

                    Logger.Warn("Cancel: SolutionWorkflow is already disposed. Execution of method is discontinued.");
                    onCanceled.InvokeIfNotNull();
                },
                "SolutionWorkflow.Cancel");
        }

        /// <summary>
        /// Queued pause request for the substance processor. After disposal it only logs a warning.
        /// </summary>
        public void Pause()
        {
            BlUtilities.Task.QueueBusinessTask(
                () =>
                {
                    using (new LockScope(ServiceLock.Instance))
                    {
                        if (_disposed)
                        {
                            Logger.Warn("Pause: SolutionWorkflow is already disposed. Execution of method is discontinued.");
                            return;
                        }

                        _sampleChangerSubstanceProcessor.Pause();
                    }
                },
                "SolutionWorkflow.Pause");
        }

        /// <summary>
        /// Always re-validates all preconditions first. While processing, the processor is resumed
        /// only when a head type is known and all preconditions hold, and the job manager's
        /// excluded jobs are passed along. Outside processing, StartProcessing is fired instead. In
        /// both cases onResumed completes with the validation errors, even when nothing was resumed
        /// or started. A disposed workflow faults the callback.
        /// </summary>
        public void Resume(AsyncCallback<System.Collections.Generic.IEnumerable<DosingWorkflowValidationError>> onResumed)
        {
            BlUtilities.Task.QueueBusinessTask(
                () =>
                {
                    using (new LockScope(ServiceLock.Instance))
                    {
                        if (_disposed)
                        {
                            Logger.Warn("Resume: SolutionWorkflow is already disposed. Execution of method is discontinued.");
                            AsyncResult<System.Collections.Generic.IEnumerable<DosingWorkflowValidationError>>.NotifyFaulted(
                                onResumed,
                                new SpectraOperationRefusedException("Resume: SolutionWorkflow is already disposed"));
                            return;
                        }

                        System.Collections.Generic.IList<DosingWorkflowValidationError> errors = this.ValidateAllPreconditions();
                        if (_internalWorkflowState == InternalWorkflowState.Processing)
                        {
                            var dosingHeadType = _dosingHeadDataProvider.DosingHeadType;
                            if (dosingHeadType.HasValue && PreconditionState.AreAllPreconditionsFulfilled)
                            {
                                _sampleChangerSubstanceProcessor.Resume(
                                    dosingHeadType.Value,
                                    _dosingHeadDataProvider.DosingHeadId,
                                    _dosingWorkflowJobManager.GetExcludedJobs());
                            }
                        }
                        else
                        {
                            this.FireStateMachineTriggerAndUpdateState(Trigger.StartProcessing);
                        }

                        AsyncResult<System.Collections.Generic.IEnumerable<DosingWorkflowValidationError>>.NotifyCompleted(onResumed, errors);
                    }
                },
                "SolutionWorkflow.Resume");
        }

        /// <summary>
        /// Clears the vial-detected position, wraps StartProcessing and CancelProcessing in a
        /// sample changer process operation and marks the task Running before the controller starts
        /// that operation. The controller calls the start handler later, so the handler takes the
        /// lock again and re-checks disposal. If the controller reports AbortedStartFailed, the
        /// process state goes back to NotAvailable.
        /// </summary>
        public void Start(AsyncCallback<WorkflowStartResult> onStarted)
        {
            BlUtilities.Task.QueueBusinessTask(
                () =>
                {
                    using (new LockScope(ServiceLock.Instance))
                    {
                        if (_disposed)
                        {
                            Logger.Warn("Start: SolutionWorkflow is already disposed. Execution of method is discontinued.");
                            AsyncResult<WorkflowStartResult>.NotifyFaulted(onStarted, new SpectraOperationRefusedException("Start: SolutionWorkflow is already disposed"));
                            return;
                        }

                        _dosingLiftService.ClearVialDetectedPosition();
                        // The start handler's return value tells the operation whether processing
                        // really began. After disposal it faults onStarted with an
                        // operation-failed exception and returns false.
                        _sampleChangerProcessOperation = new SampleChangerProcessOperation(
                                () =>
                                {
                                    using (new LockScope(ServiceLock.Instance))
                                    {
                                        if (_disposed)
                                        {
                                            Logger.Warn("SampleChangerProcessOperation startOperationHandler: SolutionWorkflow is already disposed. Execution of method is discontinued.");
                                            this.ProcessState = TaskProcessState.NotAvailable;
                                            AsyncResult<WorkflowStartResult>.NotifyFaulted(onStarted, new SpectraOperationFailedException(
                                                "SampleChangerProcessOperation startOperationHandler: SolutionWorkflow is already disposed"));
                                            return false;
                                        }

                                        return StartProcessing(onStarted);
                                    }
                                },
                                this.CancelProcessing);
                        this.ProcessState = TaskProcessState.Running;
                        _operationController.Start(
                            _sampleChangerProcessOperation,
                            true,
                            requestResult =>
                            {
                                using (new LockScope(ServiceLock.Instance))
                                {
                                    if (_disposed)
                                    {
                                        Logger.Warn("Start:  _operationController.Start callback: SolutionWorkflow is already disposed. Execution of method is discontinued.");
                                        return;
                                    }

                                    if (requestResult == RequestState.AbortedStartFailed)
                                    {
                                        this.ProcessState = TaskProcessState.NotAvailable;
                                    }
                                }
                            });
                    }
                },
                "SolutionWorkflow.Start");
        }

        /// <summary>
        /// The trigger fires only when all preconditions hold. Entering Processing starts the first
        /// round synchronously inside Fire. onStarted is then notified with the validation errors
        /// and the sample changer status. Success is judged by the resulting internal state, so a
        /// call made in EnteringTargetData, where StartProcessing is unhandled, returns false.
        /// </summary>
        private bool StartProcessing(AsyncCallback<WorkflowStartResult> onStarted)
        {
            var preconditionErrors = this.ValidateAllPreconditions();

            if (PreconditionState.AreAllPreconditionsFulfilled)
            {
                this.FireStateMachineTriggerAndUpdateState(Trigger.StartProcessing);
            }

            var workflowStartResult = new WorkflowStartResult(preconditionErrors, _sampleChangerService.GetStatus());
            AsyncResult<WorkflowStartResult>.NotifyCompleted(onStarted, workflowStartResult);

            var isStartedSuccessfully = (_internalWorkflowState == InternalWorkflowState.Processing);
            return isStartedSuccessfully;
        }

        /// <summary>
        /// A forced cancel skips the question and cancels at once. Otherwise
        /// CancelProcessingRequested is raised, and its callback later calls
        /// CancelWorkflowProcessingIfAllowedOrForced with the answer.
        /// </summary>
        private void CancelProcessing(CancelOperationCallback cancelOperationCallback, bool forceCancel)
        {
            if (forceCancel)
            {
                this.CancelWorkflowProcessingIfAllowedOrForced(true, cancelOperationCallback);
                return;
            }

            var eventHandler = this.CancelProcessingRequested;
            var eventArgs = new DataEventArgs<CancelProcessingRequestedAnswer>(
                isCancelingAllowedOrForced => this.CancelWorkflowProcessingIfAllowedOrForced(isCancelingAllowedOrForced, cancelOperationCallback));
            eventHandler.Raise(this, eventArgs);
        }

        /// <summary>
        /// On consent the workflow is first marked finished or interrupted. The processor is then
        /// canceled, and the operation callback receives true only after the processor signals
        /// completion. A refusal reports false immediately and leaves processing untouched.
        /// </summary>
        private void CancelWorkflowProcessingIfAllowedOrForced(bool isCancelingAllowedOrForced, CancelOperationCallback cancelOperationCallback)
        {
            if (isCancelingAllowedOrForced)
            {
                var preconditionState = this.PreconditionState.ChangeHasWorkflowBeenFinishedOrInterrupted(true);
                this.PreconditionState = preconditionState;
                Action onCanceled = () => cancelOperationCallback.Invoke(true);
                this.Cancel(onCanceled);
                return;
            }

            cancelOperationCallback.Invoke(false);
        }

        [SuppressMessage(
            "Microsoft.Maintainability",
            "CA1506:AvoidExcessiveClassCoupling",
            Justification = "Use case manager with a lot of dependencies.")]
        private void StartSubstanceProcessorRound()
        {
            var dosingHeadType = _dosingHeadDataProvider.DosingHeadType;
            // Without an attached head there is nothing to dose. ProcessingFinished sends the
            // machine straight back to Preparing, whose entry re-validates and so marks the
            // missing head in the precondition state.
            if (dosingHeadType == null)
            {
                Logger.Warn("StartSubstanceProcessorRound: No dosing head attached (anymore?). Execution of method is discontinued.");
                this.FireStateMachineTriggerAndUpdateState(Trigger.ProcessingFinished);
                return;
            }

            // The start position depends on _startOnSampleChangerHomePosition. The method's dosing
            // position configuration is overridden with the task's own vial-detect offset and
            // dosing position before being handed to the processor.
            var startPosition = this.GetStartPosition();
            var baseSolutionMethod = (ISolutionMethod)_solutionTask.Method;
            var dosingPositionConfiguration = baseSolutionMethod.DosingPositionConfiguration.ChangeVialDetectPositionOffset(_solutionTask.VialDetectPositionOffset)
                .ChangeDosingPosition(_solutionTask.DosingPosition);
            var substanceProcessConfiguration = new SubstanceProcessConfiguration(
                startPosition,
                baseSolutionMethod.AntistaticConfiguration.IsIonizerEnabled,
                dosingPositionConfiguration);
            // Jobs are created for the current component only. A round without jobs throws
            // InvalidOperationException from inside the entry action, so the exception comes out
            // of the Fire call that entered Processing.
            var substanceProcessorJobs = _dosingWorkflowJobManager.CreateJobsForComponent(
                WorkflowState.Component,
                baseSolutionMethod.NumberOfSamples,
                this.WorkflowState.AreLoadedSamplesCompletelyProcessed);
            if (!substanceProcessorJobs.Any())
            {
                throw new InvalidOperationException("No jobs to process.");
            }

            // A liquid head activates the liquid tolerance profile for this round.
            // OnProcessingFinished switches back to the powder profile after every round.
            var currentDosingHeadType = _dosingHeadDataProvider.DosingHeadType.Value;
            if (currentDosingHeadType == DosingHeadType.Liquid)
            {
                _solutionTask.ActivateLiquidToleranceProfile();
            }

            Logger.InfoFormat(CultureInfo.CurrentCulture, "Active tolerance profile: {0}", _solutionTask.ActiveToleranceProfileName);
            // The processor gets the persist, exclude and finish callbacks below. The persist and
            // exclude callbacks run under the lock, fault their completion callback when disposed
            // and otherwise delegate to the job manager for the current component.
            _sampleChangerSubstanceProcessor.Start(
                currentDosingHeadType,
                _dosingHeadDataProvider.DosingHeadId,
                substanceProcessConfiguration,
                substanceProcessorJobs,
                (jobId, dosingProcessResult, samplePosition, onPersisted) =>
                {
                    using (new LockScope(ServiceLock.Instance))
                    {
                        if (_disposed)
                        {
                            Logger.Warn("_sampleChangerSubstanceProcessor.Start persistJobResult: SolutionWorkflow is already disposed. Execution of method is discontinued.");
                            AsyncResult.NotifyFaulted(onPersisted, new SpectraOperationFailedException(
                                "_sampleChangerSubstanceProcessor.Start persistJobResult: SolutionWorkflow is already disposed. Dosing result is not persisted."));
                            return;
                        }

                        _dosingWorkflowJobManager.PersistJobResultOfComponent(WorkflowState.Component, jobId, dosingProcessResult, samplePosition, onPersisted);
                    }

                    // After the first persisted result, the next round no longer starts at
                    // position 0 but at the last relevant item's position, through
                    // GetStartPosition.
                    _startOnSampleChangerHomePosition = false;
                },
                (jobId, exclusionCommentResourceKey, samplePosition, onExcluded) =>
                {
                    using (new LockScope(ServiceLock.Instance))
                    {
                        if (_disposed)
                        {
                            Logger.Warn("_sampleChangerSubstanceProcessor.Start excludeJob: SolutionWorkflow is already disposed. Execution of method is discontinued.");
                            AsyncResult.NotifyFaulted(onExcluded, new SpectraOperationFailedException(
                                "_sampleChangerSubstanceProcessor.Start excludeJob: SolutionWorkflow is already disposed. Current item is not excluded."));
                            return;
                        }

                        _dosingWorkflowJobManager.ExcludeJobOfComponent(WorkflowState.Component, jobId, exclusionCommentResourceKey, samplePosition, onExcluded);
                    }

                    _startOnSampleChangerHomePosition = false;
                },
                result => result.HandleWithNotCompleted(
                    completedResult =>
                    {
                        using (new LockScope(ServiceLock.Instance))
                        {
                            if (_disposed)
                            {
                                Logger.Warn("_sampleChangerSubstanceProcessor.Start onFinished: SolutionWorkflow is already disposed. Execution of method is discontinued.");
                                return;
                            }

                            this.OnProcessingFinished(completedResult.Result);
                        }
                    },
                    faultedResult =>
                    {
                        using (new LockScope(ServiceLock.Instance))
                        {
                            if (_disposed)
                            {
                                Logger.Warn("_sampleChangerSubstanceProcessor.Start onFinished: SolutionWorkflow is already disposed. Execution of method is discontinued.");
                            }

                            // A SpectraException from the round is logged as an error. If the
                            // workflow is still alive, a DosingProcessFailed system message is
                            // added, dosing is marked impossible and the round is finished as
                            // DosingAborted, so the component stays and the machine returns to
                            // Preparing. Because ValidateAllPreconditions looks for that message,
                            // dosing stays impossible while the message exists.
                            try
                            {
                                faultedResult.RethrowException();
                            }
                            catch (SpectraException exception)
                            {
                                Logger.Error("Dosing failed with an unexpected error. Sample changer substance processor round execution failed.", exception);
                                if (_disposed)
                                {
                                    return;
                                }

                                var infoSystemMessage = new InfoSystemMessage(InfoSystemMessageType.DosingProcessFailed);
                                _systemMessageService.Add(infoSystemMessage);

                                var preconditionState = this.PreconditionState.ChangeIsDosingPossible(false);
                                this.PreconditionState = preconditionState;

                                this.OnProcessingFinished(new SubstanceProcessingOutcome(
                                    SubstanceProcessorRoundOutcome.DosingAborted,
                                    SubstanceProcessorRoundFailure.None));
                            }
                        }
                    }));
        }

        /// <summary>
        /// Returns 0 while the home-position flag is set. Otherwise it returns the position of the
        /// relevant last item: the last item with any sample position for the first component, or
        /// GetLastProcessedItem for the second. If no such item exists, it also returns 0.
        /// </summary>
        private int GetStartPosition()
        {
            if (_startOnSampleChangerHomePosition)
            {
                return 0;
            }

            ISolutionItem lastItemWithAllowedProcessingState;

            var workflowComponent = WorkflowState.Component;
            switch (workflowComponent)
            {
                case Component.FirstComponent:
                    lastItemWithAllowedProcessingState = _solutionTask.Items.Cast<ISolutionItem>().LastOrDefault(item => item.SamplePosition.HasValue);
                    break;
                case Component.SecondComponent:
                    lastItemWithAllowedProcessingState = this.GetLastProcessedItem();
                    break;
                default:
                    throw new NotSupportedException(StringHelper.Format("Value {0} of {1} is not yet supported.", workflowComponent, typeof(Component)));
            }

            var startPosition = 0;
            if (lastItemWithAllowedProcessingState != null)
            {
                startPosition = lastItemWithAllowedProcessingState.SamplePosition.Value;
            }

            return startPosition;
        }

        /// <summary>
        /// Walks items in list order and stops at the first one that is neither fully weighed nor
        /// excluded, remembering the last item before it that has a sample position. For example, A
        /// (done, position 1), B (excluded, no position), C (pending, position 3) gives A, so the
        /// next round starts at position 1.
        /// </summary>
        private ISolutionItem GetLastProcessedItem()
        {
            ISolutionItem lastPositionInputFailed = null;
            var solutionItems = _solutionTask.Items.Cast<ISolutionItem>();
            foreach (var item in solutionItems)
            {
                if (!((IInternalWeighingResultItem)item).HasResultForAllWeighingSteps && !item.Excluded)
                {
                    break;
                }

                if (item.SamplePosition.HasValue)
                {
                    lastPositionInputFailed = item;
                }
            }

            return lastPositionInputFailed;
        }

        /// <summary>
        /// Called with the lock held when a round ends, either normally or as DosingAborted after a
        /// failure. It raises round failures, restores the powder profile, decides the next
        /// component, updates the current item and the workflow flags, stops the operation when
        /// everything is done, applies a deferred head update and returns the machine to Preparing.
        /// </summary>
        private void OnProcessingFinished(SubstanceProcessingOutcome substanceProcessingOutcome)
        {
            this.FireSubstanceProcessorRoundFailedIfNecessary(substanceProcessingOutcome.SubstanceProcessorRoundFailure);
            // This snapshot is what gets published at the end, extended with the finished flag
            // when all samples are processed.
            var preconditionState = this.PreconditionState;

            _solutionTask.ActivatePowderToleranceProfile();

            // The component change classifies the round. For example, AllJobsCompleted on the
            // first component yields the second, so the first component is finished and the
            // current item jumps to the first item whose first component was dosed.
            var oldComponent = WorkflowState.Component;
            var newComponent = this.DetermineComponent(substanceProcessingOutcome);

            var isComponentChanging = newComponent != oldComponent;
            var isFirstComponentFinished = isComponentChanging && (oldComponent == Component.FirstComponent);
            var isSecondComponentFinished = isComponentChanging && (oldComponent == Component.SecondComponent);

            this.UpdateDosingHeadDataOnItemIfComponentHasChanged(oldComponent, newComponent);

            if (isFirstComponentFinished)
            {
                this.UpdateCurrentItemAfterFirstComponent();
            }
            else if (isSecondComponentFinished)
            {
                this.UpdateCurrentItemAfterSecondComponent();
            }

            // A resistance failure keeps the component, and NotEnoughVials without a component
            // change lets the round restart with the first vial. For example, NotEnoughVials on
            // the first component with no processed items keeps the first component, so the loaded
            // samples count as completely processed. With processed items the component changes,
            // so they do not.
            var workflowState = WorkflowState;
            var sampleChangeMoveFailedWithTooStrongResistanceOccurred = substanceProcessingOutcome.SubstanceProcessorRoundFailure ==
                                                                        SubstanceProcessorRoundFailure.SampleChangerMoveFailedWithTooStrongResistance;
            var noVialsAvailableForSecondComponent = substanceProcessingOutcome.SubstanceProcessorRoundOutcome == SubstanceProcessorRoundOutcome.NotEnoughVials;
            var isStartWithFirstVialPossible =
                !sampleChangeMoveFailedWithTooStrongResistanceOccurred && noVialsAvailableForSecondComponent && !isComponentChanging;
            var areLoadedSamplesCompletelyProcessed = isSecondComponentFinished || isStartWithFirstVialPossible;
            workflowState = workflowState.ChangeComponent(newComponent).ChangeAreLoadedSamplesCompletelyProcessed(areLoadedSamplesCompletelyProcessed);
            // Quick states depend on the component, because Intermediate is only reported for the
            // second one, so they are rebuilt whenever the component changes.
            if (oldComponent != newComponent)
            {
                var itemOnSampleChangerQuickStates = this.GetItemOnSampleChangerQuickStates(newComponent);
                workflowState = workflowState.ChangeItemOnSampleChangerQuickStates(itemOnSampleChangerQuickStates);
            }

            // When every sample is done, the operation field is cleared before the process state
            // is set and the operation is stopped. A status change arriving afterwards then maps
            // to NotAvailable in UpdateTaskProcessState.
            var areAllSamplesProcessed = this.AreAllSamplesProcessed();
            if (areAllSamplesProcessed)
            {
                workflowState = workflowState.ChangeAreAllSamplesCompletelyProcessed(true);
                preconditionState = this.PreconditionState.ChangeHasWorkflowBeenFinishedOrInterrupted(true);

                var lastSamplesChangerProcessOperation = _sampleChangerProcessOperation;
                _sampleChangerProcessOperation = null;
                this.ProcessState = TaskProcessState.NotAvailable;
                lastSamplesChangerProcessOperation.Stop();
            }
            else if (areLoadedSamplesCompletelyProcessed)
            {
                _startOnSampleChangerHomePosition = true;
            }

            this.WorkflowState = workflowState;
            this.PreconditionState = preconditionState;

            // The component may have changed, and the second one needs a liquid head, so the
            // head-connected flag is recomputed. A head update deferred during the round is read
            // now.
            this.UpdateRequiredHeadTypeConnectedState();
            this.ReadUpdatedDosingHead();
            // Returns to Preparing, whose entry re-validates all preconditions for the next round.
            FireStateMachineTriggerAndUpdateState(Trigger.ProcessingFinished);
        }

        /// <summary>
        /// A resistance failure always keeps the current component. Otherwise, NotEnoughVials is
        /// only allowed on the first component and moves to the second once any item has its first
        /// component processed. AllJobsCompleted toggles between first and second. DosingAborted
        /// keeps the component. Any other outcome throws.
        /// </summary>
        private Component DetermineComponent(SubstanceProcessingOutcome substanceProcessingOutcome)
        {
            if (substanceProcessingOutcome.SubstanceProcessorRoundFailure == SubstanceProcessorRoundFailure.SampleChangerMoveFailedWithTooStrongResistance)
            {
                return WorkflowState.Component;
            }

            Component component;
            switch (substanceProcessingOutcome.SubstanceProcessorRoundOutcome)
            {
                case SubstanceProcessorRoundOutcome.NotEnoughVials:
                    if (WorkflowState.Component != Component.FirstComponent)
                    {
                        throw new InvalidOperationException(
                            StringHelper.Format(
                                "Substance processor round outcome '{0}' not allowed for component '{1}'!",
                                substanceProcessingOutcome.SubstanceProcessorRoundOutcome,
                                WorkflowState.Component));
                    }

                    var componentHasProcessedItems = _dosingWorkflowJobManager.GetItemsWithProcessedFirstComponent().Any();
                    component = componentHasProcessedItems ? Component.SecondComponent : Component.FirstComponent;
                    break;
                case SubstanceProcessorRoundOutcome.AllJobsCompleted:
                    component = WorkflowState.Component == Component.FirstComponent ? Component.SecondComponent : Component.FirstComponent;
                    break;
                case SubstanceProcessorRoundOutcome.DosingAborted:
                    component = WorkflowState.Component;
                    break;
                default:
                    throw new NotSupportedException(
                        StringHelper.Format("Value {0} of {1} is not yet supported.", substanceProcessingOutcome.SubstanceProcessorRoundOutcome, typeof(SubstanceProcessorRoundOutcome)));
            }

            return component;
        }

        /// <summary>
        /// Item data only needs refreshing from the head when the component changes, since the
        /// solute and solvent parts of the item are filled from different heads.
        /// </summary>
        private void UpdateDosingHeadDataOnItemIfComponentHasChanged(Component previousComponent, Component currentComponent)
        {
            if (previousComponent == currentComponent)
            {
                return;
            }

            this.UpdateSolutionItemWithDataFromDosingHeadIfNeeded();
        }

        /// <summary>
        /// After the first component, the current item becomes the first item whose first component
        /// was processed. If there is none, the current item stays.
        /// </summary>
        private void UpdateCurrentItemAfterFirstComponent()
        {
            var firstItemWithFirstComponentProcessed = _dosingWorkflowJobManager.GetItemsWithProcessedFirstComponent().FirstOrDefault();
            if (firstItemWithFirstComponentProcessed != null)
            {
                _solutionTask.SetCurrentItem(firstItemWithFirstComponentProcessed);
            }
        }

        /// <summary>
        /// After the second component, the current item becomes the first item that is neither
        /// fully weighed nor excluded. If there is none, it stays.
        /// </summary>
        private void UpdateCurrentItemAfterSecondComponent()
        {
            var firstItemUnprocessedForSecondComponent = _solutionTask.Items.Cast<IInternalWeighingResultItem>().FirstOrDefault(
                item => !item.HasResultForAllWeighingSteps && !item.Excluded);

            if (firstItemUnprocessedForSecondComponent != null)
            {
                _solutionTask.SetCurrentItem(firstItemUnprocessedForSecondComponent);
            }
        }

        /// <summary>
        /// The expected count is the item count when the method has predefined items and the
        /// NumberOfSamples setting otherwise. Items count as done when fully weighed or excluded.
        /// For example, 5 expected with 3 weighed and 2 excluded gives true, while 5 expected with
        /// only 4 items existing gives false.
        /// </summary>
        private bool AreAllSamplesProcessed()
        {
            int numberOfSamples;
            if (_solutionTask.Method.PredefinedItems)
            {
                numberOfSamples = _solutionTask.Items.Count;
            }
            else
            {
                numberOfSamples = ((ISampleChangerSettings)(ISolutionMethod)_solutionTask.Method).NumberOfSamples;
            }

            var numberOfSamplesCompletelyProcessed = _solutionTask.Items.Count(item => ((IInternalWeighingResultItem)item).HasResultForAllWeighingSteps || item.Excluded);
            var areAllSamplesCompletelyProcessed = numberOfSamples == numberOfSamplesCompletelyProcessed;
            return areAllSamplesCompletelyProcessed;
        }

        public event EventHandler<DataEventArgs<SubstanceProcessorRoundFailure>> SubstanceProcessorRoundFailed;

        private void FireSubstanceProcessorRoundFailedIfNecessary(SubstanceProcessorRoundFailure substanceProcessorRoundFailure)
        {
            // No failure and a resistance failure are not reported. The resistance case is handled
            // by keeping the component in DetermineComponent.
            if ((substanceProcessorRoundFailure == SubstanceProcessorRoundFailure.None) ||
                (substanceProcessorRoundFailure == SubstanceProcessorRoundFailure.SampleChangerMoveFailedWithTooStrongResistance))
            {
                return;
            }

            var eventArgs = new DataEventArgs<SubstanceProcessorRoundFailure>(substanceProcessorRoundFailure);
            this.SubstanceProcessorRoundFailed.Raise(this, eventArgs);
        }

        /// <summary>
        /// Marks the workflow finished or interrupted when all samples are processed or any item
        /// already has a result. The stored validation errors are replaced by the target-data
        /// errors alone. The callback completes before the trigger fires, and the stored errors are
        /// what the trigger's guard reads to decide between Preparing and staying.
        /// </summary>
        public void ValidateTargetData(AsyncCallback<System.Collections.Generic.IEnumerable<DosingWorkflowValidationError>> onValidated)
        {
            BlUtilities.Task.QueueBusinessTask(
                () =>
                {
                    using (new LockScope(ServiceLock.Instance))
                    {
                        if (_disposed)
                        {
                            Logger.Warn("ValidateTargetData: SolutionWorkflow is already disposed. Execution of method is discontinued.");
                            AsyncResult<System.Collections.Generic.IEnumerable<DosingWorkflowValidationError>>.NotifyFaulted(
                                onValidated,
                                new SpectraOperationRefusedException("ValidateTargetData: SolutionWorkflow is already disposed"));
                            return;
                        }

                        var areAllSamplesProcessed = this.AreAllSamplesProcessed();
                        bool areLoadedSamplesCompletelyProcessed = _solutionTask.Items.Any(item => ((IWeighingResultItem)item).HasResult);
                        var hasWorkflowBeenFinishedOrInterrupted = areAllSamplesProcessed || areLoadedSamplesCompletelyProcessed;
                        var validationErrors = this.ValidateSolutionItemsTargetData();
                        var preconditionState = this.PreconditionState
                            .ChangeHasWorkflowBeenFinishedOrInterrupted(hasWorkflowBeenFinishedOrInterrupted)
                            .ChangeValidationErrors(validationErrors);
                        this.PreconditionState = preconditionState;

                        AsyncResult<System.Collections.Generic.IEnumerable<DosingWorkflowValidationError>>.NotifyCompleted(onValidated, validationErrors);
                        this.FireStateMachineTriggerAndUpdateState(Trigger.ValidateTargetData);
                    }
                },
                "SolutionWorkflow.ValidateTargetData");
        }

        public bool CanSuspendExecution
        {
            // Suspension is possible outside Processing, while the task is Paused, or while the
            // processor runs an internal adjustment either before moving on or while waiting to
            // move on.
            get
            {
                var substanceProcessorState = _sampleChangerSubstanceProcessor.SubstanceProcessorStatus.State;
                var canSuspendExecution = (_internalWorkflowState != InternalWorkflowState.Processing) ||
                                          (this.ProcessState == TaskProcessState.Paused) ||
                                          (substanceProcessorState == SubstanceProcessorState.ExecutingInternalAdjustmentBeforeMovingToNextVial) ||
                                          (substanceProcessorState == SubstanceProcessorState.ExecutingInternalAdjustmentWhileWaitingToMoveToNextVial);
                return canSuspendExecution;
            }
        }

        public TaskProcessState ProcessState
        {
            get
            {
                return _taskProcessState;
            }

            private set
            {
                // Unchanged values are ignored, so ProcessStateChanged only fires on a real
                // transition.
                if (_taskProcessState == value)
                {
                    return;
                }

                var oldState = _taskProcessState;
                _taskProcessState = value;
                this.FireProcessStateChanged(oldState, value);
            }
        }

        public event EventHandler<StateChangedEventArgs<TaskProcessState>> ProcessStateChanged;

        /// <summary>
        /// Without a live process operation the state is NotAvailable whatever the processor
        /// reports. Otherwise Initial and waiting for resume map to Paused, and every other
        /// processor state maps to Running.
        /// </summary>
        private void UpdateTaskProcessState(SubstanceProcessorState substanceProcessorState)
        {
            if (_sampleChangerProcessOperation == null)
            {
                this.ProcessState = TaskProcessState.NotAvailable;
                return;
            }

            switch (substanceProcessorState)
            {
                case SubstanceProcessorState.Initial:
                case SubstanceProcessorState.WaitingForResumeBeforeMovingToNextVial:
                    this.ProcessState = TaskProcessState.Paused;
                    break;
                default:
                    this.ProcessState = TaskProcessState.Running;
                    break;
            }
        }

        private void FireProcessStateChanged(TaskProcessState oldState, TaskProcessState newState)
        {
            var progressStateChangedEventArgs = new StateChangedEventArgs<TaskProcessState>(oldState, newState);
            this.ProcessStateChanged.Raise(this, progressStateChangedEventArgs);
        }

        /// <summary>
        /// Checks each item, so the same error can appear once per item. An item lacking a solution
        /// weight gives the volume or weight variant depending on the volumetric unit. Solution
        /// methods need a target concentration, and dilution methods need a dilution factor and a
        /// stock concentration. With the volumetric unit, the maximum volume is checked first, and
        /// the minimum only when the maximum passes.
        /// </summary>
        private System.Collections.Generic.List<DosingWorkflowValidationError> ValidateSolutionItemsTargetData()
        {
            var isBalanceVolumeMeasurementUnit = ((ISolutionMethod)_solutionTask.Method).TargetConcentrationUnitType == ConcentrationUnitType.Volumetric;
            var validationErrors = new System.Collections.Generic.List<DosingWorkflowValidationError>();
            foreach (var item in _solutionTask.Items)
            {
                var solutionItem = (ISolutionItem)item;
                if (solutionItem.TargetWeightSolution == null)
                {
                    validationErrors.Add(isBalanceVolumeMeasurementUnit ? DosingWorkflowValidationError.TargetVolumeSolutionUndefined : DosingWorkflowValidationError.TargetWeightSolutionUndefined);
                }

                var method = (ISolutionMethod)_solutionTask.Method;
                if (method.SolutionType == SolutionType.Solution)
                {
                    if (solutionItem.TargetConcentration == null)
                    {
                        validationErrors.Add(DosingWorkflowValidationError.TargetConcentrationUndefined);
                    }
                }
                else
                {
                    if (!solutionItem.DilutionFactor.HasValue)
                    {
                        validationErrors.Add(DosingWorkflowValidationError.DilutionFactorUndefined);
                    }

                    if (_solutionTask.StockSolutionConcentration == null)
                    {
                        validationErrors.Add(DosingWorkflowValidationError.InitialSolutionConcentrationUndefined);
                    }
                }

                if (!string.IsNullOrEmpty(MethodsValidation.ValidateTargetWeightSolute(solutionItem.TargetWeightSolute)))
                {
                    validationErrors.Add(DosingWorkflowValidationError.TargetWeightSoluteTooLow);
                }

                if (isBalanceVolumeMeasurementUnit)
                {
                    if (!string.IsNullOrEmpty(MethodsValidation.ValidateMaxTargetVolumeSolution(solutionItem.TargetWeightSolution, solutionItem.DensityOfSolution)))
                    {
                        validationErrors.Add(DosingWorkflowValidationError.TargetVolumeSolutionExceedsBalanceCapacity);
                    }
                    else if (
                        !string.IsNullOrEmpty(MethodsValidation.ValidateMinTargetVolumeSolution(solutionItem.TargetWeightSolution, solutionItem.DensityOfSolution)))
                    {
                        validationErrors.Add(DosingWorkflowValidationError.TargetVolumeSolutionBelowMinimumValue);
                    }
                }
            }

            return validationErrors;
        }

        /// <summary>
        /// Returns only head-data errors and also stores them as the full validation list,
        /// replacing earlier entries. With no substance data the stored list becomes empty. The
        /// validation target is null outside Preparing.
        /// </summary>
        private System.Collections.Generic.IEnumerable<DosingWorkflowValidationError> ValidateDosingHeadData()
        {
            var currentSubstanceData = _dosingHeadDataProvider.CurrentSubstanceData;
            var validationErrors = new System.Collections.Generic.List<DosingWorkflowValidationError>();

            if (currentSubstanceData != null)
            {
                var additionalValidationErrors = DosingDataValidator.ValidateDosingHeadData(
                    this.ValidationTarget,
                    currentSubstanceData,
                    _dosingHeadDataProvider.LiquidAlgorithmParameterData,
                    _dosingHeadDataProvider.DosingHeadProductionData,
                    _dosingHeadDataProvider.ServiceGeneralVersion,
                    new DosingHeadDataValidator());
                validationErrors.AddRange(additionalValidationErrors);
            }

            var preconditionState = this.PreconditionState.ChangeValidationErrors(validationErrors);
            this.PreconditionState = preconditionState;

            return validationErrors;
        }

        /// <summary>
        /// Combines the system-message check, the sample changer readiness, the target data errors,
        /// the head data errors and the additional checks into one list. That list is stored last
        /// and overwrites the partial list ValidateDosingHeadData stored on the way.
        /// </summary>
        private System.Collections.Generic.IList<DosingWorkflowValidationError> ValidateAllPreconditions()
        {
            var isDosingPossible = !this._systemMessageService.SystemMessages.Any(IsDosingProcessFailedMessage);

            bool isSampleChangerReady;
            // A SpectraException while querying the sample changer is treated as not ready instead
            // of failing validation.
            try
            {
                isSampleChangerReady = _sampleChangerService.IsSampleChangerAvailable && (_sampleChangerService.GetStatus() == SampleChangerStatus.Ok);
            }
            catch (SpectraException)
            {
                isSampleChangerReady = false;
            }

            var validationErrors = this.ValidateSolutionItemsTargetData();

            var dosingHeadDataValidationErrors = this.ValidateDosingHeadData();
            validationErrors.AddRange(dosingHeadDataValidationErrors);

            var additionalPreconditions = this.ValidateAdditionalPreconditions();
            validationErrors.AddRange(additionalPreconditions);

            var preconditionState = this.PreconditionState
                .ChangeIsDosingPossible(isDosingPossible)
                .ChangeIsSampleChangerReady(isSampleChangerReady)
                .ChangeValidationErrors(validationErrors);
            this.PreconditionState = preconditionState;

            return validationErrors;
        }

        /// <summary>
        /// Collects errors for the dosing position and fine adjustment, a missing liquid tolerance
        /// profile and an unavailable pump. When substance data is present, it also converts each
        /// item's volumetric target concentration to gram per gram. A result of 1 or more, such as
        /// 1.2, adds InvalidCalculatedConcentration for that item. A molar unit additionally needs
        /// the head's molar mass.
        /// </summary>
        private System.Collections.Generic.IEnumerable<DosingWorkflowValidationError> ValidateAdditionalPreconditions()
        {
            var validationErrors = new System.Collections.Generic.List<DosingWorkflowValidationError>();
            var baseSolutionMethod = (ISolutionMethod)_solutionTask.Method;

            var isDosingPositionSet = _solutionTask.DosingPosition.HasValue;
            var isVialDetectEnabled = baseSolutionMethod.DosingPositionConfiguration.IsVialDetectEnabled;
            validationErrors.AddRange(DosingDataValidator.ValidateDosingPosition(isDosingPositionSet, isVialDetectEnabled));

            var isVialDetectFineAdjustmentSet = _solutionTask.VialDetectPositionOffset.HasValue;
            var isVialDetectFineAdjustmentEnabled = baseSolutionMethod.DosingPositionConfiguration.IsVialDetectFineAdjustmentEnabled;
            validationErrors.AddRange(DosingDataValidator.ValidateFineAdjustment(isVialDetectFineAdjustmentSet, isVialDetectFineAdjustmentEnabled, isVialDetectEnabled));

            var isLiquidProfileMissing = baseSolutionMethod.LiquidDosingToleranceProfileConfiguration.ToleranceProfile == null;
            if (isLiquidProfileMissing)
            {
                validationErrors.Add(DosingWorkflowValidationError.LiquidToleranceProfileMissing);
            }

            if (!_pumpService.IsPumpAvailable)
            {
                validationErrors.Add(DosingWorkflowValidationError.PumpNotFound);
            }

            // Check calculation validity if necessary.
            var currentSubstanceData = _dosingHeadDataProvider.CurrentSubstanceData;
            if (currentSubstanceData != null)
            {
                foreach (var item in _solutionTask.Items)
                {
                    var solutionItem = (ISolutionItem)item;

                    var molarMassOfSolute = ValueWithPrecision.Create(currentSubstanceData.MolarMass);
                    var molarMassOfSoluteSet = !baseSolutionMethod.IsVolumetricConcentrationUnitMolar || molarMassOfSolute != null;
                    if ((baseSolutionMethod.TargetConcentrationUnitType == ConcentrationUnitType.Volumetric) &&
                        (solutionItem.TargetConcentration != null) && (solutionItem.DensityOfSolution != null) && molarMassOfSoluteSet)
                    {
                        var calculatedConcentration = _concentrationCalculator.CalculateGramPerGramFromVolumetricConcentration(
                            baseSolutionMethod.VolumetricConcentrationUnit,
                            solutionItem.TargetConcentration,
                            solutionItem.DensityOfSolution,
                            molarMassOfSolute);

                        if (calculatedConcentration.Value >= 1)
                        {
                            validationErrors.Add(DosingWorkflowValidationError.InvalidCalculatedConcentration);
                        }
                    }
                }
            }

            return validationErrors;
        }

        /// <summary>
        /// True only for info messages of type DosingProcessFailed. Other message kinds and other
        /// info types do not block dosing.
        /// </summary>
        private static bool IsDosingProcessFailedMessage(BusinessLogic.SystemMessage.SystemMessage systemMessage)
        {
            var infoSystemMessage = systemMessage as InfoSystemMessage;
            if ((infoSystemMessage != null) && infoSystemMessage.InfoSystemMessageType == InfoSystemMessageType.DosingProcessFailed)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Entry actions run inside Fire, including starting a round or validating. Only after that
        /// is the public state rebuilt from the resulting internal state, so listeners see the
        /// outcome of the transition.
        /// </summary>
        private void FireStateMachineTriggerAndUpdateState(Trigger trigger)
        {
            _stateMachine.Fire(trigger);

            var workflowState = this.DetermineSolutionWorkflowState();
            var isProcessing = DetermineIsProcessing(workflowState);
            var solutionWorkflowState = this.WorkflowState.ChangeWorkflowState(workflowState).ChangeIsProcessing(isProcessing);
            this.WorkflowState = solutionWorkflowState;
        }

        /// <summary>
        /// Runs under the lock. It makes the job's item current when dosing and rebuilds the public
        /// state from the reported processor state, position, current sample and paused reason. It
        /// then updates the task process state and notifies the item-change handler once the
        /// workflow is no longer processing.
        /// </summary>
        private void OnSubstanceProcessorStatusChanged(object sender, DataEventArgs<SampleChangerSubstanceProcessorStatus> eventArgs)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                if (_disposed)
                {
                    Logger.Warn("OnSubstanceProcessorStatusChanged: SolutionWorkflow is already disposed. Event is not handled");
                    return;
                }

                var currentSample = this.UpdateCurrentItemAndDetermineCurrentSample(eventArgs.Data.CurrentJobId, eventArgs.Data.State);
                var workflowState = this.DetermineSolutionWorkflowState(eventArgs.Data.State);
                var isProcessing = DetermineIsProcessing(workflowState);

                var solutionWorkflowState = this.WorkflowState.ChangeWorkflowState(workflowState).ChangeIsProcessing(isProcessing)
                    .ChangeSampleChangerPosition(eventArgs.Data.SampleChangerPosition).ChangeCurrentSample(currentSample).ChangePausedReason(eventArgs.Data.PausedReason);
                this.WorkflowState = solutionWorkflowState;

                this.UpdateTaskProcessState(eventArgs.Data.State);

                if (!isProcessing)
                {
                    _itemChangeFinishedHandler.HandleItemChangeFinished();
                }
            }
        }

        /// <summary>
        /// On a time change the complete precondition set is re-evaluated and published.
        /// </summary>
        private void OnDateTimeServiceTimeChanged(object sender, EventArgs e)
        {
            var validationErrors = this.ValidateAllPreconditions();
            this.PreconditionState = this.PreconditionState.ChangeValidationErrors(validationErrors);
        }

        /// <summary>
        /// While dosing with a real job id, the job's item is made current first. The returned
        /// sample number is the 1-based index of the current item. For example, index 2 gives 3,
        /// and an item not found in the list gives 0.
        /// </summary>
        private int UpdateCurrentItemAndDetermineCurrentSample(Guid currentJobId, SubstanceProcessorState substanceProcessorState)
        {
            var areJobsAvailable = currentJobId != Guid.Empty;
            var isDosing = substanceProcessorState == SubstanceProcessorState.Dosing;
            if (areJobsAvailable && isDosing)
            {
                _dosingWorkflowJobManager.EnsureItemOfJobIsCurrent(currentJobId, WorkflowState.Component);
            }

            var currentItem = (ISolutionItem)_solutionTask.CurrentItem;
            var indexOfCurrentItem = _solutionTask.Items.IndexOf(currentItem);
            var currentSample = checked(indexOfCurrentItem + 1);
            return currentSample;
        }

        /// <summary>
        /// Idle states give false and active ones give true. An unknown state throws
        /// NotSupportedException.
        /// </summary>
        private static bool DetermineIsProcessing(SolutionWorkflowState solutionWorkflowState)
        {
            switch (solutionWorkflowState)
            {
                case SolutionWorkflowState.EnteringTargetData:
                case SolutionWorkflowState.Preparing:
                case SolutionWorkflowState.Paused:
                    return false;

                case SolutionWorkflowState.MovingSampleChanger:
                case SolutionWorkflowState.DosingSubstance:
                case SolutionWorkflowState.Pausing:
                    return true;

                default:
                    throw new NotSupportedException(StringHelper.Format("Value {0} of {1} is not yet supported.", solutionWorkflowState, typeof(SolutionWorkflowState)));
            }
        }

        /// <summary>
        /// Without a reported processor state, the processor's current status is read when needed.
        /// </summary>
        private SolutionWorkflowState DetermineSolutionWorkflowState()
        {
            var solutionWorkflowState = this.DetermineSolutionWorkflowState(null);
            return solutionWorkflowState;
        }

        /// <summary>
        /// EnteringTargetData and Preparing map one to one. Processing is refined from the
        /// processor state passed in, or from the current status when none is passed.
        /// </summary>
        private SolutionWorkflowState DetermineSolutionWorkflowState(SubstanceProcessorState? substanceProcessorState)
        {
            SolutionWorkflowState solutionWorkflowState;
            switch (_internalWorkflowState)
            {
                case InternalWorkflowState.EnteringTargetData:
                    solutionWorkflowState = SolutionWorkflowState.EnteringTargetData;
                    break;

                case InternalWorkflowState.Preparing:
                    solutionWorkflowState = SolutionWorkflowState.Preparing;
                    break;

                case InternalWorkflowState.Processing:
                    substanceProcessorState = substanceProcessorState ?? _sampleChangerSubstanceProcessor.SubstanceProcessorStatus.State;
                    solutionWorkflowState = GetWorkflowStateFromSubstanceProcessorState(substanceProcessorState.Value, this.WorkflowState.WorkflowState);
                    break;

                default:
                    throw new NotSupportedException(StringHelper.Format("Value {0} of {1} is not yet supported.", _internalWorkflowState, typeof(InternalWorkflowState)));
            }

            return solutionWorkflowState;
        }

        /// <summary>
        /// Initial keeps the existing public state. Waiting for resume, including an adjustment
        /// during the wait, maps to Paused. A pending pause maps to Pausing. Moving or adjusting
        /// before the move maps to MovingSampleChanger. Dosing maps to DosingSubstance.
        /// </summary>
        private static SolutionWorkflowState GetWorkflowStateFromSubstanceProcessorState(SubstanceProcessorState substanceProcessorState, SolutionWorkflowState currentSolutionWorkflowState)
        {
            SolutionWorkflowState solutionWorkflowState;
            switch (substanceProcessorState)
            {
                case SubstanceProcessorState.Initial:
                    solutionWorkflowState = currentSolutionWorkflowState;
                    break;

                case SubstanceProcessorState.WaitingForResumeBeforeMovingToNextVial:
                case SubstanceProcessorState.ExecutingInternalAdjustmentWhileWaitingToMoveToNextVial:
                    solutionWorkflowState = SolutionWorkflowState.Paused;
                    break;

                case SubstanceProcessorState.PausePendingAfterMove:
                case SubstanceProcessorState.PausePendingAfterDosing:
                    solutionWorkflowState = SolutionWorkflowState.Pausing;
                    break;

                case SubstanceProcessorState.MovingToVial:
                case SubstanceProcessorState.ExecutingInternalAdjustmentBeforeMovingToNextVial:
                    solutionWorkflowState = SolutionWorkflowState.MovingSampleChanger;
                    break;

                case SubstanceProcessorState.Dosing:
                    solutionWorkflowState = SolutionWorkflowState.DosingSubstance;
                    break;

                default:
                    throw new NotSupportedException(StringHelper.Format("Value {0} of {1} is not yet supported.", substanceProcessorState, typeof(SubstanceProcessorState)));
            }

            return solutionWorkflowState;
        }

        /// <summary>
        /// Takes and clears the deferred update in one step, so it is read at most once. Both a
        /// type and a non-empty id are required for the read.
        /// </summary>
        private void ReadUpdatedDosingHead()
        {
            var updatedDosingHeadType = _updatedDosingHeadType;
            var updatedDosingHeadId = _updatedDosingHeadId;
            _updatedDosingHeadType = null;
            _updatedDosingHeadId = Guid.Empty;
            if (updatedDosingHeadType.HasValue && (updatedDosingHeadId != Guid.Empty))
            {
                this.ReadUpdatedDosingHead(updatedDosingHeadType.Value, updatedDosingHeadId);
            }
        }

        /// <summary>
        /// A change of the current item copies head data onto the new item. Measuring permission
        /// and, after a method change, the head-data validation errors are refreshed. The finished
        /// flag is set when all samples are done. The sample count, quick states and spillover
        /// positions are always rebuilt and published.
        /// </summary>
        private void OnSolutionTaskPropertyChanged(object sender, PropertyChangedEventArgs eventArgs)
        {
            if (_solutionTask.IsDisposed)
            {
                return;
            }

            if (eventArgs.IsPropertyNotified("CurrentItem"))
            {
                this.UpdateSolutionItemWithDataFromDosingHeadIfNeeded();
            }

            var preconditionState = this.PreconditionState;

            if (eventArgs.IsPropertyNotified("IsMeasuringAllowed"))
            {
                preconditionState = this.PreconditionState.ChangeIsMeasuringAllowed(_solutionTask.IsMeasuringAllowed);
            }

            if (eventArgs.IsPropertyNotified("Method"))
            {
                var validationErrors = this.ValidateDosingHeadData();
                preconditionState = this.PreconditionState.ChangeValidationErrors(validationErrors);
            }

            var areAllSamplesProcessed = this.AreAllSamplesProcessed();
            if (areAllSamplesProcessed)
            {
                preconditionState = preconditionState.ChangeHasWorkflowBeenFinishedOrInterrupted(true);
            }

            var numberOfSamples = this.GetNumberOfSamples();
            var itemOnSampleChangerQuickStates = this.GetItemOnSampleChangerQuickStates(this.WorkflowState.Component);
            var spilloverRiskSamplePositions = this.GetSpilloverRiskSamplePositions();
            var workflowState = this.WorkflowState
                .ChangeNumberOfSamples(numberOfSamples)
                .ChangeItemOnSampleChangerQuickStates(itemOnSampleChangerQuickStates)
                .ChangeSpilloverRiskSamplePositions(spilloverRiskSamplePositions);
            this.WorkflowState = workflowState;
            this.PreconditionState = preconditionState;
        }

        /// <summary>
        /// Quick-state changes of an item rebuild the per-position quick states. An exclusion can
        /// complete the set of samples, so it can set the finished flag.
        /// </summary>
        private void OnSolutionTaskPropertyOfItemChanged(object sender, PropertyChangedEventArgs eventArgs)
        {
            if (_solutionTask.IsDisposed)
            {
                return;
            }

            if (eventArgs.IsPropertyNotified("QuickState"))
            {
                var itemOnSampleChangerQuickStates = this.GetItemOnSampleChangerQuickStates(this.WorkflowState.Component);
                var workflowState = this.WorkflowState.ChangeItemOnSampleChangerQuickStates(itemOnSampleChangerQuickStates);
                this.WorkflowState = workflowState;
            }

            if (eventArgs.IsPropertyNotified("Excluded"))
            {
                var areAllSamplesProcessed = this.AreAllSamplesProcessed();
                if (areAllSamplesProcessed)
                {
                    this.PreconditionState = this.PreconditionState.ChangeHasWorkflowBeenFinishedOrInterrupted(true);
                }
            }
        }

        /// <summary>
        /// Predefined methods count item templates and other methods use the NumberOfSamples
        /// setting.
        /// </summary>
        private int GetNumberOfSamples()
        {
            int numberOfSamples;
            var solutionMethod = (ISolutionMethod)_solutionTask.Method;
            if (solutionMethod.PredefinedItems)
            {
                numberOfSamples = solutionMethod.ItemTemplates.Count;
            }
            else
            {
                numberOfSamples = solutionMethod.NumberOfSamples;
            }

            return numberOfSamples;
        }

        /// <summary>
        /// Keyed by sample position, so every item the job manager reports as on the sample changer
        /// must have a position. Two such items with the same position make ToDictionary throw.
        /// </summary>
        private System.Collections.Generic.IDictionary<int, ItemOnSampleChangerQuickState> GetItemOnSampleChangerQuickStates(Component component)
        {
            var itemOnSampleChangerQuickStates = _solutionTask.Items
                .Cast<ISolutionItem>()
                .Where(item => _dosingWorkflowJobManager.IsItemOnSampleChanger((IInternalDosingItem)item))
                .ToDictionary(item => ((ISampleChangerItem)item).SamplePosition.Value, item => GetItemOnSampleChangerQuickState(item, component));

            return itemOnSampleChangerQuickStates;
        }

        /// <summary>
        /// On the second component, an item with a result but no second weighing result is shown as
        /// Intermediate instead of Ok or Undefined. Excluded and NotOk are reported unchanged. An
        /// unknown quick state throws.
        /// </summary>
        private static ItemOnSampleChangerQuickState GetItemOnSampleChangerQuickState(ISolutionItem solutionItem, Component component)
        {
            var isIntermediateResult = solutionItem.HasResult && (solutionItem.ResultOfSecondWeighingStep == null) && (component == Component.SecondComponent);
            var quickState = solutionItem.QuickState;
            switch (quickState)
            {
                case Methods.Fundamentals.QuickState.Excluded:
                    return ItemOnSampleChangerQuickState.Excluded;
                case Methods.Fundamentals.QuickState.NotOk:
                    return ItemOnSampleChangerQuickState.NotOk;
                case Methods.Fundamentals.QuickState.Undefined:
                    if (!isIntermediateResult)
                    {
                        return ItemOnSampleChangerQuickState.Undefined;
                    }

                    return ItemOnSampleChangerQuickState.Intermediate;
                case Methods.Fundamentals.QuickState.Ok:
                    if (!isIntermediateResult)
                    {
                        return ItemOnSampleChangerQuickState.Ok;
                    }

                    return ItemOnSampleChangerQuickState.Intermediate;
                default:
                    throw new InvalidOperationException("Unexpected quick state " + quickState);
            }
        }

        private System.Collections.Generic.IEnumerable<int> GetSpilloverRiskSamplePositions()
        {
            var spilloverRiskSamplePositions = this.GetSpilloverRiskItems().Select(item => item.SamplePosition.Value);

            return spilloverRiskSamplePositions;
        }

        /// <summary>
        /// Items at spillover risk are those with detected spillover that are not excluded and are
        /// still on the sample changer.
        /// </summary>
        private System.Collections.Generic.IEnumerable<ISolutionItem> GetSpilloverRiskItems()
        {
            return _solutionTask.Items.Cast<ISolutionItem>().Where(item => item.IsSpilloverDetected && !item.Excluded && _dosingWorkflowJobManager.IsItemOnSampleChanger((IInternalDosingItem)item));
        }

        /// <summary>
        /// Excludes every item currently at spillover risk in one task call, with the spillover
        /// exclusion comment key. The callback is faulted when the workflow is disposed.
        /// </summary>
        public void ExcludeItemsWithSpilloverRisk(AsyncCallback onExcluded)
        {
            BlUtilities.Task.QueueBusinessTask(
                () =>
                {
                    using (new LockScope(ServiceLock.Instance))
                    {
                        if (_disposed)
                        {
                            Logger.Warn("ExcludeItemsWithSpilloverRisk: SolutionWorkflow is already disposed. Execution of method is discontinued.");
                            AsyncResult.NotifyFaulted(onExcluded, new SpectraOperationRefusedException("ExcludeItemsWithSpilloverRisk: SolutionWorkflow is already disposed"));
                            return;
                        }

                        var itemsToExclude = this.GetSpilloverRiskItems().Cast<IWeighingResultItem>().ToList();
                        _solutionTask.ExcludeItems(itemsToExclude, onExcluded, "{WeighingItemExclusionCommentSpilloverRisk}");
                    }
                },
                "SolutionWorkflow.ExcludeItemsWithSpilloverRisk");
        }

        /// <summary>
        /// Takes effect the next time AttachDosingHead is evaluated in Preparing.
        /// </summary>
        public void UpdateIsAutomaticProceedAllowed(bool isAllowed)
        {
            _isAutomaticProceedAllowed = isAllowed;
        }

        /// <summary>
        /// Forwards subscriptions straight to the substance processor, so the sender seen by
        /// handlers comes from the processor.
        /// </summary>
        public event EventHandler<StateChangedEventArgs<DosingProcessState>> DosingProcessStateChanged
        {
            add
            {
                value.ThrowIfNull("value");
                _sampleChangerSubstanceProcessor.DosingProcessStateChanged += value;
            }

            remove
            {
                value.ThrowIfNull("value");
                _sampleChangerSubstanceProcessor.DosingProcessStateChanged -= value;
            }
        }

        public DosingProcessState DosingProcessState => _sampleChangerSubstanceProcessor.DosingProcessState;

        public DosingHeadConnectionStatus ConnectionStatus => _dosingHeadDataProvider.ConnectionStatus;

        /// <summary>
        /// Forwards subscriptions straight to the dosing head data provider.
        /// </summary>
        public event EventHandler<DataEventArgs<DosingHeadConnectionStatus>> ConnectionStatusChanged
        {
            add
            {
                value.ThrowIfNull("value");
                _dosingHeadDataProvider.ConnectionStatusChanged += value;
            }

            remove
            {
                value.ThrowIfNull("value");
                _dosingHeadDataProvider.ConnectionStatusChanged -= value;
            }
        }

        public DosingHeadSubstanceData CurrentSubstanceData => _dosingHeadDataProvider.CurrentSubstanceData;

        /// <summary>
        /// Forwards subscriptions straight to the dosing head data provider.
        /// </summary>
        public event EventHandler<DataEventArgs<DosingHeadSubstanceData>> CurrentSubstanceDataChanged
        {
            add
            {
                value.ThrowIfNull("value");
                _dosingHeadDataProvider.CurrentSubstanceDataChanged += value;
            }

            remove
            {
                value.ThrowIfNull("value");
                _dosingHeadDataProvider.CurrentSubstanceDataChanged -= value;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Sets _disposed first so queued tasks and callbacks that take the lock afterwards abandon
        /// their work. It unsubscribes all handlers, stops any running process operation and then
        /// disposes the substance processor and the dosing head data provider. A second call does
        /// nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                _disposed = true;

                _dateTimeService.TimeChanged -= OnDateTimeServiceTimeChanged;

                this._sampleChangerProcessOperation.WhenNotNull(operation => operation.Stop());
                _sampleChangerProcessOperation = null;

                _sampleChangerSubstanceProcessor.SubstanceProcessorStatusChanged -= OnSubstanceProcessorStatusChanged;
                _solutionTask.PropertyChanged -= OnSolutionTaskPropertyChanged;
                ((IInternalWeighingTask)_solutionTask).PropertyOfItemChanged -= OnSolutionTaskPropertyOfItemChanged;

                ((IDisposable)_sampleChangerSubstanceProcessor).Dispose();
                ((IDisposable)_dosingHeadDataProvider).Dispose();
            }
        }

        /// <summary>
        /// States of the Stateless machine; the public SolutionWorkflowState refines Processing
        /// further.
        /// </summary>
        private enum InternalWorkflowState
        {
            EnteringTargetData,
            Preparing,
            Processing
        }

        /// <summary>
        /// Triggers fired through FireStateMachineTriggerAndUpdateState. Which state accepts which
        /// trigger is set in InitializeStateMachine.
        /// </summary>
        private enum Trigger
        {
            ValidateTargetData,
            StartProcessing,
            ProcessingFinished,
            AttachDosingHead
        }
    }
}
