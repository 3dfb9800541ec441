/*
 * Drives one solution weighing item through two parts. The solute is dosed by a head, or weighed
 * by hand after taring, and the solvent is then dosed with a liquid head. A Stateless state
 * machine runs the steps, and its entry actions start dosing, taring and weight capture. Public
 * calls and process callbacks fire triggers as worker tasks inside the service lock, and each task
 * first checks the disposed flag. The State setter maps each state to a SolutionPart, which picks
 * the target weight, the substance name and which head data is copied into the item. Validation
 * errors, measuring permission and head-type fit live in an immutable precondition state that is
 * replaced and announced on every change.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Solution
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using Base.Events;
    using Base.Helpers;
    using Base.Progress;
    using Base.Threading;
    using BusinessLogic.Balance;
    using BusinessLogic.Dosing.Configuration;
    using BusinessLogic.Dosing.DosingHead;
    using BusinessLogic.EnvironmentAwareness;
    using BusinessLogic.Methods.Fundamentals;
    using BusinessLogic.Methods.Fundamentals.Dosing;
    using BusinessLogic.Methods.SimpleFormulation;
    using BusinessLogic.Processes.Factories;
    using BusinessLogic.Rfid.TagData;
    using BusinessLogic.SystemMessage;
    using BusinessLogic.Time;
    using Devices.Loadcell;
    using Devices.MtRpc.Adjustment;
    using Devices.Utilities;
    using log4net;
    using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
    using Spectra.BaseFramework;
    using Stateless;
    using AsyncCallback = Base.Threading.AsyncCallback;
    using IWorker = Spectra.BaseFramework.Threading.IWorker;
    using Weight = Devices.Utilities.Weight;

    /// <summary>
    /// Class that contains workflow related data for dosing process.
    /// An instance of this class is created for each weighing item in solution.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    internal class SolutionWeighingItemWorkflow : ISolutionWeighingItemWorkflow, IInternalWeighingItemWorkflow
    {
        #region Constants, Enums

        private const SolutionWeighingItemWorkflowState EntryState = SolutionWeighingItemWorkflowState.WaitingForSettingsConfirmation;
        private static readonly ILog Logger = LogManager.GetLogger(typeof(SolutionWeighingItemWorkflow));

        #endregion

        #region Fields

        private readonly ISolutionTask _task;
        /// <summary>
        /// Called after a finished item change; finish handlers call it only for excluded items,
        /// while solvent completion and spillover cancellation call it unconditionally.
        /// </summary>
        private readonly IItemChangeFinishedHandler _itemChangeFinishedHandler;
        /// <summary>
        /// Every trigger is fired as a task on this worker. Per the constructor's contract it runs
        /// on the main thread, which keeps transitions in the order they were requested.
        /// </summary>
        private readonly IWorker _worker;
        private readonly IDosingStepExecutor _dosingStepExecutor;
        private readonly IEnvironmentAwareWeighingService _environmentAwareWeighingService;
        private readonly ISystemMessageService _systemMessageService;
        private readonly IConcentrationCalculator _concentrationCalculator;
        private readonly IDosingHeadDataValidator _dosingHeadDataValidator;
        private readonly IDateTimeService _dateTimeService;

        /// <summary>
        /// Backing field for State. It is written only by the State setter, which the state machine
        /// uses as its external storage.
        /// </summary>
        private SolutionWeighingItemWorkflowState _workflowState;
        /// <summary>
        /// Last solution item accepted by UpdateCurrentItem. It is null until the first item
        /// arrives, and the exclusion checks treat null as not excluded.
        /// </summary>
        private ISolutionItem _solutionItem;
        private ReadDosingHeadDataResult _readDosingHeadDataResult;

        /// <summary>
        /// The Stateless machine reads and writes State through accessors, so every transition
        /// passes through the State setter with its logging and SolutionPart update.
        /// </summary>
        private readonly StateMachine<SolutionWeighingItemWorkflowState, Trigger> _stateMachine;
        /// <summary>
        /// Parameterised Start trigger. It carries the validation-failed callback into entry
        /// actions such as StartDosing, CaptureSoluteWeight and
        /// ValidateAndStartTaringForManualSoluteWeighing.
        /// </summary>
        private StateMachine<SolutionWeighingItemWorkflowState, Trigger>.TriggerWithParameters<Action<object>>
            _startTrigger;

        /// <summary>
        /// Trigger used when the user continues after a spillover warning. Its entry action in
        /// SolventDosing starts dosing without repeating the spillover check.
        /// </summary>
        private StateMachine<SolutionWeighingItemWorkflowState, Trigger>.TriggerWithParameters<Action<object>>
            _spilloverConfirmedTrigger;

        /// <summary>
        /// Set from outside through UpdateAutomaticProceedAllowed and combined with the startup
        /// flag in IsAutomaticProceedAllowed.
        /// </summary>
        private bool _isAutomaticProceedAllowed = true;
        /// <summary>
        /// True for the first task after system start. It blocks automatic solvent dosing on head
        /// attach until InvalidateChosenDosingHead clears it.
        /// </summary>
        private bool _isAutomaticProceedPreventedByStartup;

        /// <summary>
        /// Taring progress for manual solute weighing. It is reset to NotTared on entry into
        /// settings confirmation or container-placed confirmation, and it is read by the
        /// HeadAttached transition, the SolutionPart mapping and the go-to-next check.
        /// </summary>
        private ManualWeighingTaringState _manualWeighingContainerPlacedAndTareState =
            ManualWeighingTaringState.NotTared;

        /// <summary>
        /// Volatile so that the flag set in Dispose is seen by worker tasks and process callbacks
        /// that run later and check it before touching the state machine.
        /// </summary>
        private volatile bool _disposed;

        /// <summary>
        /// Starting precondition state with an empty error list. It is never changed in place; its
        /// Change methods return new instances that go through the PreconditionState setter.
        /// </summary>
        private DosingWorkflowPreconditionState _preconditionState =
            new DosingWorkflowPreconditionState(
                false,
                new List<DosingWorkflowValidationError>(),
                true,
                true,
                false,
                true);

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SolutionWeighingItemWorkflow"/> class.
        /// </summary>
        /// <param name="task">
        /// A solution task instance that serves as a container for common
        /// dosing workflow objects.
        /// </param>
        /// <param name="worker">
        /// A worker that is associated to a main thread and thus guarantees that all tasks scheduled
        /// in the main thread are also called in the main thread.
        /// </param>
        /// <param name="dosingStepExecutor">A dosing step executor. It is disposed when this workflow is disposed.</param>
        /// <param name="dosingProcessStateProvider">The dosing process state provider.</param>
        /// <param name="dosingHeadDataValidator">dosingHeadDataValidator.</param>
        /// <param name="environmentAwareWeighingService">environmentAwareWeighingService.</param>
        /// <param name="systemMessageService">systemMessageService.</param>
        /// <param name="concentrationCalculator"> Used to calculate volumetric concentration to weighing concentration.</param>
        /// <param name="dateTimeService">A system date and time service.</param>
        /// <param name="itemChangeFinishedHandler">Used to handle item change that occurred after successfully finished reweigh check weighing.</param>
        /// <param name="isFirstTaskAfterStartup">Indicates if this workflow is for a task of the first plan after system start.</param>
        public SolutionWeighingItemWorkflow(
            ISolutionTask task,
            IWorker worker,
            IDosingStepExecutor dosingStepExecutor,
            IDosingProcessStateProviderWithStaticChargeDetectedResponseHandler dosingProcessStateProvider,
            IDosingHeadDataValidator dosingHeadDataValidator,
            IEnvironmentAwareWeighingService environmentAwareWeighingService,
            ISystemMessageService systemMessageService,
            IConcentrationCalculator concentrationCalculator,
            IDateTimeService dateTimeService,
            IItemChangeFinishedHandler itemChangeFinishedHandler,
            bool isFirstTaskAfterStartup)
        {
            // Each dependency is null-checked before any event is subscribed, so a bad argument
            // fails before handlers are attached.
            _task = task.ThrowIfNull("task");
            _itemChangeFinishedHandler = itemChangeFinishedHandler.ThrowIfNull("itemChangeFinishedHandler");
            _worker = worker.ThrowIfNull("worker");
            _dosingStepExecutor = dosingStepExecutor.ThrowIfNull("dosingStepExecutor");
            DosingProcessStateProvider = dosingProcessStateProvider.ThrowIfNull("dosingProcessStateProvider");
            _dosingHeadDataValidator = dosingHeadDataValidator.ThrowIfNull("dosingHeadDataValidator");
            _environmentAwareWeighingService =
                environmentAwareWeighingService.ThrowIfNull("environmentAwareWeighingService");
            _systemMessageService = systemMessageService.ThrowIfNull("systemMessageService");

            // The task is subscribed before IsMeasuringAllowed is first read, so a change between
            // the read and the subscription is not lost.
            _task.PropertyChanged += OnTaskPropertyChanged;
            UpdateIsMeasuringAllowed();

            _isAutomaticProceedPreventedByStartup = isFirstTaskAfterStartup;

            _concentrationCalculator = concentrationCalculator.ThrowIfNull("concentrationCalculator");
            _dateTimeService = dateTimeService.ThrowIfNull("dateTimeService");
            _dateTimeService.TimeChanged += OnDateTimeServiceTimeChanged;
            _dosingStepExecutor.StateChanged += OnDosingStepExecutorStateChanged;
            _dosingStepExecutor.DosingHeadConnected += OnDosingStepExecutorDosingHeadConnected;
            // The executor calls this handler to get the current validation errors. Each call also
            // replaces PreconditionState, so listeners see the same list the executor acts on.
            _dosingStepExecutor.SetValidationHandler(() =>
                {
                    IEnumerable<DosingWorkflowValidationError> newValidationErrors = Validate();
                    PreconditionState = PreconditionState.ChangeValidationErrors(newValidationErrors);
                    return PreconditionState.ValidationErrors;
                });
            // The initial read passes false for isNewHeadInserted. A successful read therefore
            // updates item data and the head-type flag but fires no HeadAttached trigger.
            _dosingStepExecutor.ReadInitialDosingHeadData(
                result => { HandleReadDosingHeadDataResult(result, false); });

            // With State as the external store, each transition runs the State setter, which logs
            // the change, updates SolutionPart and raises StateChanged.
            _stateMachine = new StateMachine<SolutionWeighingItemWorkflowState, Trigger>(
                () => State,
                state => State = state);
            InitStateMachine();

            // Decided once from the method. The dynamic transitions, head-type checks and
            // substance-name choice branch on it for the life of the workflow.
            IsManualSolute =
                ((ISolutionMethod)_task.Method).SoluteWeightSource == SoluteWeightSource.Manual;
        }

        #endregion

        #region ISolutionWeighingItemWorkflow

        /// <see cref="ISolutionWeighingItemWorkflow.IsManualSolute"/>
        public bool IsManualSolute { get; private set; }

        /// <see cref="ISolutionWeighingItemWorkflow.IsManualSoluteTaring"/>
        public bool IsManualSoluteTaring =>
            _manualWeighingContainerPlacedAndTareState == ManualWeighingTaringState.Taring;

        /// <see cref="ISolutionWeighingItemWorkflow.CancelCurrentItem"/>
        public void CancelCurrentItem(AsyncCallback onCanceled)
        {
            // Trigger and exclusion run together in one worker task under the service lock, so no
            // other workflow task can interleave between them.
            _worker.DoTask(() =>
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    if (_disposed)
                    {
                        Logger.Warn(
                            $"{nameof(CancelCurrentItem)}: {nameof(SolutionWeighingItemWorkflow)} is already disposed. Item is not excluded.");

                        // The callback is told of the fault so that a caller waiting for the
                        // cancellation is not left hanging once the workflow is gone.
                        AsyncResult.NotifyFaulted(onCanceled,
                            new Spectra.BaseFramework.Exceptions.SpectraOperationFailedException(
                                $"{nameof(CancelCurrentItem)}: {nameof(SolutionWeighingItemWorkflow)} is already disposed. Item is not excluded."));
                        return;
                    }

                    // Fired directly, not through StateMachineFire, because this code already runs
                    // as a worker task inside the lock. In WaitingForSettingsConfirmation this
                    // trigger is not configured and is only logged by the unhandled-trigger
                    // handler.
                    _stateMachine.Fire(Trigger.CancelItemWorkflow);
                    // The item is excluded only if it already has a result; onCanceled receives
                    // the outcome.
                    _task.ExcludeCurrentItemIfHasResult(onCanceled, "{WeighingItemExclusionCommentDosingCanceled}");
                }
            });
        }

        /// <see cref="ISolutionWeighingItemWorkflow.IsCancelCurrentItemAvailable"/>
        public bool IsCancelCurrentItemAvailable
        {
            get
            {
                // True only between the two weighing steps, when the solute result exists and the
                // solvent result does not. Example: after solute dosing has stored its result and
                // before solvent dosing has, cancelling is offered; after both, it is not.
                var result = _solutionItem.Result != null &&
                             _solutionItem.ResultOfSecondWeighingStep == null;

                return result;
            }
        }

        #endregion

        #region ISolutionWeighingItemWorkflow - StateManagement
        
        /// <summary>
        /// Builds the transition table. A trigger that a state neither permits nor ignores goes to
        /// StateMachineOnUnhandledTrigger, which only logs it. A stray trigger such as HeadAttached
        /// during SoluteDosing therefore leaves the state unchanged.
        /// </summary>
        private void InitStateMachine()
        {
            // Both parameterised triggers must exist before Configure refers to them in
            // OnEntryFrom and before they are fired with a callback.
            _startTrigger = new StateMachine<SolutionWeighingItemWorkflowState, Trigger>.TriggerWithParameters<Action<object>>(Trigger.Start);
            _spilloverConfirmedTrigger = new StateMachine<SolutionWeighingItemWorkflowState, Trigger>.TriggerWithParameters<Action<object>>(Trigger.SpilloverConfirmed);

            // State property is implemented explicitly and does not validate the state. Therefore ensure correct internal state here.
            State = SolutionWeighingItemWorkflowState.WaitingForSettingsConfirmation;

            // Registering an unhandled-trigger handler replaces Stateless's default of throwing. A
            // trigger fired in a state that does not accept it, or whose guard fails, is logged
            // and ignored.
            _stateMachine.OnTransitioned(StateMachineOnTransitioned);
            _stateMachine.OnUnhandledTrigger(StateMachineOnUnhandledTrigger);

            // Entering this state after any Cancel or CancelItemWorkflow forgets earlier taring,
            // so each manual solute weighing tares anew.
            _stateMachine.Configure(SolutionWeighingItemWorkflowState.WaitingForSettingsConfirmation)
                .OnEntry(ResetTaringStateForManualSoluteWeighing)
                .PermitDynamic(Trigger.SettingsConfirmed,
                    () =>
                    {
                        // Four outcomes. A manual solute with a head connected goes to
                        // container-placed confirmation, and without a head it waits for the
                        // solvent head. A dosed solute with a head goes to start solute dosing,
                        // and without a head it waits for the solute head.
                        return IsManualSolute
                            ? _dosingStepExecutor.ConnectionStatus.IsDosingHeadConnected
                                ? SolutionWeighingItemWorkflowState.WaitingForManualWeighingContainerPlacedConfirmation
                                : SolutionWeighingItemWorkflowState.WaitingForSolventHead
                            : _dosingStepExecutor.ConnectionStatus.IsDosingHeadConnected
                                ? SolutionWeighingItemWorkflowState.WaitingForStartSoluteDosing
                                : SolutionWeighingItemWorkflowState.WaitingForSoluteHead;
                    })
                .Permit(Trigger.CurrentItemChanged, SolutionWeighingItemWorkflowState.InitialWorkflowStateEvaluation)
                .Ignore(Trigger.HeadAttached)
                .Ignore(Trigger.HeadRemoved);

            // Each waiting state re-validates and recomputes the head-type flag on entry, so the
            // precondition state matches the head now required.
            _stateMachine.Configure(SolutionWeighingItemWorkflowState.WaitingForSoluteHead)
                .OnEntry(ValidateAndUpdateRequiredHeadTypeConnectedState)
                .Permit(Trigger.HeadAttached, SolutionWeighingItemWorkflowState.WaitingForStartSoluteDosing)
                .Permit(Trigger.CurrentItemChanged, SolutionWeighingItemWorkflowState.InitialWorkflowStateEvaluation)
                .Permit(Trigger.Cancel, SolutionWeighingItemWorkflowState.WaitingForSettingsConfirmation)
                .Permit(Trigger.CancelItemWorkflow, SolutionWeighingItemWorkflowState.WaitingForSettingsConfirmation);

            // Removing the head falls back to waiting for the solute head. Start enters
            // SoluteDosing and passes its callback to StartDosing.
            _stateMachine.Configure(SolutionWeighingItemWorkflowState.WaitingForStartSoluteDosing)
                .OnEntry(ValidateAndUpdateRequiredHeadTypeConnectedState)
                .Permit(Trigger.Start, SolutionWeighingItemWorkflowState.SoluteDosing)
                .Permit(Trigger.HeadRemoved, SolutionWeighingItemWorkflowState.WaitingForSoluteHead)
                .Permit(Trigger.CurrentItemChanged, SolutionWeighingItemWorkflowState.InitialWorkflowStateEvaluation)
                .Permit(Trigger.Cancel, SolutionWeighingItemWorkflowState.WaitingForSettingsConfirmation)
                .Permit(Trigger.CancelItemWorkflow, SolutionWeighingItemWorkflowState.WaitingForSettingsConfirmation)
                .Ignore(Trigger.HeadAttached);

            // Only entry through the Start trigger starts dosing. After a stored result,
            // WaitForSolventHead moves on; a failed precondition check returns to
            // WaitingForStartSoluteDosing.
            _stateMachine.Configure(SolutionWeighingItemWorkflowState.SoluteDosing)
                .OnEntryFrom(_startTrigger, StartDosing)
                .Permit(Trigger.ValidationFailed, SolutionWeighingItemWorkflowState.WaitingForStartSoluteDosing)
                .Permit(Trigger.WaitForSolventHead, SolutionWeighingItemWorkflowState.WaitingForSolventHead)
                .Permit(Trigger.Cancel, SolutionWeighingItemWorkflowState.WaitingForSettingsConfirmation)
                .Permit(Trigger.CancelItemWorkflow, SolutionWeighingItemWorkflowState.WaitingForSettingsConfirmation);

            // On head attach, a dosed solute, or a manual solute that already has a result, goes
            // straight to solvent dosing when automatic proceed is allowed, and otherwise to
            // waiting for start. A manual solute without a result goes to weight capture if
            // already tared, and otherwise to container-placed confirmation.
            _stateMachine.Configure(SolutionWeighingItemWorkflowState.WaitingForSolventHead)
                .OnEntry(ValidateAndUpdateRequiredHeadTypeConnectedState)
                .PermitDynamic(Trigger.HeadAttached,
                    () =>
                    {
                        return !IsManualSolute || HasSoluteResult
                            ? IsAutomaticProceedAllowed
                                ? SolutionWeighingItemWorkflowState.SolventDosing
                                : SolutionWeighingItemWorkflowState.WaitingForStartSolventDosing
                            : _manualWeighingContainerPlacedAndTareState == ManualWeighingTaringState.Tared
                                ? SolutionWeighingItemWorkflowState.WaitingForSoluteWeightCapture
                                : SolutionWeighingItemWorkflowState
                                    .WaitingForManualWeighingContainerPlacedConfirmation;
                    })
                .Permit(Trigger.CurrentItemChanged, SolutionWeighingItemWorkflowState.InitialWorkflowStateEvaluation)
                .PermitReentry(Trigger.Cancel)
                .Permit(Trigger.CancelItemWorkflow, SolutionWeighingItemWorkflowState.WaitingForSettingsConfirmation)
                .Ignore(Trigger.HeadRemoved);

            // HeadAttached leads to solvent dosing only while automatic proceed is allowed.
            // Otherwise the guard rejects the trigger and the state stays.
            _stateMachine.Configure(SolutionWeighingItemWorkflowState.WaitingForStartSolventDosing)
                .OnEntry(ValidateAndUpdateRequiredHeadTypeConnectedState)
                .Permit(Trigger.Start, SolutionWeighingItemWorkflowState.SolventDosing)
                .PermitIf(Trigger.HeadAttached,
                    SolutionWeighingItemWorkflowState.SolventDosing,
                    () => IsAutomaticProceedAllowed)
                .Permit(Trigger.HeadRemoved, SolutionWeighingItemWorkflowState.WaitingForSolventHead)
                .Permit(Trigger.CurrentItemChanged, SolutionWeighingItemWorkflowState.InitialWorkflowStateEvaluation)
                .PermitReentry(Trigger.Cancel)
                .Permit(Trigger.CancelItemWorkflow, SolutionWeighingItemWorkflowState.WaitingForSettingsConfirmation);

            // There are three ways in. Automatic entry on head attach passes no callback, so
            // validation errors are not reported; user Start includes the spillover check;
            // continuing after a spillover warning skips it. Cancel returns only to
            // WaitingForStartSolventDosing, and CurrentItemChanged is ignored while solvent dosing
            // runs.
            _stateMachine.Configure(SolutionWeighingItemWorkflowState.SolventDosing)
                .OnEntryFrom(Trigger.HeadAttached, () => StartSolventDosingWithSpilloverDetection(validationFailedCallback: null))
                .OnEntryFrom(_startTrigger, StartSolventDosingWithSpilloverDetection)
                .OnEntryFrom(_spilloverConfirmedTrigger, StartDosing)
                .Permit(Trigger.ValidationFailed, SolutionWeighingItemWorkflowState.WaitingForStartSolventDosing)
                .Permit(Trigger.SpilloverDetected, SolutionWeighingItemWorkflowState.WaitingForSpilloverConfirmation)
                .Permit(Trigger.SolventDosingFinished, SolutionWeighingItemWorkflowState.InitialWorkflowStateEvaluation)
                .Permit(Trigger.Cancel, SolutionWeighingItemWorkflowState.WaitingForStartSolventDosing)
                .Permit(Trigger.CancelItemWorkflow, SolutionWeighingItemWorkflowState.WaitingForSettingsConfirmation)
                .Ignore(Trigger.CurrentItemChanged);

            // Waits for the user's answer to a spillover warning. ContinueAfterSpilloverDetection
            // and CancelItemAfterSpilloverDetection are the normal ways out.
            _stateMachine.Configure(SolutionWeighingItemWorkflowState.WaitingForSpilloverConfirmation)
                .Permit(Trigger.SpilloverConfirmed, SolutionWeighingItemWorkflowState.SolventDosing)
                .Permit(Trigger.CurrentItemChanged, SolutionWeighingItemWorkflowState.InitialWorkflowStateEvaluation)
                .Permit(Trigger.Cancel, SolutionWeighingItemWorkflowState.WaitingForStartSolventDosing)
                .Permit(Trigger.CancelItemWorkflow, SolutionWeighingItemWorkflowState.WaitingForSettingsConfirmation);

            // Two entry actions run in order: the taring state is reset, then validation runs.
            // Re-entry on Cancel repeats both, so a cancel here discards any taring.
            _stateMachine.Configure(SolutionWeighingItemWorkflowState.WaitingForManualWeighingContainerPlacedConfirmation)
                .OnEntry(ResetTaringStateForManualSoluteWeighing)
                .OnEntry(ValidateAndUpdateRequiredHeadTypeConnectedState)
                .Permit(Trigger.Start, SolutionWeighingItemWorkflowState.WaitingForSoluteWeightCapture)
                .Permit(Trigger.HeadRemoved, SolutionWeighingItemWorkflowState.WaitingForSolventHead)
                .Permit(Trigger.CurrentItemChanged, SolutionWeighingItemWorkflowState.InitialWorkflowStateEvaluation)
                .PermitReentry(Trigger.Cancel)
                .Permit(Trigger.CancelItemWorkflow, SolutionWeighingItemWorkflowState.WaitingForSettingsConfirmation);

            // In a manual solute flow this state is entered by a first Start, which begins taring.
            // A second Start, once the gate shows Tared, moves on to CapturingSoluteWeight.
            _stateMachine.Configure(SolutionWeighingItemWorkflowState.WaitingForSoluteWeightCapture)
                .OnEntry(ValidateAndUpdateRequiredHeadTypeConnectedState)
                .OnEntryFrom(_startTrigger, ValidateAndStartTaringForManualSoluteWeighing)
                .Permit(Trigger.ValidationFailed,
                    SolutionWeighingItemWorkflowState.WaitingForManualWeighingContainerPlacedConfirmation)
                .Permit(Trigger.Start, SolutionWeighingItemWorkflowState.CapturingSoluteWeight)
                .Permit(Trigger.HeadRemoved, SolutionWeighingItemWorkflowState.WaitingForSolventHead)
                .Permit(Trigger.CurrentItemChanged, SolutionWeighingItemWorkflowState.InitialWorkflowStateEvaluation)
                .PermitReentry(Trigger.Cancel)
                .Permit(Trigger.CancelItemWorkflow, SolutionWeighingItemWorkflowState.WaitingForSettingsConfirmation);

            // CaptureSoluteWeight runs on entry. After a successful capture it fires Start again,
            // which this table maps to SolventDosing.
            _stateMachine.Configure(SolutionWeighingItemWorkflowState.CapturingSoluteWeight)
                .OnEntryFrom(_startTrigger, CaptureSoluteWeight)
                .Permit(Trigger.ValidationFailed, SolutionWeighingItemWorkflowState.WaitingForSoluteWeightCapture)
                .Permit(Trigger.Start, SolutionWeighingItemWorkflowState.SolventDosing)
                .Permit(Trigger.Cancel, SolutionWeighingItemWorkflowState.WaitingForSettingsConfirmation)
                .Permit(Trigger.CancelItemWorkflow, SolutionWeighingItemWorkflowState.WaitingForSettingsConfirmation);

            // Transient state. EvaluateInitialState at once fires a loaded-result trigger or
            // CancelItemWorkflow, depending on which results the item already has.
            _stateMachine.Configure(SolutionWeighingItemWorkflowState.InitialWorkflowStateEvaluation)
                .OnEntryFrom(Trigger.CurrentItemChanged, EvaluateInitialState)
                .OnEntryFrom(Trigger.SolventDosingFinished, EvaluateInitialState)
                .PermitDynamic(Trigger.ItemWithFirstOfTwoResultsLoaded,
                    () =>
                    {
                        // With only the solute result present, solvent work remains: wait for
                        // start if a head is connected, otherwise wait for the solvent head.
                        return _dosingStepExecutor.ConnectionStatus.IsDosingHeadConnected
                            ? SolutionWeighingItemWorkflowState.WaitingForStartSolventDosing
                            : SolutionWeighingItemWorkflowState.WaitingForSolventHead;
                    })
                .Permit(Trigger.ItemWithBothResultsLoaded, SolutionWeighingItemWorkflowState.SolutionFinished)
                .Permit(Trigger.Cancel, SolutionWeighingItemWorkflowState.WaitingForSettingsConfirmation)
                .Permit(Trigger.CancelItemWorkflow, SolutionWeighingItemWorkflowState.WaitingForSettingsConfirmation);

            // Final state for an item with both results. Only a new current item or a cancel
            // leaves it, and head changes are ignored.
            _stateMachine.Configure(SolutionWeighingItemWorkflowState.SolutionFinished)
                .Permit(Trigger.CurrentItemChanged, SolutionWeighingItemWorkflowState.InitialWorkflowStateEvaluation)
                .Permit(Trigger.Cancel, SolutionWeighingItemWorkflowState.WaitingForSettingsConfirmation)
                .Permit(Trigger.CancelItemWorkflow, SolutionWeighingItemWorkflowState.WaitingForSettingsConfirmation)
                .Ignore(Trigger.HeadAttached)
                .Ignore(Trigger.HeadRemoved);
        }

        /// <summary>
        /// Judges _solutionItem, the item most recently accepted by UpdateCurrentItem, rather than
        /// reading the task's current item.
        /// </summary>
        private void EvaluateInitialState()
        {
            bool hasSecondResult;
            bool hasFirstResult;

            if (_solutionItem != null)
            {
                hasSecondResult = _solutionItem.ResultOfSecondWeighingStep != null;
                hasFirstResult = _solutionItem.Result != null;
            }
            else
            {
                // Current item has already been deleted in plan tree. No further action necessary.
                return;
            }

            if (hasSecondResult)
            {
                // solvent weighing already finished
                StateMachineFire(Trigger.ItemWithBothResultsLoaded);
            }
            else if (hasFirstResult)
            {
                // solute weighing already finished, solvent weighing ongoing
                StateMachineFire(Trigger.ItemWithFirstOfTwoResultsLoaded);
            }
            else
            {
                // An item with no result at all starts over at settings confirmation.
                StateMachineFire(Trigger.CancelItemWorkflow);
            }
        }

        /// <summary>
        /// Reads the task's current item directly, not _solutionItem.
        /// </summary>
        private bool HasSoluteResult
        {
            get
            {
                var hasSoluteResult = ((IWeighingResultItem)_task.CurrentItem).HasResult;
                return hasSoluteResult;
            }
        }

        /// <summary>
        /// Logs each completed transition with its trigger, source and destination; the State
        /// setter logs the state change separately.
        /// </summary>
        private static void StateMachineOnTransitioned(StateMachine<SolutionWeighingItemWorkflowState, Trigger>.Transition transition)
        {
            Logger.DebugFormat(
                "Trigger {0} in SolutionWeighingItemWorkflow from {1} to {2}.",
                transition.Trigger,
                transition.Source,
                transition.Destination);
        }

        private static void StateMachineOnUnhandledTrigger(SolutionWeighingItemWorkflowState state, Trigger trigger)
        {
            Logger.DebugFormat(
                "Unhandled trigger {0} in SolutionWeighingItemWorkflow {1}.",
                trigger,
                state);
        }

        #endregion

        #region IWeighingItemWorkflow

        /// <see cref="IWeighingItemWorkflow.StartAsync"/>
        public void StartAsync(Action<object> validationFailedCallback)
        {
            // Checked on the caller's thread, so a missing callback fails at once instead of
            // inside the worker task.
            validationFailedCallback.ThrowIfNull(nameof(validationFailedCallback));

            // To ensure that all following tasks are executed in correct order only
            // one main thread task shall be used.
            // If this starting process would call other main thread blocking tasks, then there
            // could be the case that a later call of task is processed earlier.
            _worker.DoTask(() =>
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    if (_disposed)
                    {
                        Logger.Warn(
                            $"{nameof(StartAsync)}: {nameof(SolutionWeighingItemWorkflow)} is already disposed. Dosing process is not started.");
                        return;
                    }

                    // SettingsConfirmed is fired only when every required item parameter is
                    // present. Otherwise the callback receives the error list and the state stays
                    // where it is.
                    if (AreRequiredSolutionItemParametersValid(validationFailedCallback))
                    {
                        _stateMachine.Fire(Trigger.SettingsConfirmed);
                    }
                }
            });
        }

        /// <summary>
        /// Collects every missing or out-of-range setting instead of stopping at the first, so all
        /// problems reach the callback together. It returns true only for an empty list.
        /// </summary>
        private bool AreRequiredSolutionItemParametersValid(Action<object> validationFailedCallback)
        {
            // A volumetric target concentration means the target is a volume, so the
            // missing-target error and the capacity checks below use their volume variants.
            var isMeasureByVolume = ((ISolutionMethod)_task.Method).TargetConcentrationUnitType ==
                                   ConcentrationUnitType.Volumetric;
            var hasValidationErrors = new List<DosingWorkflowValidationError>();

            var solutionItem = (ISolutionItem)_task.CurrentItem;
            if (solutionItem.TargetWeightSolution == null)
            {
                hasValidationErrors.Add(isMeasureByVolume
                    ? DosingWorkflowValidationError.TargetVolumeSolutionUndefined
                    : DosingWorkflowValidationError.TargetWeightSolutionUndefined);
            }

            var currentMethod = (ISolutionMethod)_task.Method;

            // A plain solution needs a target concentration. Any other solution type needs a
            // dilution factor plus the stock solution concentration from the task.
            if (currentMethod.SolutionType == SolutionType.Solution)
            {
                if (solutionItem.TargetConcentration == null)
                {
                    hasValidationErrors.Add(DosingWorkflowValidationError.TargetConcentrationUndefined);
                }
            }
            else
            {
                if (solutionItem.DilutionFactor == null)
                {
                    hasValidationErrors.Add(DosingWorkflowValidationError.DilutionFactorUndefined);
                }

                if (_task.StockSolutionConcentration == null)
                {
                    hasValidationErrors.Add(DosingWorkflowValidationError.InitialSolutionConcentrationUndefined);
                }
            }

            // Any non-empty error text is recorded as TargetWeightSoluteTooLow; the text itself is
            // discarded.
            var errorText = MethodsValidation.ValidateTargetWeightSolute(solutionItem.TargetWeightSolute);
            if (!string.IsNullOrEmpty(errorText))
            {
                hasValidationErrors.Add(DosingWorkflowValidationError.TargetWeightSoluteTooLow);
            }

            // Molar mass is required here only for manual solute weighing with a molar volumetric
            // unit.
            if (currentMethod.SoluteWeightSource == SoluteWeightSource.Manual &&
                currentMethod.IsVolumetricConcentrationUnitMolar &&
                solutionItem.MolarMass == null)
            {
                hasValidationErrors.Add(DosingWorkflowValidationError.MolarMassUndefined);
            }

            // The maximum is checked first, and the minimum only if the maximum passes, so at most
            // one of the two volume errors is reported.
            if (isMeasureByVolume)
            {
                var correctValueErrorText = MethodsValidation.ValidateMaxTargetVolumeSolution(
                    solutionItem.TargetWeightSolution,
                    solutionItem.DensityOfSolution);

                if (!string.IsNullOrEmpty(correctValueErrorText))
                {
                    hasValidationErrors.Add(DosingWorkflowValidationError.TargetVolumeSolutionExceedsBalanceCapacity);
                }
                else
                {
                    var minimumValueErrorText = MethodsValidation.ValidateMinTargetVolumeSolution(
                        solutionItem.TargetWeightSolution,
                        solutionItem.DensityOfSolution);

                    if (!string.IsNullOrEmpty(minimumValueErrorText))
                    {
                        hasValidationErrors.Add(DosingWorkflowValidationError.TargetVolumeSolutionBelowMinimumValue);
                    }
                }
            }

            if (hasValidationErrors.Any())
            {
                // The callback receives the whole error list as its object argument.
                validationFailedCallback(hasValidationErrors);
                return false;
            }

            return true;
        }

        /// <see cref="IWeighingItemWorkflow.IsStarted"/>
        public bool IsStarted => State != SolutionWeighingItemWorkflowState.WaitingForSettingsConfirmation;

        /// <see cref="IWeighingItemWorkflow.IsStartPossible"/>
        public bool IsStartPossible => State == SolutionWeighingItemWorkflowState.WaitingForSettingsConfirmation;
        
        /// <see cref="IWeighingItemWorkflow.GoToNextStateAsync"/>
        public void GoToNextStateAsync(Action<object> validationFailedCallback)
        {
            // We do not evaluate here if the button is currently enabled, because as a special rule the view enables it
            // for cancelling. Then the back end shall also validate the abort.
            StateMachineFireStartTrigger(validationFailedCallback);
        }

        /// <see cref="IWeighingItemWorkflow.IsGoToNextStatePossible"/>
        public bool IsGoToNextStatePossible
        {
            get
            {
                // Nothing can proceed while measuring is disallowed or the item is excluded. A
                // null _solutionItem does not block.
                if (!PreconditionState.IsMeasuringAllowed || (_solutionItem != null && _solutionItem.Excluded))
                {
                    return false;
                }

                // Any DosingProcessFailed info message in the system message list blocks every
                // state until that message is removed.
                var isDosingProcessFailed = _systemMessageService.SystemMessages.Any(IsDosingProcessFailedMessage);

                if (!isDosingProcessFailed)
                {
                    // Shared precondition: a head is connected, substance data has been read, and
                    // none of the incompatible-version, invalid or corrupt head-data errors is
                    // present.
                    var isDosingHeadConnectedDataNotInvalidAndCompatible =
                        _dosingStepExecutor.ConnectionStatus.IsDosingHeadConnected &&
                        CurrentSubstanceData != null &&
                        !PreconditionState.ValidationErrors
                            .Contains(DosingWorkflowValidationError.IncompatibleDataVersion) &&
                        !PreconditionState.ValidationErrors
                            .Contains(DosingWorkflowValidationError.InvalidDosingHeadData) &&
                        !PreconditionState.ValidationErrors.Contains(DosingWorkflowValidationError.CorruptDosingHeadData);

                    switch (State)
                    {
                        // In SolventDosing and in every state not listed, the getter falls through
                        // to false.
                        case SolutionWeighingItemWorkflowState.SolventDosing:
                            break;

                        case SolutionWeighingItemWorkflowState.WaitingForStartSoluteDosing:

                            return isDosingHeadConnectedDataNotInvalidAndCompatible;

                        case SolutionWeighingItemWorkflowState.WaitingForStartSolventDosing:

                            // Solvent dosing and the manual solute steps need a liquid head. The
                            // null check beside GetValueOrDefault keeps an absent head type from
                            // matching the enum's default value.
                            return isDosingHeadConnectedDataNotInvalidAndCompatible &&
                                   _dosingStepExecutor.DosingHeadType.GetValueOrDefault() ==
                                   BusinessLogic.Dosing.DosingHead.DosingHeadType.Liquid &&
                                   _dosingStepExecutor.DosingHeadType != null;

                        case SolutionWeighingItemWorkflowState.WaitingForManualWeighingContainerPlacedConfirmation:
                            // Manual solute steps also need the task to accept a new result.
                            return isDosingHeadConnectedDataNotInvalidAndCompatible &&
                                   _dosingStepExecutor.DosingHeadType.GetValueOrDefault() ==
                                   BusinessLogic.Dosing.DosingHead.DosingHeadType.Liquid &&
                                   _dosingStepExecutor.DosingHeadType != null &&
                                   _task.AllowAddResult;

                        case SolutionWeighingItemWorkflowState.WaitingForSoluteWeightCapture:
                            // Capture is offered only once taring has finished, so the captured
                            // weight is taken on the tared container.
                            return isDosingHeadConnectedDataNotInvalidAndCompatible &&
                                   _manualWeighingContainerPlacedAndTareState ==
                                   ManualWeighingTaringState.Tared &&
                                   _dosingStepExecutor.DosingHeadType.GetValueOrDefault() ==
                                   BusinessLogic.Dosing.DosingHead.DosingHeadType.Liquid &&
                                   _dosingStepExecutor.DosingHeadType != null &&
                                   _task.AllowAddResult;
                    }
                }

                return false;
            }
        }

        /// <see cref="IWeighingItemWorkflow.IsProcessing"/>
        public bool IsProcessing
        {
            get
            {
                // The three states in which a process is running; CanSuspendExecution is true only
                // outside them.
                return State == SolutionWeighingItemWorkflowState.SoluteDosing ||
                       State == SolutionWeighingItemWorkflowState.SolventDosing ||
                       State == SolutionWeighingItemWorkflowState.CapturingSoluteWeight;
            }
        }

        /// <see cref="IWeighingItemWorkflow.IsAutomaticGoToNextStateByUserInterfaceExpected"/>
        public bool IsAutomaticGoToNextStateByUserInterfaceExpected => false;

        /// <see cref="IWeighingItemWorkflow.CancelAsync"/>
        public void CancelAsync()
        {
            // Cancels only the executor's process. The state change follows when the executor
            // reports its outcome to OnDosingProcessExecutionFinished.
            _dosingStepExecutor.CancelDosingProcessAsync();
        }

        #endregion

        #region IWeighingItemWorkflow - Not Supported

        /// <see cref="IWeighingItemWorkflow.RetryAsync"/>
        public void RetryAsync()
        {
        }

        #endregion

        #region IInternalWeighingItemWorkflow

        /// <summary>
        /// Entry action of CapturingSoluteWeight. Validation runs inside the current transition,
        /// while the weighing itself starts in a separate worker task.
        /// </summary>
        private void CaptureSoluteWeight(Action<object> validationFailedCallback)
        {
            IEnumerable<DosingWorkflowValidationError> newValidationErrors = Validate();
            PreconditionState = PreconditionState.ChangeValidationErrors(newValidationErrors);
            // ValidationFailed returns CapturingSoluteWeight to WaitingForSoluteWeightCapture,
            // which has no reset on entry, so the tare is kept.
            if (PreconditionState.ValidationErrors.Any())
            {
                validationFailedCallback(PreconditionState.ValidationErrors);
                StateMachineFire(Trigger.ValidationFailed);

                return;
            }

            _worker.DoTask(() =>
            {
                WeighingProcessProgress<AddToProtocolResult> weighingProcessProgress;

                using (new LockScope(ServiceLock.Instance))
                {
                    if (_disposed)
                    {
                        Logger.Warn(
                            $"{nameof(CaptureSoluteWeight)}: {nameof(SolutionWeighingItemWorkflow)} is already disposed. Execution of method is discontinued.");
                        return;
                    }

                    // The item is captured now, so the finish handler checks exclusion on the item
                    // that was weighed even if the task's current item changes meanwhile.
                    var currentItem = (IWeighingItem)_task.CurrentItem;

                    weighingProcessProgress =
                        new WeighingProcessProgress<AddToProtocolResult>(
                            new ProcessProgress<EnvironmentAwareWeighingState, AddToProtocolResult, WeighingProcessAbortReason>.
                                ProcessFinishedNotifier(
                                    (progress, outcome) => OnCaptureSoluteWeightFinished(outcome, currentItem, progress, validationFailedCallback)));

                    // The doors stay closed after the capture, so the solvent step follows without
                    // a confirmation step between capture and solvent dosing.
                    _task.StartAddMainResult(
                        weighingProcessProgress,
                        Initiator.Balance,
                        keepDoorsClosedWhenFinished: true);
                }
            });
        }

        private void OnCaptureSoluteWeightFinished(
            ProcessOutcome weighingOutcome,
            IWeighingItem item,
            IProcessProgress<EnvironmentAwareWeighingState, AddToProtocolResult, WeighingProcessAbortReason> weighingProcessProgress,
            Action<object> validationFailedCallback)
        {
            // The finished event is raised for every outcome before any trigger is requested, so
            // listeners get the result first.
            RaiseWorkflowAddResultFinishedEvent(weighingOutcome, (IWeighingProcessProgress<AddToProtocolResult>)weighingProcessProgress);

            switch (weighingOutcome)
            {
                case ProcessOutcome.Success:
                    // A successful process is not enough: the loadcell result state must be Ok and
                    // the item must still be included. Example: an Ok result on an excluded item
                    // ends in settings confirmation with item-change handling, not in solvent
                    // dosing.
                    var success = weighingProcessProgress.ProcessResult.ResultState ==
                                  Devices.Loadcell.Generated.ResultState.Ok;
                    if (success && !item.Excluded)
                    {
                        // Start is fired with the same callback. From CapturingSoluteWeight it
                        // enters SolventDosing and starts solvent dosing with the spillover check.
                        this.StateMachineFireStartTrigger(validationFailedCallback);
                    }
                    else
                    {
                        // Item-change handling runs only for an excluded item, and only after the
                        // trigger has been fired in the same worker task.
                        StateMachineFireAndExecuteAction(
                            Trigger.CancelItemWorkflow,
                            () => HandleItemChangeFinishedIf(item.Excluded));
                    }

                    break;

                case ProcessOutcome.Canceled:
                case ProcessOutcome.Abort:
                    // A canceled or aborted capture goes back to settings confirmation, because
                    // CapturingSoluteWeight maps Cancel there.
                    StateMachineFireAndExecuteAction(
                        Trigger.Cancel,
                        () => HandleItemChangeFinishedIf(item.Excluded));
                    break;

                case ProcessOutcome.Exception:
                    // Unknown exceptions are rethrown before any trigger. A known refusal
                    // returns the item to settings confirmation.
                    HandleWeighingProcessException(weighingProcessProgress.Exception, "Weighing");
                    StateMachineFireAndExecuteAction(
                        Trigger.CancelItemWorkflow,
                        () => HandleItemChangeFinishedIf(item.Excluded));
                    break;
            }
        }

        /// <summary>
        /// Known loadcell refusals are logged and swallowed, so the caller goes on to fire its
        /// trigger. The weighingProcess text only labels the log line.
        /// </summary>
        private static void HandleWeighingProcessException(Exception weighingProcessException, string weighingProcess)
        {
            if (weighingProcessException is OperationRefusedException)
            {
                Logger.WarnFormat(
                    "{0} was aborted because loadcell refused it: {1}",
                    weighingProcess,
                    weighingProcessException.Message);
                return;
            }

            if (weighingProcessException is OperationRefusedAlibiException)
            {
                Logger.DebugFormat(
                    "{0} was aborted as the alibi memory is currently busy: {1}",
                    weighingProcess,
                    weighingProcessException.Message);

                return;
            }

            if (weighingProcessException is Devices.Loadcell.Generated.LoadcellInvalidOperationAlibiException)
            {
                Logger.DebugFormat(
                    "{0} was aborted because the loadcell refused it due to activated alibi memory: {1}",
                    weighingProcess,
                    weighingProcessException.Message);

                return;
            }

            // Any other exception leaves this method, so the caller's trigger and item-change
            // handling are not reached.
            throw weighingProcessException;
        }

        private void RaiseWorkflowAddResultFinishedEvent(
            ProcessOutcome outcome,
            IWeighingProcessProgress<AddToProtocolResult> weighingProcessProgress)
        {
            // The args carry the outcome and the progress object, so handlers can read the process
            // result.
            WorkflowAddResultFinished?.Invoke(this, new WeighingResultAddedEventArgs(outcome, weighingProcessProgress));
        }

        /// <summary>
        /// Entry action for SoluteDosing and for SolventDosing after a spillover confirmation; it
        /// does not check for spillover.
        /// </summary>
        private void StartDosing(Action<object> validationFailedCallback)
        {
            StartDosing(validationFailedCallback, withSpilloverDetection: false);
        }

        /// <summary>
        /// Entry action for SolventDosing on Start or automatic head attach; it checks for
        /// spillover before dosing.
        /// </summary>
        private void StartSolventDosingWithSpilloverDetection(Action<object> validationFailedCallback)
        {
            StartDosing(validationFailedCallback, withSpilloverDetection: true);
        }

        private void StartDosing(Action<object> validationFailedCallback, bool withSpilloverDetection)
        {
            // Re-validates first and then reads the freshly replaced PreconditionState, so the
            // decision uses the current head data and settings.
            ValidateAndUpdateRequiredHeadTypeConnectedState();
            var hasValidationErrors = PreconditionState.ValidationErrors.Any();
            if (!PreconditionState.IsRequiredHeadTypeConnected ||
                !PreconditionState.IsMeasuringAllowed ||
                (_solutionItem != null && _solutionItem.Excluded) ||
                hasValidationErrors)
            {
                // Only validation errors are reported. A wrong head type, disallowed measuring or
                // an excluded item just moves back without a message, and the callback is null on
                // the automatic head-attach path.
                if (hasValidationErrors)
                {
                    validationFailedCallback?.Invoke(PreconditionState.ValidationErrors);
                }

                // ValidationFailed leads back to the matching start-waiting state:
                // WaitingForStartSoluteDosing from SoluteDosing, WaitingForStartSolventDosing from
                // SolventDosing.
                StateMachineFire(Trigger.ValidationFailed);
            }
            else
            {
                // A detected spillover pauses in WaitingForSpilloverConfirmation instead of
                // dosing.
                if (withSpilloverDetection && IsSpilloverDetected)
                {
                    StateMachineFire(Trigger.SpilloverDetected);
                }
                else
                {
                    StartDosing();
                }
            }
        }

        private bool IsSpilloverDetected
        {
            get
            {
                var currentMethod = (ISolutionMethod)_task.Method;

                // When spillover checking is off in the method, the item's flag is ignored.
                if (currentMethod.CheckSpillover)
                {
                    var currentItem = (ISolutionItem)_task.CurrentItem;
                    var isSpilloverDetected = currentItem.IsSpilloverDetected;

                    return isSpilloverDetected;
                }

                return false;
            }
        }

        /// <see cref="ISolutionWeighingItemWorkflow.ContinueAfterSpilloverDetection"/>
        public void ContinueAfterSpilloverDetection(Action<object> validationFailedCallback)
        {
            // The callback travels with the trigger into StartDosing, which skips the spillover
            // check this time.
            StateMachineFireSpilloverConfirmedTrigger(validationFailedCallback);
        }

        /// <see cref="ISolutionWeighingItemWorkflow.CancelItemAfterSpilloverDetection"/>
        public void CancelItemAfterSpilloverDetection(AsyncCallback onCanceled)
        {
            _worker.DoTask(() =>
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    if (_disposed)
                    {
                        Logger.Warn(
                            $"{nameof(CancelItemAfterSpilloverDetection)}: {nameof(SolutionWeighingItemWorkflow)} is already disposed. Item is not excluded.");

                        AsyncResult.NotifyFaulted(onCanceled, new Spectra.BaseFramework.Exceptions.SpectraOperationFailedException($"{nameof(CancelItemAfterSpilloverDetection)}: {nameof(SolutionWeighingItemWorkflow)} is already disposed. Item is not excluded."));

                        return;
                    }

                    // Unlike CancelCurrentItem, item-change handling always follows here, whether
                    // or not an item was excluded.
                    _stateMachine.Fire(Trigger.CancelItemWorkflow);
                    _task.ExcludeCurrentItemIfHasResult(onCanceled, "{WeighingItemExclusionCommentSpilloverRisk}");
                    HandleItemChangeFinished();
                }
            });
        }

        /// <see cref="ISolutionWeighingItemWorkflow.TargetWeightSolvent"/>
        public Weight TargetWeightSolvent
        {
            get
            {
                var currentItem = (ISolutionItem)_task.CurrentItem;
                return currentItem.TargetWeightSolvent;
            }
        }

        /// <summary>
        /// Builds the dosing parameters for the current SolutionPart and hands them to the executor
        /// with two callbacks. Target weight, tolerances, antistatic settings and dosing position
        /// are fixed at this moment.
        /// </summary>
        private void StartDosing()
        {
            var solutionItem = (IInternalSolutionItem)_task.CurrentItem;
            var antistaticConfiguration = ((IAntistaticConfigurationProvider)_task.Method).AntistaticConfiguration;

            // A null static-detect mode counts as disabled.
            var isStaticDetectMode =
                antistaticConfiguration.StaticDetectMode != null &&
                antistaticConfiguration.StaticDetectMode.Value ==
                StaticDetectMode.Enabled;
            var lowerTolerance = ((IWeighingResultItem)solutionItem).LowerTolerance;
            var upperTolerance =
                    ((IWeighingResultItem)solutionItem).UpperTolerance;
            var antistaticConfigurationParameter = new BusinessLogic.Dosing.DosingProcess.Configuration.AntistaticConfiguration(
                    antistaticConfiguration.IsIonizerEnabled,
                    isStaticDetectMode,
                    antistaticConfiguration.StaticDetectDetectionThreshold,
                    antistaticConfiguration.ExternalIonizerDuration);
            
            // True only in solvent states; it tells the dosing process that this run is the
            // solvent weighing step.
            bool isSolventWeighingStepUsed = this.SolutionPart == SolutionPart.Solvent;

            // The method's position configuration, with the task's dosing position and vial-detect
            // offset substituted.
            var dosingPositionConfiguration = ((IDosingPositionConfigurationProvider)_task.Method).DosingPositionConfiguration.ChangeDosingPosition(((IDosingTask)_task).DosingPosition)
                                                                            .ChangeVialDetectPositionOffset(((IDosingTask)_task).VialDetectPositionOffset);

            var dosingProcessParameter = new DosingProcessParameter(
                        this.CurrentTargetWeight,
                        lowerTolerance,
                        upperTolerance,
                        antistaticConfigurationParameter,
                        true,
                        isSolventWeighingStepUsed,
                        dosingPositionConfiguration);

            // Both callbacks use the solutionItem captured here, so substance names and result
            // checks refer to the dosed item.
            _dosingStepExecutor.StartDosingProcessAsync(_task, (substanceName) => UpdateSolutionItemWithSubstanceNameFromDosingHead(solutionItem, substanceName), (processOutcome) => this.OnDosingProcessExecutionFinished(processOutcome, solutionItem), dosingProcessParameter);
        }

        /// <summary>
        /// Maps a finished dosing process to the next trigger. On every outcome the powder
        /// tolerance profile is activated and the exclusion flag is read first.
        /// </summary>
        private void OnDosingProcessExecutionFinished(ProcessOutcome processOutcome, IInternalSolutionItem solutionItem)
        {
            _task.ActivatePowderToleranceProfile();
            var isItemExcluded = solutionItem.Excluded;

            // On success, the next step depends on the state in which dosing ran.
            if (processOutcome == ProcessOutcome.Success)
            {
                OnDosingProcessResultPersistedAndProcessed(isItemExcluded);
                return;
            }

            // An unexpected error always returns to settings confirmation. A system message is
            // added only for Spectra exceptions, and that message then blocks
            // IsGoToNextStatePossible.
            if (processOutcome == ProcessOutcome.Exception)
            {
                Logger.Error("Dosing failed with an unexpected error.", _dosingStepExecutor.Process.Exception);
                if (_dosingStepExecutor.Process.Exception is Spectra.BaseFramework.Exceptions.SpectraException)
                {
                    var dosingFailedMessage =
                        new InfoSystemMessage(InfoSystemMessageType.DosingProcessFailed);
                    _systemMessageService.Add(dosingFailedMessage);
                }

                StateMachineFireAndExecuteAction(
                    Trigger.CancelItemWorkflow,
                    () => HandleItemChangeFinishedIf(isItemExcluded));
                return;
            }

            // A cancel or abort may still have stored a result for the running step, and that case
            // is handled like success. Example: a solvent dosing aborted after its solvent result
            // was saved still fires SolventDosingFinished.
            bool hasSolutionItemMainResult =
                   State == SolutionWeighingItemWorkflowState.SoluteDosing && solutionItem.HasResult;
            bool hasSolutionItemSolventResult =
                State == SolutionWeighingItemWorkflowState.SolventDosing &&
                solutionItem.ResultOfSecondWeighingStep != null;

            if (hasSolutionItemMainResult || hasSolutionItemSolventResult)
            {
                OnDosingProcessResultPersistedAndProcessed(isItemExcluded);
                return;
            }

            // Otherwise the unfinished step decides. Stopping inside a liquid or powder dose step
            // abandons the item workflow. Stopping in any other step fires Cancel, which leads to
            // settings confirmation from SoluteDosing and to WaitingForStartSolventDosing from
            // SolventDosing.
            var dosingProcessStepOfUnfinishedStep =
                _dosingStepExecutor.Process.NotFinishedStepIdentifier;

            var isDosingStoppedWithError =
                (dosingProcessStepOfUnfinishedStep == DosingProcessStepIdentifier.LiquidDoseStep &&
                dosingProcessStepOfUnfinishedStep != null) ||
                (dosingProcessStepOfUnfinishedStep == DosingProcessStepIdentifier.PowderDoseStep &&
                dosingProcessStepOfUnfinishedStep != null);

            if (isDosingStoppedWithError)
            {
                StateMachineFireAndExecuteAction(
                    Trigger.CancelItemWorkflow,
                    () => HandleItemChangeFinishedIf(isItemExcluded));
                return;
            }

            StateMachineFireAndExecuteAction(
                Trigger.Cancel,
                () => HandleItemChangeFinishedIf(isItemExcluded));
        }

        /// <summary>
        /// Runs after a stored result. Solute dosing moves on to waiting for the solvent head
        /// unless the item was excluded. Solvent dosing finishes the item and always runs
        /// item-change handling. Any other state throws InvalidOperationException.
        /// </summary>
        private void OnDosingProcessResultPersistedAndProcessed(bool isItemExcluded)
        {
            Trigger exclusionRequiredTrigger;
            switch (State)
            {
                case SolutionWeighingItemWorkflowState.SoluteDosing:
                    exclusionRequiredTrigger = isItemExcluded
                        ? Trigger.CancelItemWorkflow
                        : Trigger.WaitForSolventHead;

                    StateMachineFireAndExecuteAction(exclusionRequiredTrigger, () => HandleItemChangeFinishedIf(isItemExcluded));
                    break;

                case SolutionWeighingItemWorkflowState.SolventDosing:
                    StateMachineFireAndExecuteAction(Trigger.SolventDosingFinished, HandleItemChangeFinished);
                    break;

                default:
                    var message = string.Format(CultureInfo.InvariantCulture, "Unexpected state: {0}", State);

                    throw new InvalidOperationException(message);
            }
        }

        /// <summary>
        /// The head reports a substance name during dosing. It goes to the solute while the item
        /// has no result, and to the solvent once the solute result exists; names already present
        /// are never overwritten.
        /// </summary>
        private static void UpdateSolutionItemWithSubstanceNameFromDosingHead(
            IInternalSolutionItem solutionItem,
            string substanceName)
        {
            if (((IWeighingResultItem)solutionItem).HasResult)
            {
                if (string.IsNullOrEmpty(((ISolutionItem)solutionItem).SubstanceNameSolvent))
                {
                    solutionItem.SetSubstanceNameSolvent(substanceName);
                }
            }
            else
            {
                if (string.IsNullOrEmpty(((ISolutionItem)solutionItem).SubstanceNameSolute))
                {
                    solutionItem.SetSubstanceNameSolute(substanceName);
                }
            }
        }

        private void OnTaskPropertyChanged(object sender, PropertyChangedEventArgs eventArgs)
        {
            // AllowAddResult feeds IsGoToNextStatePossible, so listeners are told to re-read.
            if (eventArgs.IsPropertyNotified("AllowAddResult"))
            {
                FireStateChanged();
            }

            if (eventArgs.IsPropertyNotified("CurrentItem"))
            {
                // Forwards CurrentItem changes; UpdateCurrentItem ignores items that are not
                // solution items.
                UpdateCurrentItem(_task.CurrentItem);
            }

            if (eventArgs.IsPropertyNotified("IsMeasuringAllowed"))
            {
                UpdateIsMeasuringAllowed();
            }
        }
        
        private void UpdateIsMeasuringAllowed()
        {
            PreconditionState = PreconditionState.ChangeIsMeasuringAllowed(_task.IsMeasuringAllowed);
        }

        /// <summary>
        /// Sets the weighing item for which the next weighing or dosing will be done.
        /// </summary>
        /// <param name="weighingItem">The next weighing item.</param>
        public void UpdateCurrentItem(IWeighingItem weighingItem)
        {
            // Only a new solution item causes work. The same instance again, null or another item
            // type is ignored.
            ISolutionItem oldSolutionItem = _solutionItem;
            var newSolutionItem = weighingItem as ISolutionItem;

            if (newSolutionItem == null || newSolutionItem == oldSolutionItem)
            {
                return;
            }

            _solutionItem = newSolutionItem;
            // The trigger is handed to the worker, while the validation below runs at once against
            // the new item.
            StateMachineFire(Trigger.CurrentItemChanged);

            IEnumerable<DosingWorkflowValidationError> newValidationErrors = Validate();
            PreconditionState = PreconditionState.ChangeValidationErrors(newValidationErrors);
        }

        #endregion

        #region Events of dependent objects

        /// <summary>
        /// Executor state changes are passed on as this workflow's StateChanged, so the UI re-reads
        /// the derived properties.
        /// </summary>
        private void OnDosingStepExecutorStateChanged(object sender, EventArgs e)
        {
            FireStateChanged();
        }

        private void OnDosingStepExecutorDosingHeadConnected(object sender, EventArgs e)
        {
            FireDosingHeadConnected();
        }

        /// <summary>
        /// A system time change runs a full re-validation and publishes a new PreconditionState.
        /// </summary>
        private void OnDateTimeServiceTimeChanged(object sender, EventArgs e)
        {
            IEnumerable<DosingWorkflowValidationError> newValidationErrors = Validate();
            PreconditionState = PreconditionState.ChangeValidationErrors(newValidationErrors);
        }

        #endregion

        #region IDosingWeighingItemWorkflow members

        /// <summary>
        /// Gets the state of this workflow.
        /// </summary>
        /// <value>
        /// The state of this workflow.
        /// </value>
        public SolutionWeighingItemWorkflowState State
        {
            get
            {
                return _workflowState;
            }

            private set
            {
                // An equal value returns early, so setting the same state again causes no log, no
                // SolutionPart update and no StateChanged.
                if (_workflowState == value)
                {
                    return;
                }

                Logger.InfoFormat(
                    "Solution weighing item workflow state changed from {0} to {1}",
                    _workflowState,
                    value);

                _workflowState = value;

                SolutionPart solutionPart;
                // Maps each state to the part of the solution being worked on. The mapping selects
                // the target weight, the substance name and which head's data is copied into the
                // item.
                switch (_workflowState)
                {
                    case SolutionWeighingItemWorkflowState.WaitingForSoluteHead:
                    case SolutionWeighingItemWorkflowState.WaitingForStartSoluteDosing:
                    case SolutionWeighingItemWorkflowState.SoluteDosing:
                    case SolutionWeighingItemWorkflowState.WaitingForManualWeighingContainerPlacedConfirmation:
                    case SolutionWeighingItemWorkflowState.WaitingForSoluteWeightCapture:
                    case SolutionWeighingItemWorkflowState.CapturingSoluteWeight:
                        // Here the solute head is required because either dosing or manual weighing is performed
                        solutionPart = SolutionPart.Solute;
                        break;

                    // Example: a manual solute whose taring state is NotTared or Taring maps to
                    // Solute, and one that is Tared maps to Solvent. A dosed solute always maps to
                    // Solvent here.
                    case SolutionWeighingItemWorkflowState.WaitingForSolventHead:
                        // If workflow starts with later dosing (Manual solute weighing that not yet has a result) then still here the solute head is required
                        // Otherwise this is the state where the solvent head is required 
                        solutionPart = IsManualSolute && _manualWeighingContainerPlacedAndTareState != ManualWeighingTaringState.Tared
                            ? SolutionPart.Solute
                            : SolutionPart.Solvent;
                        break;

                    case SolutionWeighingItemWorkflowState.WaitingForSpilloverConfirmation:
                    case SolutionWeighingItemWorkflowState.WaitingForStartSolventDosing:
                    case SolutionWeighingItemWorkflowState.SolventDosing:
                        solutionPart = SolutionPart.Solvent;
                        break;

                    // WaitingForSettingsConfirmation, InitialWorkflowStateEvaluation and
                    // SolutionFinished map to None.
                    default:
                        solutionPart = SolutionPart.None;
                        break;
                }

                // Head data is re-applied only when the part changes to Solute or Solvent; a
                // change to None copies nothing.
                bool isHeadHasChangedDuringMethodExecution = false;
                if (this.SolutionPart != solutionPart)
                {
                    this.SolutionPart = solutionPart;
                    isHeadHasChangedDuringMethodExecution = this.SolutionPart != SolutionPart.None;
                }

                if (isHeadHasChangedDuringMethodExecution)
                {
                    // in complex solution methods part of the solution requires use of head 1 for weighing while part 2 needs head 2
                    // to be installed. In this case some variables like use of antistatic are no longer managed by task instead
                    // it is necessary to be read from head that is installed for this part of solution method. If use of antistatic
                    // device vitren is chosen then system cannot read rfid of head1 or head 2 and so the antistatic parameters are not
                    // updated but stay un-initialized.

                    this.UpdateSolutionItemWithDataFromDosingHeadIfNeeded(
                        _dosingStepExecutor.DosingHeadType,
                        _dosingStepExecutor.CurrentSubstanceData);
                }

                // Raised after SolutionPart and the item data are updated, so listeners read
                // consistent values.
                FireStateChanged();
            }
        }

        /// <see cref="ISolutionWeighingItemWorkflow.SolutionPart"/>
        public SolutionPart SolutionPart { get; private set; }

        /// <summary>
        /// Gets the state of this workflow.
        /// </summary>
        /// <param name="type">Requested type.</param>
        /// <returns>
        /// An object that represents the state of this workflow.
        /// </returns>
        /// <exception cref="System.InvalidOperationException">Wrong type in GetState.</exception>
        public object GetState(Type type)
        {
            // Only the workflow's own state enum may be requested; any other type throws.
            if (type != typeof(SolutionWeighingItemWorkflowState))
            {
                throw new InvalidOperationException("Invalid type.");
            }

            return _workflowState;
        }

        /// <summary>
        /// Occurs when workflow add result is finished.
        /// </summary>
        public event EventHandler<WeighingResultAddedEventArgs> WorkflowAddResultFinished;

        /// <summary>
        /// Raised when <see cref="State"/> has changed.
        /// </summary>
        public event EventHandler StateChanged;

        /// <see cref="IDosingWeighingItemWorkflow.DosingHeadConnected"/>
        public event EventHandler DosingHeadConnected;

        /// <summary>
        /// Matches only info messages whose type is DosingProcessFailed; other message kinds return
        /// false.
        /// </summary>
        private static bool IsDosingProcessFailedMessage(SystemMessage systemMessage)
        {
            var infoMessage = systemMessage as InfoSystemMessage;

            if (infoMessage != null && infoMessage.InfoSystemMessageType == InfoSystemMessageType.DosingProcessFailed)
            {
                return true;
            }

            return false;
        }

        #endregion

        #region IDosingHeadInformationProvider members

        /// <see cref="IDosingHeadInformationProvider.DosingHeadType"/>
        public DosingHeadType? DosingHeadType => _dosingStepExecutor.DosingHeadType;

        /// <see cref="IDosingHeadInformationProvider.ConnectionStatus"/>
        public DosingHeadConnectionStatus ConnectionStatus => _dosingStepExecutor.ConnectionStatus;

        /// <summary>
        /// Event handler for connection status change.
        /// </summary>
        public event EventHandler<DataEventArgs<DosingHeadConnectionStatus>> ConnectionStatusChanged
        {
            // Subscriptions go straight to the executor's event, so handlers receive the
            // executor's sender and arguments.
            add
            {
                value.ThrowIfNull("value");

                _dosingStepExecutor.ConnectionStatusChanged += value;
            }

            remove
            {
                value.ThrowIfNull("value");

                _dosingStepExecutor.ConnectionStatusChanged -= value;
            }
        }

        /// <see cref="IDosingHeadInformationProvider.CurrentRfidData"/>
        public DosingHeadSubstanceData CurrentSubstanceData => _dosingStepExecutor.CurrentSubstanceData;

        /// <summary>
        /// Event handler for changed rfid data.
        /// </summary>
        public event EventHandler<DataEventArgs<DosingHeadSubstanceData>> CurrentSubstanceDataChanged
        {
            add
            {
                value.ThrowIfNull("value");

                _dosingStepExecutor.CurrentSubstanceDataChanged += value;
            }

            remove
            {
                value.ThrowIfNull("value");

                _dosingStepExecutor.CurrentSubstanceDataChanged -= value;
            }
        }

        /// <see cref="IDosingHeadInformationProvider.DosingProcessStateProvider"/>
        public IDosingProcessStateProviderWithStaticChargeDetectedResponseHandler DosingProcessStateProvider { get; private set; }

        #endregion

        #region IDosingWorkflowPreconditionStateProvider members

        /// <see cref="IDosingWorkflowPreconditionStateProvider.ValidationTarget"/>
        public DosingValidationTarget ValidationTarget
        {
            // Null when the task is disposed or the current item is not a solution item. Validate
            // passes this on as the target for the head-data checks.
            get
            {
                if (_task.IsDisposed)
                {
                    return null;
                }

                var currentItem = _task.CurrentItem as ISolutionItem;
                if (currentItem != null)
                {
                    var method = (ISolutionMethod)_task.Method;
                    // Molar mass is checked only around solute dosing, for a plain solution, a
                    // solute source equal to the enum's default value and a molar volumetric unit.
                    var checkMolarMass =
                        (this.State == SolutionWeighingItemWorkflowState.WaitingForStartSoluteDosing ||
                         this.State == SolutionWeighingItemWorkflowState.SoluteDosing) &&
                        (method.SolutionType == SolutionType.Solution) &&
                        method.SoluteWeightSource == default(SoluteWeightSource) &&
                        method.IsVolumetricConcentrationUnitMolar;

                    // Solution density is checked from weight capture through solvent dosing, for
                    // a plain solution that has a volumetric unit set.
                    bool checkDensityOfSolution =
                        (this.State == SolutionWeighingItemWorkflowState.WaitingForSoluteWeightCapture ||
                        this.State == SolutionWeighingItemWorkflowState.CapturingSoluteWeight ||
                        this.State == SolutionWeighingItemWorkflowState.WaitingForStartSolventDosing ||
                        this.State == SolutionWeighingItemWorkflowState.SolventDosing) &&
                        (method.SolutionType == SolutionType.Solution) &&
                        method.VolumetricConcentrationUnit != DosingVolumetricConcentrationUnit.None;

                    var targetValidation = new DosingValidationTarget(
                        CurrentSubstanceName,
                        CurrentTargetWeight,
                        checkMolarMass,
                        checkDensityOfSolution);

                    return targetValidation;
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the substance name of the currently processed part of the solution.
        /// </summary>
        public string CurrentSubstanceName
        {
            get
            {
                string substanceName = null;
                var currentItem = (ISolutionItem)_task.CurrentItem;
                if (currentItem != null)
                {
                    // With a manual solute, the solvent name is returned in every state.
                    if(IsManualSolute)
                    {
                         substanceName = currentItem.SubstanceNameSolvent;
                    }
                    else
                    { 
                        // Otherwise the name follows SolutionPart, and None falls through to null.
                        switch (this.SolutionPart)
                        {
                            case SolutionPart.Solute:
                                return currentItem.SubstanceNameSolute;
                            case SolutionPart.Solvent:
                                return currentItem.SubstanceNameSolvent;
                        }
                    }
                }

                return substanceName;
            }
        }

        private Weight CurrentTargetWeight
        {
            get
            {
                // Returns null for SolutionPart None, as in WaitingForSettingsConfirmation.
                var currentItem = (ISolutionItem)_task.CurrentItem;
                switch (this.SolutionPart)
                {
                    case SolutionPart.Solute:
                        return currentItem.TargetWeightSolute;
                    case SolutionPart.Solvent:
                        return currentItem.TargetWeightSolvent;
                    default:
                        return null;
                }
            }
        }

        /// <see cref="IDosingWorkflowPreconditionStateProvider.ReadDosingHeadDataResult"/>
        public ReadDosingHeadDataResult ReadDosingHeadDataResult
        {
            get
            {
                return _readDosingHeadDataResult;
            }

            private set
            {
                // StateChanged is raised only on a real change.
                if (_readDosingHeadDataResult == value)
                {
                    return;
                }

                _readDosingHeadDataResult = value;

                FireStateChanged();
            }
        }

        /// <summary>
        /// Raised when <see cref="PreconditionState"/> has changed.
        /// </summary>
        public event EventHandler<StateChangedEventArgs<DosingWorkflowPreconditionState>> PreconditionStateChanged;

        /// <see cref="IDosingWorkflowPreconditionStateProvider.PreconditionState"/>
        public DosingWorkflowPreconditionState PreconditionState
        {
            get { return _preconditionState; }

            private set
            {
                // Unlike State, every assignment raises PreconditionStateChanged, even when the
                // new value equals the old one; the args carry both values.
                var args = new StateChangedEventArgs<DosingWorkflowPreconditionState>(
                    _preconditionState, value);

                _preconditionState = value;

                PreconditionStateChanged?.WhenNotNull(eventHandler => eventHandler(this, args));
            }
        }

        #endregion

        #region IDosingTaskWithHeadSupport support

        /// <see cref="IDosingHeadInformationProvider.ChooseDosingHead"/>
        /// <exception cref="ArgumentException" accessor="get">new dosing head type can not be none.</exception>
        /// <exception cref="ArgumentException" accessor="get">headId shall not be empty.</exception>
        public void ChooseDosingHead(DosingHeadType dosingHeadType, Guid headId)
        {
            _dosingStepExecutor.ChooseDosingHead(dosingHeadType, headId);
        }

        /// <see cref="IDosingHeadInformationProvider.InvalidateChosenDosingHead"/>
        public void InvalidateChosenDosingHead()
        {
            // Once a head is removed, the startup block on automatic proceed no longer applies to
            // this workflow.
            _isAutomaticProceedPreventedByStartup = false;
            _dosingStepExecutor.InvalidateChosenDosingHead();

            // The read result is reset before HeadRemoved, so the old head's read status is no
            // longer reported.
            ReadDosingHeadDataResult = ReadDosingHeadDataResult.None;
            StateMachineFire(Trigger.HeadRemoved);
        }

        /// <see cref="IDosingIplacHeadInformationProvider.ReadDosingHeadData"/>
        public void ReadDosingHeadData(DosingHeadType dosingHeadType, Guid headId, bool isNewHeadInserted)
        {
            // isNewHeadInserted is passed through to the result handler; only when it is true does
            // a successful read fire HeadAttached.
            _dosingStepExecutor.ReadDosingHeadData(dosingHeadType, headId, result =>
            {
                HandleReadDosingHeadDataResult(result, isNewHeadInserted);
            });
        }

        private void HandleReadDosingHeadDataResult(AsyncResult readDosingHeadDataResult, bool isNewHeadInserted)
        {
            readDosingHeadDataResult.Handle(
                completedResult =>
                {
                    // Item data is updated before Succeeded is published and before HeadAttached
                    // is fired, so listeners and transitions see the new substance data.
                    UpdateSolutionItemWithDataFromDosingHeadIfNeeded(_dosingStepExecutor.DosingHeadType, _dosingStepExecutor.CurrentSubstanceData);

                    ReadDosingHeadDataResult = ReadDosingHeadDataResult.Succeeded;
                    UpdateRequiredHeadTypeConnectedState();

                    if (isNewHeadInserted)
                    {
                        StateMachineFire(Trigger.HeadAttached);
                    }
                },
                canceledResult =>
                {
                    ReadDosingHeadDataResult = ReadDosingHeadDataResult.Aborted;
                },
                faultedResult =>
                {
                    try
                    {
                        // Rethrown only to sort by type. Spectra exceptions are handled here; any
                        // other exception leaves the handler.
                        faultedResult.RethrowException();
                    }
                    catch (Spectra.BaseFramework.Exceptions.SpectraException)
                    {
                        // No log for 'Disposed' - happens too often, e.g. when switching of a task
                        if (_disposed)
                        {
                            return;
                        }

                        Logger.Debug(
                            "ReadDosingHeadData has failed.",
                            faultedResult.Exception);

                        // Failed is recorded only while the workflow has not been disposed.
                        ReadDosingHeadDataResult = ReadDosingHeadDataResult.Failed;
                    }
                }
            );
        }

        private void UpdateRequiredHeadTypeConnectedState()
        {
            bool isRequiredHeadTypeConnected;
            // With a manual solute, a liquid head is required in every state. With a dosed solute,
            // any head or none is accepted during the Solute part, and a liquid head is required
            // otherwise. Example: a non-liquid head during SolventDosing gives false.
            if (IsManualSolute)
            {
                isRequiredHeadTypeConnected = _dosingStepExecutor.DosingHeadType.GetValueOrDefault() == BusinessLogic.Dosing.DosingHead.DosingHeadType.Liquid && _dosingStepExecutor.DosingHeadType != null;
            }
            else
            {
                isRequiredHeadTypeConnected = this.SolutionPart == SolutionPart.Solute ||
                                              _dosingStepExecutor.DosingHeadType.GetValueOrDefault() ==
                                           BusinessLogic.Dosing.DosingHead.DosingHeadType.Liquid && _dosingStepExecutor.DosingHeadType != null;
            }

            var newPreconditionState = this.PreconditionState.ChangeIsRequiredHeadTypeConnected(isRequiredHeadTypeConnected);

            this.PreconditionState = newPreconditionState;
        }

        /// <summary>
        /// Entry action of the waiting states, also run before dosing. It makes two successive
        /// replacements of PreconditionState, each raising PreconditionStateChanged.
        /// </summary>
        private void ValidateAndUpdateRequiredHeadTypeConnectedState()
        {
            IEnumerable<DosingWorkflowValidationError> newValidationErrors = Validate();
            PreconditionState = PreconditionState.ChangeValidationErrors(newValidationErrors);

            UpdateRequiredHeadTypeConnectedState();
        }

        private void UpdateSolutionItemWithDataFromDosingHeadIfNeeded(
            DosingHeadType? dosingHeadType,
            DosingHeadSubstanceData dosingHeadSubstanceData)
        {
            // Nothing is copied unless a head type and substance data are present and the
            // precondition state marks the data as compatible, valid and not corrupt.
            var dosingHeadConnectedAndDataNotInvalidAndCompatible = dosingHeadType != null &&
                dosingHeadSubstanceData != null && PreconditionState.IsDataVersionCompatible &&
                PreconditionState.IsDosingHeadDataValid && !PreconditionState.IsDosingHeadDataCorrupt;

            if (dosingHeadConnectedAndDataNotInvalidAndCompatible)
            {
                if (this.SolutionPart == SolutionPart.Solute && !IsManualSolute)
                {
                    // in case of manual weighing/dosing do not read solute rfid tag of powder head as
                    // multiple solution items with further solute manual dosings may be added to plan. 
                    _task.UpdateCurrentItemFromSoluteDosingHead(dosingHeadSubstanceData);
                }

                // Solvent data is taken only from a liquid head. With a manual solute, the liquid
                // head's data is copied in every part.
                if (this.SolutionPart == SolutionPart.Solvent || IsManualSolute)
                {
                    if (dosingHeadType.Value == BusinessLogic.Dosing.DosingHead.DosingHeadType.Liquid)
                    {
                        _task.UpdateCurrentItemFromSolventDosingHead(dosingHeadType.Value, dosingHeadSubstanceData);
                    }
                }
            }
        }

        #endregion

        #region IDosingWeighingItemWorkflow - Not Supported

        /// <see cref="IDosingWeighingItemWorkflow.IsRetryPossible"/>
        public bool IsRetryPossible => false;

        /// <see cref="IDosingWeighingItemWorkflow.IsCancelPossible"/>
        public bool IsCancelPossible => false;

        /// <see cref="IDosingWeighingItemWorkflow.IsAddResultPossible"/>
        public bool IsAddResultPossible => false;

        /// <see cref="IDosingWeighingItemWorkflow.IsZeroPossible"/>
        public bool IsZeroPossible => true;

        /// <see cref="IDosingWeighingItemWorkflow.IsTarePossible"/>
        public bool IsTarePossible => true;

        #endregion

        #region ISolutionWeighingItemWorkflow - Not Supported

        /// <see cref="ISolutionWeighingItemWorkflow.CanSuspendExecution" />
        public bool CanSuspendExecution => !IsProcessing;

        /// <see cref="ISolutionWeighingItemWorkflow.UpdateAutomaticProceedAllowed" />
        public void UpdateAutomaticProceedAllowed(bool value)
        {
            // Takes effect on the next HeadAttached in WaitingForSolventHead or
            // WaitingForStartSolventDosing.
            _isAutomaticProceedAllowed = value;
        }

        /// <summary>
        /// Both must hold: allowed from outside and not blocked by the startup flag.
        /// </summary>
        private bool IsAutomaticProceedAllowed => _isAutomaticProceedAllowed && !_isAutomaticProceedPreventedByStartup;

        #endregion

        #region Private methods

        /// <summary>
        /// Validates the dosing head data, the dosing position settings and the settings of the current solution item.
        /// </summary>
        /// <returns>A <see cref="IEnumerable{DosingWorkflowValidationError}"/>.</returns>
        private IEnumerable<DosingWorkflowValidationError> Validate()
        {
            // Combines head-data, dosing-position, fine-adjustment, tolerance-profile, pump,
            // concentration and solute-target checks into one list; an empty list means no errors.
            DosingHeadType? dosingHeadType = _dosingStepExecutor.DosingHeadType;
            DosingHeadSubstanceData dosingHeadSubstanceData = _dosingStepExecutor.CurrentSubstanceData;
            LiquidAlgorithmParameterData liquidAlgorithmParameterData = _dosingStepExecutor.LiquidAlgorithmParameterData;
            DosingHeadProductionData dosingHeadProductionData = _dosingStepExecutor.DosingHeadProductionData;
            int serviceGeneralVersion = _dosingStepExecutor.ServiceGeneralVersion;

            List<DosingWorkflowValidationError> dosingWorkflowValidationErrors = new List<DosingWorkflowValidationError>();

            // Head data is checked only after substance data has been read from a head.
            if (dosingHeadSubstanceData != null)
            {
                var errors =
                    DosingDataValidator.ValidateDosingHeadData(
                        this.ValidationTarget,
                        dosingHeadSubstanceData,
                        liquidAlgorithmParameterData,
                        dosingHeadProductionData,
                        serviceGeneralVersion,
                        _dosingHeadDataValidator);

                dosingWorkflowValidationErrors.AddRange(errors);
            }

            bool isDosingPositionSet = ((IDosingTask)_task).DosingPosition.HasValue;
            bool isVialDetectEnabled = ((IDosingPositionConfigurationProvider)_task.Method).DosingPositionConfiguration.IsVialDetectEnabled;
            // Position and fine-adjustment checks run even when no head is connected.
            dosingWorkflowValidationErrors.AddRange(
                DosingDataValidator.ValidateDosingPosition(
                    isDosingPositionSet,
                    isVialDetectEnabled));

            bool isVialDetectOffsetSet = ((IDosingTask)_task).VialDetectPositionOffset.HasValue;
            bool isVialDetectFineAdjustmentEnabled = ((IDosingPositionConfigurationProvider)_task.Method).DosingPositionConfiguration.IsVialDetectFineAdjustmentEnabled;
            dosingWorkflowValidationErrors.AddRange(
                DosingDataValidator.ValidateFineAdjustment(
                    isVialDetectOffsetSet,
                    isVialDetectFineAdjustmentEnabled,
                    isVialDetectEnabled));

            IEnumerable<DosingWorkflowValidationError> toleranceProfileErrors =
                DosingDataValidator.ValidateToleranceProfile(dosingHeadType, (ISolutionMethod)_task.Method);

            dosingWorkflowValidationErrors.AddRange(toleranceProfileErrors);

            if (_dosingStepExecutor.IsLiquidHeadConnectedAndPumpMissing)
            {
                dosingWorkflowValidationErrors.Add(DosingWorkflowValidationError.PumpNotFound);
            }

            var currentItem = (ISolutionItem)_task.CurrentItem;
            var method = (ISolutionMethod)_task.Method;

            // Molar mass counts as set when the unit is not molar.
            var isMolarMassSet = !method.IsVolumetricConcentrationUnitMolar || currentItem.MolarMass != null;

            // The conversion runs only for a volumetric target with both concentration and density
            // present, and with molar mass available where the unit needs it.
            if (method.TargetConcentrationUnitType == ConcentrationUnitType.Volumetric && currentItem.TargetConcentration != null &&
                currentItem.DensityOfSolution != null)
            {
                if (isMolarMassSet)
                {
                    var calculatedGramPerGramConcentration = _concentrationCalculator
                       .CalculateGramPerGramFromVolumetricConcentration(
                           method.VolumetricConcentrationUnit,
                           currentItem.TargetConcentration,
                           currentItem.DensityOfSolution,
                           currentItem.MolarMass);

                    // A gram-per-gram concentration of 1 or more would mean the solute mass
                    // reaches or exceeds the whole solution mass. Example: 0.25 g/g passes, while
                    // 1.0 g/g adds InvalidCalculatedConcentration.
                    if (calculatedGramPerGramConcentration.Value >= 1)
                    {
                        dosingWorkflowValidationErrors.Add(DosingWorkflowValidationError.InvalidCalculatedConcentration);
                    }
                }
            }

            // The same solute-target check as in AreRequiredSolutionItemParametersValid, so the
            // error also shows while the workflow runs.
            var errorText = MethodsValidation.ValidateTargetWeightSolute(currentItem.TargetWeightSolute);
            if (!string.IsNullOrEmpty(errorText))
            {
                dosingWorkflowValidationErrors.Add(DosingWorkflowValidationError.TargetWeightSoluteTooLow);
            }

            return dosingWorkflowValidationErrors;
        }

        /// <summary>
        /// Lets finish handlers run item-change handling only for items that were excluded.
        /// </summary>
        private void HandleItemChangeFinishedIf(bool condition)
        {
            if (!condition)
            {
                return;
            }

            HandleItemChangeFinished();
        }

        private void HandleItemChangeFinished()
        {
            _itemChangeFinishedHandler.HandleItemChangeFinished();
        }

        private void ResetTaringStateForManualSoluteWeighing()
        {
            _manualWeighingContainerPlacedAndTareState = ManualWeighingTaringState.NotTared;
        }

        /// <summary>
        /// Entry action when Start enters WaitingForSoluteWeightCapture. Taring starts only from
        /// NotTared, so a repeated entry while taring or already tared does nothing.
        /// </summary>
        private void ValidateAndStartTaringForManualSoluteWeighing(Action<object> validationFailedCallback)
        {
            IEnumerable<DosingWorkflowValidationError> validationErrors = Validate();
            if (validationErrors.Any())
            {
                // Workflow cannot be canceled since underlying weighing process still ongoing. Either lifting is done so taring will be cancel (like in state NotTared). Or taring is ongoing and if lift remove is 
                // detected then taring is canceled so state is set to NotTared again. In both cases only a validation failure status is reported to validationFailedCallback so error message may be shown to user.
                // When the problem has been fixed via UI, then the solution will be checked again like if start was pressed. If problem with weighing container placement have persisted then it will be tried to tare again.
                StateMachineFire(Trigger.ValidationFailed);
                validationFailedCallback(validationErrors);

                return;
            }

            if (_manualWeighingContainerPlacedAndTareState == ManualWeighingTaringState.NotTared)
            {
                // Marked Taring before the service call, so IsManualSoluteTaring reports it at
                // once and a repeated entry cannot start a second tare.
                _manualWeighingContainerPlacedAndTareState = ManualWeighingTaringState.Taring;

                var adjustmentProgress =
                    new WeighingProcessProgress<EnvironmentAwareAdjustmentState>(
                        new ProcessProgress<EnvironmentAwareWeighingState, EnvironmentAwareAdjustmentState, WeighingProcessAbortReason>.
                            ProcessFinishedNotifier((progress, outcome) => OnTaringForManualSoluteWeighingFinished(progress, outcome)));

                _environmentAwareWeighingService.StartTareEnvironmentAware(
                    adjustmentProgress,
                    Initiator.Balance);
            }
        }

        /// <summary>
        /// Sets the taring state from the outcome. Only a finished adjustment counts as Tared and
        /// keeps the workflow where it is.
        /// </summary>
        private void OnTaringForManualSoluteWeighingFinished(
            IProcessProgress<EnvironmentAwareWeighingState, EnvironmentAwareAdjustmentState, WeighingProcessAbortReason> progress,
            ProcessOutcome outcome)
        {
            switch (outcome)
            {
                case ProcessOutcome.Success:
                    var adjustmentState = progress.ProcessResult.AdjustmentState;
                    _manualWeighingContainerPlacedAndTareState = adjustmentState == AdjustmentState.Finished
                        ? ManualWeighingTaringState.Tared
                        : ManualWeighingTaringState.NotTared;

                    if (adjustmentState == AdjustmentState.Finished)
                    {
                        // Since workflow state has not changed the UI does not know that the tare is done now and so no UI update is triggered by the tare. Therefore fire state changed
                        var args = new StateChangedEventArgs<DosingWorkflowPreconditionState>(
                            _preconditionState, _preconditionState);
                        PreconditionStateChanged?.WhenNotNull(eventHandler => eventHandler(this, args));
                    }
                    else
                    {
                        // A tare that ended without a finished adjustment abandons the item
                        // workflow, back to settings confirmation.
                        StateMachineFire(Trigger.CancelItemWorkflow);
                    }

                    break;

                case ProcessOutcome.Canceled:
                case ProcessOutcome.Abort:
                    _manualWeighingContainerPlacedAndTareState = ManualWeighingTaringState.NotTared;
                    StateMachineFire(Trigger.CancelItemWorkflow);
                    break;

                case ProcessOutcome.Exception:
                    // The state is reset before HandleWeighingProcessException, so even a rethrown
                    // exception leaves NotTared. Only known refusals reach the trigger.
                    _manualWeighingContainerPlacedAndTareState = ManualWeighingTaringState.NotTared;
                    HandleWeighingProcessException(progress.Exception, "Taring");
                    StateMachineFire(Trigger.CancelItemWorkflow);
                    break;
            }
        }

        #endregion

        #region Threading

        /// <summary>
        /// Fires with an empty follow-up action; the disposal check and locking are in
        /// StateMachineFireAndExecuteAction.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Exceptions are hold by ProcessProgress")]
        private void StateMachineFire(Trigger trigger)
        {
            // To ensure that all following tasks are executed in correct order only
            // one main thread task shall be used.
            // If this starting process would call other main thread blocking tasks, then there
            // could be the case that a later call of task is processed earlier.
            StateMachineFireAndExecuteAction(trigger, () => { });
        }

        /// <summary>
        /// Fires the trigger and then runs the action in one worker task under the service lock, so
        /// the action sees the state after the transition and no other task interleaves. After
        /// Dispose both are skipped with a warning.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Exceptions are hold by ProcessProgress")]
        private void StateMachineFireAndExecuteAction(Trigger trigger, Action action)
        {
            _worker.DoTask(() =>
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    if (_disposed)
                    {
                        Logger.WarnFormat(
                            "{2}: {0} is already disposed. Trigger {1} is not fired in state {3}.",
                            nameof(SolutionWeighingItemWorkflow),
                            trigger,
                            nameof(StateMachineFire),
                            State);

                        return;
                    }

                    _stateMachine.Fire(trigger);
                    action();
                }
            });
        }

        /// <summary>
        /// Start-trigger variant: the validation-failed callback is passed as the trigger parameter
        /// to the entry action of the destination state.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Exceptions are hold by ProcessProgress")]
        private void StateMachineFireStartTrigger(Action<object> validationFailedCallback)
        {
            // To ensure that all following tasks are executed in correct order only
            // one main thread task shall be used.
            // If this starting process would call other main thread blocking tasks, then there
            // could be the case that a later call of task is processed earlier.
            _worker.DoTask(() =>
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    if (_disposed)
                    {
                        Logger.WarnFormat(
                            "{1}: {0} is already disposed. _startTrigger is not fired in state {2}.",
                            nameof(SolutionWeighingItemWorkflow),
                            nameof(StateMachineFireStartTrigger),
                            State);

                        return;
                    }

                    _stateMachine.Fire(_startTrigger, validationFailedCallback);
                }
            });
        }

        /// <summary>
        /// The same pattern for the spillover-confirmed trigger; the destination is SolventDosing
        /// without a spillover check.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Exceptions are hold by ProcessProgress")]
        private void StateMachineFireSpilloverConfirmedTrigger(Action<object> validationFailedCallback)
        {
            // To ensure that all following tasks are executed in correct order only
            // one main thread task shall be used.
            // If this starting process would call other main thread blocking tasks, then there
            // could be the case that a later call of task is processed earlier.
            _worker.DoTask(() =>
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    if (_disposed)
                    {
                        Logger.WarnFormat(
                            "{1}: {0} is already disposed. _spilloverConfirmedTrigger is not fired in state {2}.",
                            nameof(SolutionWeighingItemWorkflow),
                            nameof(StateMachineFireSpilloverConfirmedTrigger),
                            State);

                        return;
                    }

                    _stateMachine.Fire(_spilloverConfirmedTrigger, validationFailedCallback);
                }
            });
        }

        /// <summary>
        /// Raised synchronously on the calling thread, with no sender filtering.
        /// </summary>
        private void FireStateChanged()
        {
            StateChanged?.Invoke(this, EventArgs.Empty);
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private void FireWorkflowAddResultFinished()
        {
            WorkflowAddResultFinished?.Invoke(this, null);
        }

        private void FireDosingHeadConnected()
        {
            DosingHeadConnected?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Safe to call twice in the sense that a second call finds _disposed set and does nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                // Set first, so worker tasks and callbacks still pending see it and return without
                // firing triggers.
                _disposed = true;

                _dateTimeService.TimeChanged -= OnDateTimeServiceTimeChanged;
                _task.PropertyChanged -= OnTaskPropertyChanged;
                _dosingStepExecutor.StateChanged -= OnDosingStepExecutorStateChanged;
                _dosingStepExecutor.DosingHeadConnected -= OnDosingStepExecutorDosingHeadConnected;
                // The executor belongs to this workflow and is disposed with it.
                _dosingStepExecutor.Dispose();
            }
        }

        #endregion

        #region Inner types

        /// <summary>
        /// Internal inputs to the state machine. ValidationFailed, Cancel and CancelItemWorkflow
        /// lead to different targets depending on the current state.
        /// </summary>
        private enum Trigger
        {
            SettingsConfirmed,
            HeadAttached,
            HeadRemoved,
            WaitForSolventHead,
            ValidationFailed,
            Start,
            SpilloverDetected,
            SpilloverConfirmed,
            SolventDosingFinished,
            Cancel,
            CancelItemWorkflow,
            CurrentItemChanged,
            ItemWithFirstOfTwoResultsLoaded,
            ItemWithBothResultsLoaded,
        }

        /// <summary>
        /// Steps of taring the container for manual solute weighing: NotTared, Taring while the
        /// tare runs, and Tared once the adjustment has finished.
        /// </summary>
        private enum ManualWeighingTaringState
        {
            NotTared,
            Taring,
            Tared
        }

        #endregion
    }
}
