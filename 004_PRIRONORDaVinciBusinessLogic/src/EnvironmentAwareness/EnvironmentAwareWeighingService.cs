/*
 * Wraps a weighing service so that result, tare and zero requests run as a guarded process.
 * Discharging is stopped and automatic doors are closed, static charge may be detected, internally
 * discharged and judged by a decider, then the job weighs and the doors reopen. A Stateless state
 * machine drives the steps: public start methods build a job on the business worker, and
 * TryStartWeighing acquires the antistatic and static detection services exclusively before firing
 * WeighingStarted. Device callbacks come back to the worker as triggers, and cancel and abort
 * paths pass through OpeningAutoDoors, which frees resources, to Idle, where the outcome is
 * reported.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;
using log4net;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Antistatic;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.StaticDetect;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.DaVinci.Devices.Door;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;
using Stateless;

namespace PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness
{
    /// <summary>
    /// Environment-aware processes all run through one state machine, so at most one is active at a
    /// time; a start request in any state other than Idle is rejected through AbortStartWeighing.
    /// The per-process fields below are set in TryStartWeighing and reset in CleanupResources and
    /// EnterIdle. Members that only forward to the wrapped weighing service bypass the machine
    /// entirely.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class EnvironmentAwareWeighingService :
        IEnvironmentAwareWeighingService,
        IEnvironmentAware,
        IDisposable
    {
        /// <summary>
        /// Due time handed to the timer factory when a canceling state starts its safe-cancel
        /// timer. When it elapses, SafeCancelTimeoutElapsed moves CancelingClosingAutoDoors,
        /// CancelingDeterminingStaticDetectionState or CancelingWeighing on to OpeningAutoDoors,
        /// even if the canceled operation never reports back.
        /// </summary>
        private const int MaxCancelTimeout = 10000;
        /// <summary>
        /// Negative capture delay. EvaluateEnvironmentAwareResultProcessType maps any value below
        /// zero to CreateResultStableWeight, so CreateStableMainResultAutoDoorAware, which passes
        /// -1, is classified as a stable-weight process.
        /// </summary>
        private const int CaptureStableWeight = -1;
        /// <summary>
        /// Timeout of zero passed to the main result job by CreateStableMainResultAutoDoorAware.
        /// </summary>
        private const ushort NoTimeout = 0;
        /// <summary>
        /// Suppress-alibi flag passed to the main result job by
        /// CreateStableMainResultAutoDoorAware; the other create methods take this flag from their
        /// caller.
        /// </summary>
        private const bool SuppressAlibiId = true;

        /// <summary>
        /// Triggers used only inside this class. They are fired from TryStartWeighing, from entry
        /// actions, device callbacks, the door command event, the safe-cancel timer and the public
        /// cancel methods.
        /// </summary>
        private enum EnvironmentAwareWeighingTrigger
        {
            WeighingStarted,
            CloseAutoDoorsFinished,
            NoAutoDoorsAvailable,
            StaticDetectionStateDetermined,
            StaticDetectionStateEvaluated,
            WeighingFinished,
            IonizingNotApplicable,
            IonizingFinished,
            AutoDoorsOpening,
            WeighingAborted,
            Cancel,
            SafeCancelTimeoutElapsed
        }

        private static readonly ILog Logger = LogManager.GetLogger(typeof(EnvironmentAwareWeighingService));

        /// <summary>
        /// _businessWorker runs deferred triggers through DoTask; _businessWorkerDispatcher is
        /// built on the same worker and brings device callbacks and public requests onto it.
        /// </summary>
        private readonly IWorker _businessWorker;
        private readonly IWorkerDispatcher _businessWorkerDispatcher;
        /// <summary>
        /// Guards the three properties that are read outside worker tasks:
        /// IsEnvironmentAwarenessEnabled, EnvironmentAwareWeighingState and
        /// CurrentEnvironmentAwareWeighingProcessType.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// Callbacks from CancelEnvironmentAwareWeighing(Action). They are added on the worker, and
        /// all of them run, then the list is cleared, the next time the machine enters Idle.
        /// </summary>
        private readonly List<Action> _cancelFinishedHandlers = new List<Action>();
        private readonly IDaVinciWeighingService _weighingService;
        private readonly IDoorAutomationService _doorAutomationService;

        /// <summary>
        /// The machine keeps no state of its own; it reads and writes the locked
        /// EnvironmentAwareWeighingState property through the accessor and mutator passed in the
        /// constructor.
        /// </summary>
        private readonly StateMachine<EnvironmentAwareWeighingState, EnvironmentAwareWeighingTrigger> _stateMachine;
        /// <summary>
        /// These managers hand out the antistatic and static detection services exclusively. A
        /// process holds both from TryStartWeighing until CleanupResources, and the static
        /// detection manager is also passed to each job.
        /// </summary>
        private readonly IResourceManager<IAntistaticService> _antistaticServiceResourceManager;
        private readonly IResourceManager<IStaticDetectionService> _staticDetectionServiceResourceManager;
        private readonly ITimerFactory _timerFactory;

        private bool _isEnvironmentAwarenessEnabled;
        private EnvironmentAwareWeighingProcessType _currentEnvironmentAwareWeighingProcessType;
        private EnvironmentAwareWeighingState _environmentAwareWeighingState;
        /// <summary>
        /// Non-null only while a process owns the service; ReleaseResources sets both back to null,
        /// including after a failed acquisition.
        /// </summary>
        private IAntistaticService _antistaticService;
        private IStaticDetectionService _staticDetectionService;

        /// <summary>
        /// Deciders supplied through SetBadEnvironmentDecider and SetUnknownEnvironmentDecider.
        /// They are asked only when the current job carries no preset IgnoreBadEnvironment or
        /// IgnoreUnknownEnvironment value.
        /// </summary>
        private BadEnvironmentDecider _badEnvironmentDecider;
        private UnknownEnvironmentDecider _unknownEnvironmentDecider;
        /// <summary>
        /// While this is null, IsStaticDetectEnabled and IsInternalIonizerEnabledAndAvailable both
        /// return false, so after the doors are handled the process goes straight to Weighing.
        /// </summary>
        private AntistaticConfiguration _antistaticConfiguration;

        private IEnvironmentAwareWeighingJob _currentWeighingJob;
        private bool _disposed;
        private ITimer _safeCancelTimer;
        /// <summary>
        /// Set from !ignoreStaticCharge in TryStartWeighing. When false, the ClosingAutoDoors
        /// guards route to Weighing even if static detect is enabled.
        /// </summary>
        private bool _requiresStaticChargeAvoidanceIfAvailable;
        /// <summary>
        /// When true, EnterOpeningAutoDoors leaves the doors closed after a job whose outcome is
        /// Success.
        /// </summary>
        private bool _keepAutoDoorsClosedWhenFinished;
        /// <summary>
        /// Completion flags for the three steps started in EnterClosingAutoDoors. Each is set by
        /// its callback, or directly when its step is skipped, and only when all three are true
        /// does CallOnCloseAutoDoorsFinishedAndDischargingStoppedIfDone fire the next trigger.
        /// CleanupResources resets them to false for the next process.
        /// </summary>
        private bool _isInternalDischargingStopped;
        private bool _isExternalDischargingStopped;
        private bool _isCloseAutoDoorsFinished;
        /// <summary>
        /// Set once an Open door command is seen, or at once when no auto door is configured. After
        /// that, a Close door command cancels the process.
        /// </summary>
        private bool _isOpenDoorCommandStartedEventConsidered;

        /// <exception cref="ArgumentNullException">The specified resource manager <paramref name="antistaticServiceResourceManager"/> is null.</exception>
        /// <exception cref="ArgumentNullException">The specified resource manager <paramref name="staticDetectionServiceResourceManager"/> is null.</exception>
        /// <exception cref="ArgumentNullException">The specified worker <paramref name="businessWorker"/> is null.</exception>
        /// <exception cref="ArgumentNullException">The specified timer factory <paramref name="timerFactory"/> is null.</exception>
        /// <exception cref="ArgumentNullException">The specified weighing service <paramref name="weighingService"/> is null.</exception>
        public EnvironmentAwareWeighingService(
            IWorker businessWorker,
            IDaVinciWeighingService weighingService,
            IDoorAutomationService doorAutomationService,
            IResourceManager<IAntistaticService> antistaticServiceResourceManager,
            IResourceManager<IStaticDetectionService> staticDetectionServiceResourceManager,
            ITimerFactory timerFactory)
        {
            _businessWorker = ParameterHelper.ThrowIfNull(businessWorker, "businessWorker");
            _businessWorkerDispatcher = new WorkerDispatcher(businessWorker, () => false);
            _weighingService = ParameterHelper.ThrowIfNull(weighingService, "weighingService");
            _doorAutomationService = ParameterHelper.ThrowIfNull(doorAutomationService, "doorAutomationService");
            _antistaticServiceResourceManager = ParameterHelper.ThrowIfNull(antistaticServiceResourceManager, "antistaticServiceResourceManager");
            _staticDetectionServiceResourceManager = ParameterHelper.ThrowIfNull(staticDetectionServiceResourceManager, "staticDetectionServiceResourceManager");
            _timerFactory = ParameterHelper.ThrowIfNull(timerFactory, "timerFactory");
            // Because the state lives in the locked property, the machine and
            // EnvironmentAwareWeighingState cannot disagree, and the state can be queried from
            // other threads.
            _stateMachine = new StateMachine<EnvironmentAwareWeighingState, EnvironmentAwareWeighingTrigger>(
                () => EnvironmentAwareWeighingState,
                (state) => EnvironmentAwareWeighingState = state);

            SetupStateMachine();
        }

        /// <summary>
        /// Builds the whole transition table. Most working states send WeighingAborted to
        /// OpeningAutoDoors and map Cancel to a matching Canceling state. Each Canceling state
        /// accepts the late completion of the step it canceled, some also the safe-cancel timeout,
        /// and their only way on is OpeningAutoDoors, which in turn leads only to Idle.
        /// </summary>
        private void SetupStateMachine()
        {
            // Sets the start state directly. EnterIdle does not run here, because entry actions
            // run only on transitions made through Fire.
            EnvironmentAwareWeighingState = EnvironmentAwareWeighingState.Idle;

            // Every completed transition is logged and raises
            // EnvironmentAwareWeighingStateChanged.
            _stateMachine.OnTransitioned(OnStateTransition);
            // By default Stateless throws when the current state does not permit a trigger. This
            // handler replaces that with a debug log, so triggers that arrive too late are
            // dropped, for example a SafeCancelTimeoutElapsed in a state without that transition.
            _stateMachine.OnUnhandledTrigger(OnUnhandledTrigger);

            // Cancel while Idle re-enters Idle. That runs EnterIdle again, so a handler just
            // queued by CancelEnvironmentAwareWeighing(Action) is invoked without waiting for any
            // process.
            _stateMachine.Configure(EnvironmentAwareWeighingState.Idle)
                .OnEntry(EnterIdle)
                .Permit(EnvironmentAwareWeighingTrigger.WeighingStarted, EnvironmentAwareWeighingState.ClosingAutoDoors)
                .PermitReentry(EnvironmentAwareWeighingTrigger.Cancel);

            // Each pair of PermitIf guards is an exact complement, so exactly one target applies
            // per trigger, as Stateless requires. Example: ignoreStaticCharge true makes
            // _requiresStaticChargeAvoidanceIfAvailable false, so both triggers lead to Weighing.
            // With static detect enabled and avoidance required, closed doors lead to
            // DeterminingStaticDetectionState, but with no auto doors the machine goes directly to
            // EvaluatingStaticDetectionState and uses the detection status as it stands.
            _stateMachine.Configure(EnvironmentAwareWeighingState.ClosingAutoDoors)
                .OnEntry(EnterClosingAutoDoors)
                .PermitIf(EnvironmentAwareWeighingTrigger.CloseAutoDoorsFinished, EnvironmentAwareWeighingState.DeterminingStaticDetectionState,
                    () => IsStaticDetectEnabled() && _requiresStaticChargeAvoidanceIfAvailable)
                .PermitIf(EnvironmentAwareWeighingTrigger.CloseAutoDoorsFinished, EnvironmentAwareWeighingState.Weighing,
                    () => !IsStaticDetectEnabled() || !_requiresStaticChargeAvoidanceIfAvailable)
                .PermitIf(EnvironmentAwareWeighingTrigger.NoAutoDoorsAvailable, EnvironmentAwareWeighingState.EvaluatingStaticDetectionState,
                    () => IsStaticDetectEnabled() && _requiresStaticChargeAvoidanceIfAvailable)
                .PermitIf(EnvironmentAwareWeighingTrigger.NoAutoDoorsAvailable, EnvironmentAwareWeighingState.Weighing,
                    () => !IsStaticDetectEnabled() || !_requiresStaticChargeAvoidanceIfAvailable)
                .Permit(EnvironmentAwareWeighingTrigger.WeighingAborted, EnvironmentAwareWeighingState.OpeningAutoDoors)
                .Permit(EnvironmentAwareWeighingTrigger.Cancel, EnvironmentAwareWeighingState.CancelingClosingAutoDoors);

            // Waits for whatever comes first: the pending close and discharge steps
            // (CloseAutoDoorsFinished, or NoAutoDoorsAvailable), a failed close (WeighingAborted),
            // or the safe-cancel timeout. Each of these leads to OpeningAutoDoors.
            _stateMachine.Configure(EnvironmentAwareWeighingState.CancelingClosingAutoDoors)
                .OnEntry(EnterCancelingAutoDoors)
                .Permit(EnvironmentAwareWeighingTrigger.CloseAutoDoorsFinished, EnvironmentAwareWeighingState.OpeningAutoDoors)
                .Permit(EnvironmentAwareWeighingTrigger.NoAutoDoorsAvailable, EnvironmentAwareWeighingState.OpeningAutoDoors)
                .Permit(EnvironmentAwareWeighingTrigger.WeighingAborted, EnvironmentAwareWeighingState.OpeningAutoDoors)
                .Permit(EnvironmentAwareWeighingTrigger.SafeCancelTimeoutElapsed, EnvironmentAwareWeighingState.OpeningAutoDoors);

            // The guard is evaluated when StaticDetectionStateDetermined fires. Ionizing is chosen
            // only if awareness is still enabled, a configuration is set, its ionizer is enabled,
            // and the acquired antistatic service reports its module available.
            _stateMachine.Configure(EnvironmentAwareWeighingState.DeterminingStaticDetectionState)
                .OnEntry(EnterDeterminingStaticDetectionState)
                .PermitIf(EnvironmentAwareWeighingTrigger.StaticDetectionStateDetermined, EnvironmentAwareWeighingState.EvaluatingStaticDetectionStateWithInternalIonizing,
                    IsInternalIonizerEnabledAndAvailable)
                .PermitIf(EnvironmentAwareWeighingTrigger.StaticDetectionStateDetermined, EnvironmentAwareWeighingState.EvaluatingStaticDetectionState,
                    () => !IsInternalIonizerEnabledAndAvailable())
                .Permit(EnvironmentAwareWeighingTrigger.WeighingAborted, EnvironmentAwareWeighingState.OpeningAutoDoors)
                .Permit(EnvironmentAwareWeighingTrigger.Cancel, EnvironmentAwareWeighingState.CancelingDeterminingStaticDetectionState);

            // StaticDetectionStateDetermined is accepted here because a detection started before
            // the cancel can still finish with a normal result. A Stopped result arrives as
            // WeighingAborted instead.
            _stateMachine.Configure(EnvironmentAwareWeighingState.CancelingDeterminingStaticDetectionState)
                .OnEntry(EnterCancelingDeterminingStaticChargeDetection)
                .Permit(EnvironmentAwareWeighingTrigger.StaticDetectionStateDetermined, EnvironmentAwareWeighingState.OpeningAutoDoors)
                .Permit(EnvironmentAwareWeighingTrigger.WeighingAborted, EnvironmentAwareWeighingState.OpeningAutoDoors)
                .Permit(EnvironmentAwareWeighingTrigger.SafeCancelTimeoutElapsed, EnvironmentAwareWeighingState.OpeningAutoDoors);

            // Three outcomes of EnterEvaluatingStaticDetectionStateWithInternalIonizing: a status
            // already below threshold goes to Weighing, an exceeded threshold ionizes and then
            // determines the status again, and any other status falls back to plain evaluation.
            _stateMachine.Configure(EnvironmentAwareWeighingState.EvaluatingStaticDetectionStateWithInternalIonizing)
                .OnEntry(EnterEvaluatingStaticDetectionStateWithInternalIonizing)
                .Permit(EnvironmentAwareWeighingTrigger.StaticDetectionStateEvaluated, EnvironmentAwareWeighingState.Weighing)
                .Permit(EnvironmentAwareWeighingTrigger.IonizingNotApplicable, EnvironmentAwareWeighingState.EvaluatingStaticDetectionState)
                .Permit(EnvironmentAwareWeighingTrigger.IonizingFinished, EnvironmentAwareWeighingState.DeterminingStaticDetectionStateAfterIonizing)
                .Permit(EnvironmentAwareWeighingTrigger.WeighingAborted, EnvironmentAwareWeighingState.OpeningAutoDoors)
                .Permit(EnvironmentAwareWeighingTrigger.Cancel, EnvironmentAwareWeighingState.CancelingEvaluatingStaticDetectionStateWithInternalIonizing);

            // SafeCancelTimeoutElapsed is not permitted here. When the timer started on entry
            // elapses in this state, OnUnhandledTrigger logs it, and the state is left only
            // through the listed triggers.
            _stateMachine.Configure(EnvironmentAwareWeighingState.CancelingEvaluatingStaticDetectionStateWithInternalIonizing)
                .OnEntry(EnterCancelingEvaluatingStaticDetectionStateWithInternalIonizing)
                .Permit(EnvironmentAwareWeighingTrigger.StaticDetectionStateEvaluated, EnvironmentAwareWeighingState.OpeningAutoDoors)
                .Permit(EnvironmentAwareWeighingTrigger.IonizingFinished, EnvironmentAwareWeighingState.OpeningAutoDoors)
                .Permit(EnvironmentAwareWeighingTrigger.WeighingAborted, EnvironmentAwareWeighingState.OpeningAutoDoors);

            // Reuses EnterDeterminingStaticDetectionState after a timed internal discharge. From
            // here StaticDetectionStateDetermined always leads to the plain
            // EvaluatingStaticDetectionState, so ionizing runs at most once per process.
            _stateMachine.Configure(EnvironmentAwareWeighingState.DeterminingStaticDetectionStateAfterIonizing)
                .OnEntry(EnterDeterminingStaticDetectionState)
                .Permit(EnvironmentAwareWeighingTrigger.StaticDetectionStateDetermined, EnvironmentAwareWeighingState.EvaluatingStaticDetectionState)
                .Permit(EnvironmentAwareWeighingTrigger.WeighingAborted, EnvironmentAwareWeighingState.OpeningAutoDoors)
                .Permit(EnvironmentAwareWeighingTrigger.Cancel, EnvironmentAwareWeighingState.CancelingDeterminingStaticDetectionState);

            // The last gate before weighing. StaticDetectionStateEvaluated is fired for a
            // BelowThreshold status, or when a decider or a preset job flag chooses to ignore the
            // environment.
            _stateMachine.Configure(EnvironmentAwareWeighingState.EvaluatingStaticDetectionState)
                .OnEntry(EnterEvaluatingStaticDetectionState)
                .Permit(EnvironmentAwareWeighingTrigger.StaticDetectionStateEvaluated, EnvironmentAwareWeighingState.Weighing)
                .Permit(EnvironmentAwareWeighingTrigger.WeighingAborted, EnvironmentAwareWeighingState.OpeningAutoDoors)
                .Permit(EnvironmentAwareWeighingTrigger.Cancel, EnvironmentAwareWeighingState.CancelingEvaluatingStaticDetectionState);

            // Left when the pending decision completes: ignoring arrives as
            // StaticDetectionStateEvaluated and refusing as WeighingAborted, and both go to
            // OpeningAutoDoors. No safe-cancel timer is started in this state.
            _stateMachine.Configure(EnvironmentAwareWeighingState.CancelingEvaluatingStaticDetectionState)
                .OnEntry(EnterCancelingEvaluatingStaticDetectionState)
                .Permit(EnvironmentAwareWeighingTrigger.WeighingAborted, EnvironmentAwareWeighingState.OpeningAutoDoors)
                .Permit(EnvironmentAwareWeighingTrigger.StaticDetectionStateEvaluated, EnvironmentAwareWeighingState.OpeningAutoDoors);

            // Weighing has no WeighingAborted transition. The job's completion callback, fired as
            // WeighingFinished, is what moves the machine on.
            _stateMachine.Configure(EnvironmentAwareWeighingState.Weighing)
                .OnEntry(EnterExecuteWeighing)
                .Permit(EnvironmentAwareWeighingTrigger.WeighingFinished, EnvironmentAwareWeighingState.OpeningAutoDoors)
                .Permit(EnvironmentAwareWeighingTrigger.Cancel, EnvironmentAwareWeighingState.CancelingWeighing);

            // After CancelJob the machine waits for the job's completion callback, or for the
            // safe-cancel timeout if that callback does not arrive.
            _stateMachine.Configure(EnvironmentAwareWeighingState.CancelingWeighing)
                .OnEntry(EnterCancelingWeighing)
                .Permit(EnvironmentAwareWeighingTrigger.WeighingFinished, EnvironmentAwareWeighingState.OpeningAutoDoors)
                .Permit(EnvironmentAwareWeighingTrigger.SafeCancelTimeoutElapsed, EnvironmentAwareWeighingState.OpeningAutoDoors);

            // Entry opens the doors as needed, releases resources and defers AutoDoorsOpening, so
            // this state leads only to Idle. Cancel arriving here goes to OnUnhandledTrigger, but
            // a queued cancel callback still runs in EnterIdle.
            _stateMachine.Configure(EnvironmentAwareWeighingState.OpeningAutoDoors)
                .OnEntry(EnterOpeningAutoDoors)
                .Permit(EnvironmentAwareWeighingTrigger.AutoDoorsOpening, EnvironmentAwareWeighingState.Idle);
        }

        /// <summary>
        /// Runs on the business worker, called from the public start methods. The request is
        /// rejected without touching the running process when the machine is not Idle or when
        /// either exclusive service cannot be acquired. Otherwise the process fields are set before
        /// WeighingStarted fires, because EnterClosingAutoDoors and the ClosingAutoDoors guards
        /// read them.
        /// </summary>
        private void TryStartWeighing(IEnvironmentAwareWeighingJob newWeighingJob, EnvironmentAwareWeighingProcessType newEnvironmentAwareWeighingProcessType, bool ignoreStaticCharge, bool keepAutoDoorsClosedWhenFinished)
        {
            // Read first only for the rejection log, which names the process type that is already
            // running.
            EnvironmentAwareWeighingProcessType currentEnvironmentAwareWeighingProcessType = CurrentEnvironmentAwareWeighingProcessType;

            EnvironmentAwareWeighingState currentEnvironmentAwareWeighingState = EnvironmentAwareWeighingState;
            // Starting is allowed only from Idle. A process in any other state, including one that
            // is canceling or opening its doors, makes the new job fail with
            // OtherWeighingProcessAlreadyRunning.
            if (currentEnvironmentAwareWeighingState != EnvironmentAwareWeighingState.Idle)
            {
                string logDetails = StringHelper.Format("State of current weighing process: {0}", currentEnvironmentAwareWeighingState);
                AbortStartWeighing(newWeighingJob, newEnvironmentAwareWeighingProcessType, WeighingProcessAbortReason.OtherWeighingProcessAlreadyRunning, logDetails, currentEnvironmentAwareWeighingProcessType);
                return;
            }

            if (!TryAcquireResources())
            {
                string[] notAvailableResources = GetNotAvailableResources();
                string logDetails = StringHelper.Format("The following resources were not available: {0}", string.Join(",", notAvailableResources));
                AbortStartWeighing(newWeighingJob, newEnvironmentAwareWeighingProcessType, WeighingProcessAbortReason.ResourcesNotAvailable, logDetails, currentEnvironmentAwareWeighingProcessType);
                return;
            }

            CurrentEnvironmentAwareWeighingProcessType = newEnvironmentAwareWeighingProcessType;
            _currentWeighingJob = newWeighingJob;
            _requiresStaticChargeAvoidanceIfAvailable = !ignoreStaticCharge;
            _keepAutoDoorsClosedWhenFinished = keepAutoDoorsClosedWhenFinished;
            _stateMachine.Fire(EnvironmentAwareWeighingTrigger.WeighingStarted);
        }

        /// <summary>
        /// A rejected job never enters the machine, so EnterIdle will not report it. It is aborted
        /// with the reason and notified directly here.
        /// </summary>
        private static void AbortStartWeighing(IEnvironmentAwareWeighingJob newWeighingJob, EnvironmentAwareWeighingProcessType newEnvironmentAwareWeighingProcessType, WeighingProcessAbortReason abortReason, string logDetails, EnvironmentAwareWeighingProcessType currentEnvironmentAwareWeighingProcessType)
        {
            Logger.WarnFormat(CultureInfo.InvariantCulture, "Could not start new weighing of type {0}.\n\tAbort reason: {1}\n\t{2}\n\tType of current weighing process: {3}", newEnvironmentAwareWeighingProcessType, abortReason, logDetails, currentEnvironmentAwareWeighingProcessType);
            newWeighingJob.AbortJob(abortReason);
            newWeighingJob.NotifyJobOutcome();
        }

        /// <summary>
        /// Both acquisitions are always attempted, because &amp;&amp; is applied only after both
        /// calls. If either fails, ReleaseResources returns the one that succeeded and leaves both
        /// fields null, so a failed start holds nothing.
        /// </summary>
        private bool TryAcquireResources()
        {
            bool antistaticServiceAvailable = _antistaticServiceResourceManager.TryAcquireExclusive(out _antistaticService);
            bool staticDetectionServiceAvailable = _staticDetectionServiceResourceManager.TryAcquireExclusive(out _staticDetectionService);
            bool allResourcesAvailable = antistaticServiceAvailable && staticDetectionServiceAvailable;
            if (!allResourcesAvailable)
            {
                ReleaseResources();
            }
            return allResourcesAvailable;
        }

        /// <summary>
        /// Lists the full type name of each service field that is null at the time of the call. The
        /// result is used only to build the rejection log text.
        /// </summary>
        private string[] GetNotAvailableResources()
        {
            List<string> notAvailableResources = new List<string>();

            if (_antistaticService == null)
            {
                notAvailableResources.Add(typeof(IAntistaticService).FullName);
            }

            if (_staticDetectionService == null)
            {
                notAvailableResources.Add(typeof(IStaticDetectionService).FullName);
            }

            return notAvailableResources.ToArray();
        }

        /// <summary>
        /// Ends a process. The type returns to None, the job is reported once through
        /// NotifyJobOutcome, and pending cancel callbacks run. The job field is cleared before the
        /// notification, so the service no longer refers to the finished job while its outcome is
        /// delivered. On a Cancel re-entry with no job, only the cancel callbacks run.
        /// </summary>
        private void EnterIdle()
        {
            CurrentEnvironmentAwareWeighingProcessType = EnvironmentAwareWeighingProcessType.None;

            if (_currentWeighingJob != null)
            {
                var weighingJob = _currentWeighingJob;
                _currentWeighingJob = null;
                weighingJob.NotifyJobOutcome();
            }

            HandleCancelFinished();
        }

        /// <summary>
        /// Starts up to three independent steps: stopping internal discharging (only with static
        /// detect enabled), stopping external discharging (when auto doors or static detect are
        /// present), and closing the doors (when any auto door is configured). Skipped steps set
        /// their completion flag at once. The final DoTask re-checks the flags, so the next trigger
        /// fires even when every step was skipped. Subscribing to door commands here lets a manual
        /// door opening during the process cancel it.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All exceptions are handed over to process initiator, who is responsible of handling it.")]
        private void EnterClosingAutoDoors()
        {
            _doorAutomationService.AutomatedDoorCommandStarted += OnDoorAutomationServiceAutomatedDoorCommandStarted;

            bool isStaticDetectEnabled = IsStaticDetectEnabled();
            if (isStaticDetectEnabled)
            {
                try
                {
                    _antistaticService.StopDischargingInternal(
                        () =>
                        {
                            _businessWorkerDispatcher.DispatchToWorker(OnStopDischargingInternalFinished);
                        });
                }
                catch (SpectraException ex)
                {
                    // A SpectraException from the internal stop aborts the job with that
                    // exception. WeighingAborted is then handed to the worker as a separate task
                    // instead of being fired inside this entry action.
                    _currentWeighingJob.AbortJobWithException(ex);
                    _businessWorker.DoTask(() => _stateMachine.Fire(EnvironmentAwareWeighingTrigger.WeighingAborted));
                }
            }
            else
            {
                _isInternalDischargingStopped = true;
            }

            bool isAnyAutoDoorConfigured = _doorAutomationService.IsAnyAutoDoorConfigured;
            if (isAnyAutoDoorConfigured || isStaticDetectEnabled)
            {
                _antistaticService.StopDischargingExternal(() =>
                {
                    _businessWorkerDispatcher.DispatchToWorker(OnStopDischargingExternalFinished);
                });
            }
            else
            {
                _isExternalDischargingStopped = true;
            }

            if (isAnyAutoDoorConfigured)
            {
                // Jobs started from a key press or over SICS close the doors with
                // CloseAutoDoorsImmediately; other initiators use CloseAutoDoors.
                bool closeImmediately = _currentWeighingJob.Initiator == Initiator.KeyEnter ||
                                        _currentWeighingJob.Initiator == Initiator.Sics;
                if (closeImmediately)
                {
                    Logger.Debug("EnterClosingAutoDoors: CloseAutoDoors immediately.");
                    _doorAutomationService.CloseAutoDoorsImmediately(
                        success =>
                        {
                            _businessWorkerDispatcher.DispatchToWorker(() =>
                            {
                                OnCloseAutoDoorsFinished(success);
                            });
                        });
                }
                else
                {
                    Logger.Debug("EnterClosingAutoDoors: CloseAutoDoors.");
                    _doorAutomationService.CloseAutoDoors(
                        success =>
                        {
                            _businessWorkerDispatcher.DispatchToWorker(() =>
                            {
                                OnCloseAutoDoorsFinished(success);
                            });
                        });
                }
            }
            else
            {
                // Without auto doors nothing is closed, so the close step is complete at once. The
                // open-command flag is also set, so any Close command event cancels the process.
                _isOpenDoorCommandStartedEventConsidered = true;
                _isCloseAutoDoorsFinished = true;
            }

            // Covers the case where all three flags were set synchronously above. When a step is
            // still pending, this check does nothing, and that step's callback repeats it later.
            _businessWorker.DoTask(CallOnCloseAutoDoorsFinishedAndDischargingStoppedIfDone);
        }

        /// <summary>
        /// Antistatic callbacks arrive on the worker through the dispatcher. Each sets its flag and
        /// re-checks, so whichever step finishes last triggers the transition.
        /// </summary>
        private void OnStopDischargingInternalFinished()
        {
            _isInternalDischargingStopped = true;
            CallOnCloseAutoDoorsFinishedAndDischargingStoppedIfDone();
        }

        private void OnStopDischargingExternalFinished()
        {
            _isExternalDischargingStopped = true;
            CallOnCloseAutoDoorsFinishedAndDischargingStoppedIfDone();
        }

        /// <summary>
        /// A failed close always aborts the process through WeighingAborted, which both
        /// ClosingAutoDoors and CancelingClosingAutoDoors permit. The job is canceled here only
        /// when no cancel is in progress, because EnterCancelingAutoDoors has already called
        /// CancelJob in that case.
        /// </summary>
        private void OnCloseAutoDoorsFinished(bool success)
        {
            if (success)
            {
                _isCloseAutoDoorsFinished = true;
                CallOnCloseAutoDoorsFinishedAndDischargingStoppedIfDone();
            }
            else
            {
                if (!HasCloseAutoDoorsBeenCanceled())
                {
                    // A state other than ClosingAutoDoors at this point is only logged; the job is
                    // still canceled.
                    if (EnvironmentAwareWeighingState != EnvironmentAwareWeighingState.ClosingAutoDoors)
                    {
                        Logger.WarnFormat("Unexpected state ({0}) when OnCloseAutoDoorsFinished was called. Canceling weighing process. - WeighingProcessType: {1}", EnvironmentAwareWeighingState, CurrentEnvironmentAwareWeighingProcessType);
                    }

                    Logger.DebugFormat("Doors could not be closed (EnvironmentAwareWeighingState: {0}). Canceling weighing process. - WeighingProcessType: {1}", EnvironmentAwareWeighingState, CurrentEnvironmentAwareWeighingProcessType);
                    _currentWeighingJob.CancelJob();
                }

                _stateMachine.Fire(EnvironmentAwareWeighingTrigger.WeighingAborted);
            }
        }

        /// <summary>
        /// Example: doors configured and static detect disabled. The internal flag is set directly,
        /// then the external stop and door close callbacks arrive in either order, and the second
        /// of them fires the trigger.
        /// </summary>
        private void CallOnCloseAutoDoorsFinishedAndDischargingStoppedIfDone()
        {
            if (_isInternalDischargingStopped && _isExternalDischargingStopped && _isCloseAutoDoorsFinished)
            {
                OnCloseAutoDoorsFinishedAndDischargingStopped();
            }
        }

        /// <summary>
        /// The trigger follows the door configuration at this moment: configured doors give
        /// CloseAutoDoorsFinished, and none give NoAutoDoorsAvailable, whose guards may skip the
        /// detection step.
        /// </summary>
        private void OnCloseAutoDoorsFinishedAndDischargingStopped()
        {
            EnvironmentAwareWeighingTrigger newTrigger = _doorAutomationService.IsAnyAutoDoorConfigured
                ? EnvironmentAwareWeighingTrigger.CloseAutoDoorsFinished
                : EnvironmentAwareWeighingTrigger.NoAutoDoorsAvailable;
            _stateMachine.Fire(newTrigger);
        }

        private bool HasCloseAutoDoorsBeenCanceled()
        {
            bool closeAutoDoorsCanceled = EnvironmentAwareWeighingState == EnvironmentAwareWeighingState.CancelingClosingAutoDoors;
            return closeAutoDoorsCanceled;
        }

        // Checks if user opened doors manually, e.g by an SICS command.
        private void OnDoorAutomationServiceAutomatedDoorCommandStarted(object sender, AutomatedDoorCommandStartedEventArgs e)
        {
            if (_disposed)
            {
                return;
            }

            // An Open command only arms the flag. The process is canceled by a Close command that
            // follows it, or by any Close command when no auto door is configured, because the
            // flag is then set on entry. Cancel is fired directly from the event, and states
            // without a Cancel transition log and ignore it.
            if (e.DoorCommandType == DoorCommandType.Open)
            {
                _isOpenDoorCommandStartedEventConsidered = true;
                return;
            }

            if (e.DoorCommandType == DoorCommandType.Close && _isOpenDoorCommandStartedEventConsidered)
            {
                Logger.DebugFormat("Doors have been opened (EnvironmentAwareWeighingState: {0}). Canceling weighing process. - WeighingProcessType: {1}", EnvironmentAwareWeighingState, CurrentEnvironmentAwareWeighingProcessType);
                _stateMachine.Fire(EnvironmentAwareWeighingTrigger.Cancel);
            }
        }

        /// <summary>
        /// The safe-cancel timer is started before the door service is asked to stop closing, so
        /// the state is left after the timeout even if no close callback returns. The job is
        /// canceled right away.
        /// </summary>
        private void EnterCancelingAutoDoors()
        {
            StartSafeCancelTimer();

            _doorAutomationService.CancelClosingOfAutoDoors();
            _currentWeighingJob.CancelJob();
        }

        /// <summary>
        /// Creates a new timer on each call and keeps it in _safeCancelTimer.
        /// CleanupSafeCancelTimer disposes it when the process reaches OpeningAutoDoors, or on
        /// Dispose.
        /// </summary>
        private void StartSafeCancelTimer()
        {
            Logger.DebugFormat("SafeCancelTimer has been started (EnvironmentAwareWeighingState: {0}, WeighingProcessType: {1})", EnvironmentAwareWeighingState, CurrentEnvironmentAwareWeighingProcessType);
            _safeCancelTimer = _timerFactory.CreateTimer(OnCancelTimeoutElapsed, null, MaxCancelTimeout, -1);
        }

        /// <summary>
        /// Fires SafeCancelTimeoutElapsed from the timer callback itself, not through the worker
        /// dispatcher.
        /// </summary>
        private void OnCancelTimeoutElapsed(object state)
        {
            Logger.DebugFormat("SafeCancelTimer has elapsed (EnvironmentAwareWeighingState: {0}, WeighingProcessType: {1})", EnvironmentAwareWeighingState, CurrentEnvironmentAwareWeighingProcessType);
            _stateMachine.Fire(EnvironmentAwareWeighingTrigger.SafeCancelTimeoutElapsed);
        }

        /// <summary>
        /// Three conditions must all hold: awareness enabled, a configuration set, and its
        /// StaticDetectMode equal to Enabled. The result is read when a job is built and again in
        /// the guards at transition time, so toggling awareness or replacing the configuration
        /// between those points changes the route.
        /// </summary>
        private bool IsStaticDetectEnabled()
        {
            if (!IsEnvironmentAwarenessEnabled)
            {
                return false;
            }
            if (!IsAntistaticConfigured())
            {
                return false;
            }

            bool isStaticDetectEnabled = _antistaticConfiguration.StaticDetectMode == StaticDetectMode.Enabled;
            return isStaticDetectEnabled;
        }

        /// <summary>
        /// Uses the same prerequisites as IsStaticDetectEnabled, then checks the ionizer flag, then
        /// asks the acquired antistatic service. It is reached only from a guard while a process
        /// holds that service.
        /// </summary>
        private bool IsInternalIonizerEnabledAndAvailable()
        {
            if (!IsEnvironmentAwarenessEnabled)
            {
                return false;
            }
            if (!IsAntistaticConfigured())
            {
                return false;
            }
            if (!_antistaticConfiguration.IsIonizerEnabled)
            {
                return false;
            }
            return _antistaticService.IsAntistaticModuleAvailable;
        }

        private bool IsAntistaticConfigured()
        {
            bool isAntistaticConfigured = _antistaticConfiguration != null;
            return isAntistaticConfigured;
        }

        /// <summary>
        /// Reuses a known detection result. Only an Unknown or Stopped status starts a new
        /// detection, using the configured threshold in mg. With a wrong drip tray mounted, no
        /// detection is started and StaticDetectionStateDetermined fires anyway, so evaluation
        /// later reports WrongDripTrayMounted through the unknown-environment decider.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All exceptions are handed over to process initiator, who is responsible of handling it.")]
        private void EnterDeterminingStaticDetectionState()
        {
            DetectionStatus currentDetectionStatus = _staticDetectionService.DetectionStatus;
            if (IsStaticDetectionStateUnknown(currentDetectionStatus))
            {
                if (_staticDetectionService.IsWrongDripTrayMounted)
                {
                    _businessWorker.DoTask(() => _stateMachine.Fire(EnvironmentAwareWeighingTrigger.StaticDetectionStateDetermined));
                    return;
                }

                try
                {
                    // Example: a configured threshold of 5 becomes a Weight of 5 mg.
                    Weight thresholdWeight = Weight.Create(_antistaticConfiguration.StaticDetectDetectionThreshold, WeightUnit.mg);
                    _staticDetectionService.StartDetection(
                        thresholdWeight,
                        (status, weight) =>
                        {
                            // The result is dispatched to the worker, and only the status is used;
                            // the weight delivered with it is not read here.
                            _businessWorkerDispatcher.DispatchToWorker(() =>
                            {
                                OnStaticDetectionFinished(status);
                            });
                        });
                }
                catch (Exception ex)
                {
                    // Any exception while starting detection aborts the job with that exception
                    // and defers WeighingAborted, which both states using this entry action
                    // permit.
                    _currentWeighingJob.AbortJobWithException(ex);
                    _businessWorker.DoTask(() => _stateMachine.Fire(EnvironmentAwareWeighingTrigger.WeighingAborted));
                }
            }
            else
            {
                _businessWorker.DoTask(() => _stateMachine.Fire(EnvironmentAwareWeighingTrigger.StaticDetectionStateDetermined));
            }
        }

        /// <summary>
        /// Unknown and Stopped both mean there is no usable result yet, so either one starts a
        /// fresh detection.
        /// </summary>
        private static bool IsStaticDetectionStateUnknown(DetectionStatus detectionStatus)
        {
            bool isDetectionStatusUnknown = detectionStatus == DetectionStatus.Unknown || detectionStatus == DetectionStatus.Stopped;
            return isDetectionStatusUnknown;
        }

        /// <summary>
        /// Stopped is taken as a canceled detection and aborts the process. Every other status,
        /// including ThresholdExceeded and Error, counts as determined and is judged in the
        /// evaluation state.
        /// </summary>
        private void OnStaticDetectionFinished(DetectionStatus detectionStatus)
        {
            if (IsStaticDetectionCanceled(detectionStatus))
            {
                Logger.DebugFormat("Static charge detection has been canceled (EnvironmentAwareWeighingState: {0}). Canceling weighing process. - WeighingProcessType: {1}", EnvironmentAwareWeighingState, CurrentEnvironmentAwareWeighingProcessType);
                _stateMachine.Fire(EnvironmentAwareWeighingTrigger.WeighingAborted);
            }
            else
            {
                _stateMachine.Fire(EnvironmentAwareWeighingTrigger.StaticDetectionStateDetermined);
            }
        }

        private static bool IsStaticDetectionCanceled(DetectionStatus detectionStatus)
        {
            bool isCanceled = detectionStatus == DetectionStatus.Stopped;
            return isCanceled;
        }

        /// <summary>
        /// Asks the detection service to cancel and cancels the job. A Stopped result then becomes
        /// WeighingAborted in OnStaticDetectionFinished, and any other result becomes
        /// StaticDetectionStateDetermined. Either of these, or the timeout, leads to
        /// OpeningAutoDoors.
        /// </summary>
        private void EnterCancelingDeterminingStaticChargeDetection()
        {
            StartSafeCancelTimer();

            _staticDetectionService.CancelDetection();
            _currentWeighingJob.CancelJob();
        }

        /// <summary>
        /// BelowThreshold goes straight on. ThresholdExceeded starts a timed internal discharge
        /// with the configured InternalIonizerDuration value, and its completion fires
        /// IonizingFinished for a second determination. Any other status skips ionizing.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All exceptions are handed over to process initiator, who is responsible of handling it.")]
        private void EnterEvaluatingStaticDetectionStateWithInternalIonizing()
        {
            DetectionStatus detectionStatus = _staticDetectionService.DetectionStatus;

            if (IsDetectionStatusOk(detectionStatus))
            {
                _businessWorker.DoTask(() => _stateMachine.Fire(EnvironmentAwareWeighingTrigger.StaticDetectionStateEvaluated));
            }
            else
            {
                if (IsDetectionStatusNok(detectionStatus))
                {
                    try
                    {
                        _antistaticService.StartTimedDischargingInternal(_antistaticConfiguration.InternalIonizerDuration.Value, () =>
                            _businessWorker.DoTask(() => _stateMachine.Fire(EnvironmentAwareWeighingTrigger.IonizingFinished)));
                    }
                    catch (SpectraException ex)
                    {
                        _currentWeighingJob.AbortJobWithException(ex);
                        _businessWorker.DoTask(() => _stateMachine.Fire(EnvironmentAwareWeighingTrigger.WeighingAborted));
                    }
                }
                else
                {
                    _businessWorker.DoTask(() => _stateMachine.Fire(EnvironmentAwareWeighingTrigger.IonizingNotApplicable));
                }
            }
        }

        /// <summary>
        /// Stops the internal discharge, then cancels the job. If stopping throws a
        /// SpectraException, CancelJob is skipped, the job is aborted with the exception instead,
        /// and WeighingAborted leads to OpeningAutoDoors.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All exceptions are handed over to process initiator, who is responsible of handling it.")]
        private void EnterCancelingEvaluatingStaticDetectionStateWithInternalIonizing()
        {
            StartSafeCancelTimer();

            try
            {
                _antistaticService.StopDischargingInternal();
                _currentWeighingJob.CancelJob();
            }
            catch (SpectraException ex)
            {
                _currentWeighingJob.AbortJobWithException(ex);
                _businessWorker.DoTask(() => _stateMachine.Fire(EnvironmentAwareWeighingTrigger.WeighingAborted));
            }
        }

        /// <summary>
        /// Only BelowThreshold passes without a decision. Any other status, including
        /// ThresholdExceeded again after ionizing, goes to CallDeciderOrCancelWeighing.
        /// </summary>
        private void EnterEvaluatingStaticDetectionState()
        {
            DetectionStatus detectionStatus = _staticDetectionService.DetectionStatus;

            if (IsDetectionStatusOk(detectionStatus))
            {
                _businessWorker.DoTask(() => _stateMachine.Fire(EnvironmentAwareWeighingTrigger.StaticDetectionStateEvaluated));
            }
            else
            {
                CallDeciderOrCancelWeighing(detectionStatus);
            }
        }

        /// <summary>
        /// No safe-cancel timer is started here. The state ends when the pending decision fires
        /// StaticDetectionStateEvaluated or WeighingAborted.
        /// </summary>
        private void EnterCancelingEvaluatingStaticDetectionState()
        {
            _currentWeighingJob.CancelJob();
        }

        private static bool IsDetectionStatusOk(DetectionStatus detectionStatus)
        {
            bool isDetectionStatusOk = detectionStatus == DetectionStatus.BelowThreshold;
            return isDetectionStatusOk;
        }

        private static bool IsDetectionStatusNok(DetectionStatus detectionStatus)
        {
            bool isDetectionNok = detectionStatus == DetectionStatus.ThresholdExceeded;
            return isDetectionNok;
        }

        /// <summary>
        /// A wrong drip tray overrides the status and is always reported as an unknown environment.
        /// Otherwise ThresholdExceeded is a bad environment, and each other status maps to a
        /// StaticDetectionFailureReason for the unknown-environment decider; Unknown, Stopped and
        /// Running share UnknownState. A status not listed throws InvalidOperationException.
        /// </summary>
        private void CallDeciderOrCancelWeighing(DetectionStatus detectionStatus)
        {
            if (_staticDetectionService.IsWrongDripTrayMounted)
            {
                CallUnknownEnvironmentDeciderOrCancelWeighing(StaticDetectionFailureReason.WrongDripTrayMounted);
                return;
            }

            switch (detectionStatus)
            {
                case DetectionStatus.ThresholdExceeded:
                    // The approximate weighing error is passed only when
                    // StaticDetectDisplayApproximateWeighingError is set and true. When it is null
                    // or false, the decider gets a null weight.
                    Weight weighingError = null;
                    if (_antistaticConfiguration.StaticDetectDisplayApproximateWeighingError != null &&
                        _antistaticConfiguration.StaticDetectDisplayApproximateWeighingError.Value)
                    {
                        weighingError = _staticDetectionService.WeighingError;
                    }
                    CallBadEnvironmentDeciderOrCancelWeighing(weighingError);
                    break;

                case DetectionStatus.NotAvailable:
                    CallUnknownEnvironmentDeciderOrCancelWeighing(StaticDetectionFailureReason.StaticDetectionCannotBeExecuted);
                    break;

                case DetectionStatus.Error:
                    CallUnknownEnvironmentDeciderOrCancelWeighing(StaticDetectionFailureReason.Error);
                    break;

                case DetectionStatus.Unknown:
                case DetectionStatus.Stopped:
                case DetectionStatus.Running:
                    CallUnknownEnvironmentDeciderOrCancelWeighing(StaticDetectionFailureReason.UnknownState);
                    break;

                case DetectionStatus.UpperContactsOpen:
                    CallUnknownEnvironmentDeciderOrCancelWeighing(StaticDetectionFailureReason.UpperContactOpen);
                    break;

                case DetectionStatus.LowerContactsOpen:
                    CallUnknownEnvironmentDeciderOrCancelWeighing(StaticDetectionFailureReason.LowerContactOpen);
                    break;

                case DetectionStatus.Unstable:
                    CallUnknownEnvironmentDeciderOrCancelWeighing(StaticDetectionFailureReason.UnstableEnvironment);
                    break;

                default:
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Value {0} of {1} not supported.", detectionStatus, typeof(DetectionStatus)));
            }
        }

        /// <summary>
        /// A preset IgnoreBadEnvironment on the job answers without asking the decider. Example:
        /// false cancels the job and aborts at once, and true proceeds to Weighing.
        /// </summary>
        private void CallBadEnvironmentDeciderOrCancelWeighing(Weight weighingError)
        {
            if (_currentWeighingJob.IgnoreBadEnvironment != null)
            {
                BadOrUnknownEnvironmentUserDecisionCallback(_currentWeighingJob.IgnoreBadEnvironment.Value);
                return;
            }

            _badEnvironmentDecider.Invoke(weighingError, BadOrUnknownEnvironmentUserDecisionCallback);
        }

        /// <summary>
        /// Same shortcut, using IgnoreUnknownEnvironment, for every failure reason other than an
        /// exceeded threshold.
        /// </summary>
        private void CallUnknownEnvironmentDeciderOrCancelWeighing(StaticDetectionFailureReason staticDetectionFailureReason)
        {
            if (_currentWeighingJob.IgnoreUnknownEnvironment != null)
            {
                BadOrUnknownEnvironmentUserDecisionCallback(_currentWeighingJob.IgnoreUnknownEnvironment.Value);
                return;
            }
            
            _unknownEnvironmentDecider.Invoke(staticDetectionFailureReason, BadOrUnknownEnvironmentUserDecisionCallback);
        }

        /// <summary>
        /// Called either directly with a preset value or later by a decider. Ignoring fires
        /// StaticDetectionStateEvaluated, which leads from EvaluatingStaticDetectionState to
        /// Weighing; refusing cancels the job and fires WeighingAborted. If Cancel arrived while a
        /// decider was asking, both triggers lead from CancelingEvaluatingStaticDetectionState to
        /// OpeningAutoDoors instead.
        /// </summary>
        private void BadOrUnknownEnvironmentUserDecisionCallback(bool hasBadOrUnknownEnvironmentToBeIgnored)
        {
            if (hasBadOrUnknownEnvironmentToBeIgnored)
            {
                _stateMachine.Fire(EnvironmentAwareWeighingTrigger.StaticDetectionStateEvaluated);
            }
            else
            {
                _currentWeighingJob.CancelJob();
                _stateMachine.Fire(EnvironmentAwareWeighingTrigger.WeighingAborted);
            }
        }

        /// <summary>
        /// The job performs the actual weighing with the wrapped service. Its completion callback
        /// is dispatched to the worker as WeighingFinished, which leads to OpeningAutoDoors from
        /// both Weighing and CancelingWeighing.
        /// </summary>
        private void EnterExecuteWeighing()
        {
            _currentWeighingJob.StartWeighingOperation(() =>
            {
                _businessWorkerDispatcher.DispatchToWorker(() => _stateMachine.Fire(EnvironmentAwareWeighingTrigger.WeighingFinished));
            });
        }

        /// <summary>
        /// The timer is started before CancelJob, so OpeningAutoDoors is reached after the timeout
        /// even if the job's completion callback never runs.
        /// </summary>
        private void EnterCancelingWeighing()
        {
            StartSafeCancelTimer();

            _currentWeighingJob.CancelJob();
        }

        /// <summary>
        /// Door command events stop being handled once the process is ending. Example:
        /// keepAutoDoorsClosedWhenFinished true with Outcome Success gives openAutoDoors = false ||
        /// false = false, and the doors stay closed. A null or any other outcome, or a false keep
        /// flag, opens them.
        /// </summary>
        private void EnterOpeningAutoDoors()
        {
            _doorAutomationService.AutomatedDoorCommandStarted -= OnDoorAutomationServiceAutomatedDoorCommandStarted;

            bool isSuccessfulJob = _currentWeighingJob.Outcome != null && _currentWeighingJob.Outcome.Value == ProcessOutcome.Success;
            bool openAutoDoors = !_keepAutoDoorsClosedWhenFinished || !isSuccessfulJob;
            if (openAutoDoors)
            {
                _doorAutomationService.OpenAutoDoors();
            }

            // Resources are released before AutoDoorsOpening is deferred, so the services are free
            // again by the time the machine reaches Idle and accepts a new start.
            CleanupResources();

            _businessWorker.DoTask(() => _stateMachine.Fire(EnvironmentAwareWeighingTrigger.AutoDoorsOpening));
        }

        /// <summary>
        /// Resets every per-process flag, so the next EnterClosingAutoDoors starts from false. The
        /// job itself stays set until EnterIdle reports it.
        /// </summary>
        private void CleanupResources()
        {
            CleanupSafeCancelTimer();
            ReleaseResources();
            _isInternalDischargingStopped = false;
            _isExternalDischargingStopped = false;
            _isCloseAutoDoorsFinished = false;
            _isOpenDoorCommandStartedEventConsidered = false;
        }

        private void CleanupSafeCancelTimer()
        {
            Logger.DebugFormat("SafeCancelTimer has been cleaned (EnvironmentAwareWeighingState: {0}, WeighingProcessType: {1})", EnvironmentAwareWeighingState, CurrentEnvironmentAwareWeighingProcessType);
            if (_safeCancelTimer != null)
            {
                _safeCancelTimer.Dispose();
                _safeCancelTimer = null;
            }
        }

        /// <summary>
        /// Releases in the reverse order of acquisition and nulls each field, so a second call does
        /// nothing.
        /// </summary>
        private void ReleaseResources()
        {
            if (_staticDetectionService != null)
            {
                _staticDetectionServiceResourceManager.Release(_staticDetectionService);
                _staticDetectionService = null;
            }
            if (_antistaticService != null)
            {
                _antistaticServiceResourceManager.Release(_antistaticService);
                _antistaticService = null;
            }
        }

        /// <summary>
        /// Runs after each transition on the thread that fired the trigger and raises the public
        /// state change event with empty arguments. Subscribers can read
        /// EnvironmentAwareWeighingState to get the new state.
        /// </summary>
        private void OnStateTransition(StateMachine<EnvironmentAwareWeighingState, EnvironmentAwareWeighingTrigger>.Transition transition)
        {
            Logger.DebugFormat(CultureInfo.InvariantCulture, "EnvironmentAwareWeighingState transition: {0} [trigger: {1}] => {2} - WeighingProcessType: {3}", transition.Source, transition.Trigger, transition.Destination, CurrentEnvironmentAwareWeighingProcessType);

            var handler = EnvironmentAwareWeighingStateChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void OnUnhandledTrigger(EnvironmentAwareWeighingState state, EnvironmentAwareWeighingTrigger trigger)
        {
            Logger.DebugFormat("Ignored EnvironmentAwareWeighingState transition: state: {0}, trigger: {1} - WeighingProcessType: {2}", state, trigger, CurrentEnvironmentAwareWeighingProcessType);
        }

        #region IWeighingService Members

        /// <summary>
        /// This member and the other members that only call _weighingService forward straight to it
        /// without consulting the state machine, so they act immediately, even while an
        /// environment-aware process is running.
        /// </summary>
        public bool IsInitialZeroAvailable
        {
            get { return _weighingService.IsInitialZeroAvailable; }
        }

        /// <exception cref="ArgumentNullException">The specified tolerance profile <paramref name="value"/> is null.</exception>
        public IToleranceProfile CurrentToleranceProfile
        {
            get { return _weighingService.CurrentToleranceProfile; }
            set { _weighingService.CurrentToleranceProfile = value; }
        }
        
        /// <exception cref="ArgumentNullException">The specified value <paramref name="value"/> for adding the event handler is null.</exception>
        public event EventHandler<TareActionStateChangedEventArgs> TareActionStateChanged
        {
            // The accessors add and remove the handler on the wrapped service's event, so
            // subscriptions live there and this class keeps no handler list.
            add { _weighingService.TareActionStateChanged += value; }
            remove { _weighingService.TareActionStateChanged -= value; }
        }

        /// <exception cref="ArgumentNullException">The specified value <paramref name="value"/> for adding the event handler is null.</exception>
        public event EventHandler<ZeroActionStateChangedEventArgs> ZeroActionStateChanged
        {
            add { _weighingService.ZeroActionStateChanged += value; }
            remove { _weighingService.ZeroActionStateChanged -= value; }
        }

        /// <exception cref="ArgumentNullException">The specified value <paramref name="value"/> for adding the event handler is null.</exception>
        public event EventHandler<InitialZeroActionStateChangedEventArgs> InitialZeroActionStateChanged
        {
            add { _weighingService.InitialZeroActionStateChanged += value; }
            remove { _weighingService.InitialZeroActionStateChanged -= value; }
        }

        /// <exception cref="ArgumentNullException">The specified value <paramref name="value"/> for adding the event handler is null.</exception>
        public event EventHandler<CurrentToleranceProfileChangedEventArgs> CurrentToleranceProfileChanged
        {
            add { _weighingService.CurrentToleranceProfileChanged += value; }
            remove { _weighingService.CurrentToleranceProfileChanged -= value; }
        }

        /// <exception cref="ArgumentNullException">The specified value <paramref name="value"/> for adding the event handler is null.</exception>
        public event EventHandler<StateChangedEventArgs> StateChanged
        {
            add { _weighingService.StateChanged += value; }
            remove { _weighingService.StateChanged -= value; }
        }

        /// <exception cref="ArgumentNullException">The specified value <paramref name="value"/> for adding the event handler is null.</exception>
        public event EventHandler<IntervalWeighingUpdateEventArgs> IntervalWeighingUpdate
        {
            add { _weighingService.IntervalWeighingUpdate += value; }
            remove { _weighingService.IntervalWeighingUpdate -= value; }
        }

        /// <exception cref="ArgumentNullException">The specified value <paramref name="value"/> for adding the event handler is null.</exception>
        public event EventHandler<MainWeightUpdateEventArgs> MainWeightUpdate
        {
            add { _weighingService.MainWeightUpdate += value; }
            remove { _weighingService.MainWeightUpdate -= value; }
        }

        /// <exception cref="ArgumentNullException">The specified value <paramref name="value"/> for adding the event handler is null.</exception>
        public event EventHandler<HostWeightUpdateEventArgs> HostWeightUpdate
        {
            add { _weighingService.HostWeightUpdate += value; }
            remove { _weighingService.HostWeightUpdate -= value; }
        }

        /// <exception cref="ArgumentNullException">The specified value <paramref name="value"/> for adding the event handler is null.</exception>
        public event EventHandler<BalanceWeightStateUpdateEventArgs> BalanceWeightStateUpdate
        {
            add { _weighingService.BalanceWeightStateUpdate += value; }
            remove { _weighingService.BalanceWeightStateUpdate -= value; }
        }

        #endregion

        #region IEnvironmentAwareWeighingService Members

        /// <summary>
        /// Awareness is read at job creation and in the guards. Turning it off makes
        /// IsStaticDetectEnabled and IsInternalIonizerEnabledAndAvailable return false, so a
        /// process that reaches those checks afterwards skips detection and ionizing.
        /// </summary>
        public void EnableEnvironmentAwareness()
        {
            IsEnvironmentAwarenessEnabled = true;
        }
        
        public void DisableEnvironmentAwareness()
        {
            IsEnvironmentAwarenessEnabled = false;
        }

        /// <summary>
        /// Guarded by _lock because Enable and Disable set it without going through the worker,
        /// while guards read it on the worker.
        /// </summary>
        public bool IsEnvironmentAwarenessEnabled
        {
            get
            {
                lock (_lock)
                {
                    return _isEnvironmentAwarenessEnabled;
                }
            }
            private set
            {
                lock (_lock)
                {
                    _isEnvironmentAwarenessEnabled = value;
                }
            }
        }

        public OperatingState OperatingState
        {
            get { return _weighingService.OperatingState; }
        }

        public BalanceWeightState BalanceWeightState
        {
            get { return _weighingService.BalanceWeightState; }
        }

        public byte HostWeightUpdateRate
        {
            get { return _weighingService.HostWeightUpdateRate; }
            set { _weighingService.HostWeightUpdateRate = value; }
        }

        /// <exception cref="ArgumentNullException">The specified result callback <paramref name="resultCallback"/> is null.</exception>
        public void StartTare(Action<AdjustmentState> resultCallback, Initiator initiator)
        {
            _weighingService.StartTare(resultCallback, initiator);
        }

        public bool TareImmediately()
        {
            return _weighingService.TareImmediately();
        }

        /// <exception cref="ArgumentNullException">The specified tare value <paramref name="tareValue"/> is null.</exception>
        /// <exception cref="ArgumentException">The specified tare value <paramref name="tareValue"/> contains an invalid result.</exception>
        /// <exception cref="ArgumentException">The specified tare value <paramref name="tareValue"/> contains a result with a mode which is not allowed to manually set a tare value.</exception>
        public void SetTare(WeightValue tareValue)
        {
            _weighingService.SetTare(tareValue);
        }

        public TareWeightResult GetTare()
        {
            return _weighingService.GetTare();
        }

        public void ClearTare()
        {
            _weighingService.ClearTare();
        }

        /// <exception cref="ArgumentNullException">The specified result callback <paramref name="resultCallback"/> is null.</exception>
        public void StartZero(Action<AdjustmentState> resultCallback, Initiator initiator)
        {
            _weighingService.StartZero(resultCallback, initiator);
        }

        public bool ZeroImmediately()
        {
            return _weighingService.ZeroImmediately();
        }

        /// <exception cref="ArgumentNullException">The specified result callback <paramref name="resultCallback"/> is null.</exception>
        public void StartInitialZero(Action<AdjustmentState> resultCallback, Initiator initiator)
        {
            _weighingService.StartInitialZero(resultCallback, initiator);
        }

        public Initiator ZeroTareInitiator
        {
            get { return _weighingService.ZeroTareInitiator; }
        }

        public FullWeightSample DisplayWeight
        {
            get { return _weighingService.DisplayWeight; }
        }

        public WeightUnit DisplayUnit
        {
            get { return _weighingService.DisplayUnit; }
            set { _weighingService.DisplayUnit = value; }
        }

        public WeightUnit InfoUnit
        {
            get { return _weighingService.InfoUnit; }
            set { _weighingService.InfoUnit = value; }
        }

        public void Clear()
        {
            _weighingService.Clear();
        }

        /// <exception cref="ArgumentOutOfRangeException"><para>The specified range index <paramref name="rangeIndex"/> is less than zero.</para>
        ///     <para>- or -</para>
        ///     <para>The specified range index <paramref name="rangeIndex"/> is greater than or equal to the number of unit ranges.</para></exception>
        public decimal GetUnitRangeResolution(WeightUnit unit, int rangeIndex)
        {
            return _weighingService.GetUnitRangeResolution(unit, rangeIndex);
        }

        public void CancelMainResult()
        {
            _weighingService.CancelMainResult();
        }

        /// <exception cref="ArgumentNullException">The specified result callback <paramref name="resultCallback"/> is null.</exception>
        public void CreateMainResult(ushort timeout, int captureDelay, bool suppressAlibiId, Action<MainResult> resultCallback)
        {
            _weighingService.CreateMainResult(timeout, captureDelay, suppressAlibiId, resultCallback);
        }

        /// <exception cref="ArgumentNullException">The specified result callback <paramref name="resultCallback"/> is null.</exception>
        public void CreateMainResultWithDosingStability(bool suppressAlibiId, Action<MainResult> resultCallback)
        {
            _weighingService.CreateMainResultWithDosingStability(suppressAlibiId, resultCallback);
        }

        public ResultCreationState MainResultCreationState
        {
            get { return _weighingService.MainResultCreationState; }
        }

        /// <exception cref="ArgumentNullException">The specified value <paramref name="value"/> for adding the event handler is null.</exception>
        public event EventHandler MainResultCreationStateUpdate
        {
            add { _weighingService.MainResultCreationStateUpdate += value; }
            remove { _weighingService.MainResultCreationStateUpdate -= value; }
        }

        public bool IsCreateMeanValueResultAvailable
        {
            get { return _weighingService.IsCreateMeanValueResultAvailable; }
        }

        /// <exception cref="ArgumentOutOfRangeException">The specified capture delay <paramref name="captureDelay"/> is less than or equal to zero.</exception>
        /// <exception cref="ArgumentOutOfRangeException">The specified capture duration at quiescent balance <paramref name="captureDuration"/> is less than or equal to zero.</exception>
        /// <exception cref="ArgumentNullException">The specified result callback <paramref name="resultCallback"/> is null.</exception>
        /// <exception cref="NotSupportedException">The service is not supported.</exception>
        public void CreateMeanValueResult(ushort captureDelay, ushort captureDuration, Action<MainResult> resultCallback)
        {
            _weighingService.CreateMeanValueResult(captureDelay, captureDuration, resultCallback);
        }

        public ResultCreationState MeanValueResultCreationState
        {
            get { return _weighingService.MeanValueResultCreationState; }
        }

        /// <exception cref="ArgumentNullException">The specified value <paramref name="value"/> for adding the event handler is null.</exception>
        public event EventHandler MeanValueResultCreationStateUpdate
        {
            add { _weighingService.MeanValueResultCreationStateUpdate += value; }
            remove { _weighingService.MeanValueResultCreationStateUpdate -= value; }
        }

        public void CancelMeanValueResult()
        {
            _weighingService.CancelMeanValueResult();
        }

        public void CancelHostResult()
        {
            _weighingService.CancelHostResult();
        }

        public WeightUnit HostUnit
        {
            get { return _weighingService.HostUnit; }
            set { _weighingService.HostUnit = value; }
        }

        /// <exception cref="ArgumentNullException">The specified result callback <paramref name="resultCallback"/> is null.</exception>
        public void CreateHostResult(ushort timeout, decimal captureDelay, bool suppressAlibiId, Action<HostResult> resultCallback)
        {
            _weighingService.CreateHostResult(timeout, captureDelay, suppressAlibiId, resultCallback);
        }

        /// <exception cref="ArgumentOutOfRangeException">The specified sample ratio <paramref name="sampleRatio"/> is less than one.</exception>
        public void StartIntervalWeighingStream(ushort sampleRatio)
        {
            _weighingService.StartIntervalWeighingStream(sampleRatio);
        }

        public void StopIntervalWeighingStream()
        {
            _weighingService.StopIntervalWeighingStream();
        }

        public SensorValues GetSensorValues()
        {
            return _weighingService.GetSensorValues();
        }

        public void SetInternalWeightPosition(InternalWeightPosition internalWeightPosition)
        {
            _weighingService.SetInternalWeightPosition(internalWeightPosition);
        }

        public InternalWeightPosition GetInternalWeightPosition()
        {
            return _weighingService.GetInternalWeightPosition();
        }

        /// <summary>
        /// Raised from OnStateTransition after every transition.
        /// </summary>
        public event EventHandler EnvironmentAwareWeighingStateChanged;

        /// <summary>
        /// Storage for the state machine's state. The lock lets other threads read it while the
        /// worker changes it, and the private setter is used only by the machine's mutator and
        /// SetupStateMachine.
        /// </summary>
        public EnvironmentAwareWeighingState EnvironmentAwareWeighingState
        {
            get
            {
                lock (_lock)
                {
                    return _environmentAwareWeighingState;
                }
            }
            private set
            {
                lock (_lock)
                {
                    _environmentAwareWeighingState = value;
                }
            }
        }

        /// <summary>
        /// None while Idle. It is set in TryStartWeighing just before WeighingStarted and reset in
        /// EnterIdle.
        /// </summary>
        public EnvironmentAwareWeighingProcessType CurrentEnvironmentAwareWeighingProcessType
        {
            get
            {
                lock (_lock)
                {
                    return _currentEnvironmentAwareWeighingProcessType;
                }
            }
            private set
            {
                lock (_lock)
                {
                    _currentEnvironmentAwareWeighingProcessType = value;
                }
            }
        }

        /// <summary>
        /// Each public start method follows the same pattern: on the worker it builds a job around
        /// the wrapped service and the static detection resource manager, classifies the process,
        /// and calls TryStartWeighing, so a busy service rejects the request instead of queueing
        /// it. Mean value results consider static charge and reopen the doors afterwards.
        /// </summary>
        public void CreateMeanValueResultEnvironmentAware(Initiator initiator, ushort captureDelay, ushort captureDuration, IWeighingProcessProgress<EnvironmentAwareMainResult> createMeanValueResultProcessProgress)
        {
            _businessWorkerDispatcher.DispatchToWorker(() =>
            {
                EnvironmentAwareCreateMeanValueResultJob currentJob = new EnvironmentAwareCreateMeanValueResultJob(
                        initiator,
                        _weighingService,
                        _staticDetectionServiceResourceManager,
                        IsStaticDetectEnabled(),
                        captureDelay,
                        captureDuration,
                        createMeanValueResultProcessProgress);
                // Example: captureDelay 0 gives CreateMeanValueResultImmediate, and 3 gives
                // CreateMeanValueResultDelayed.
                EnvironmentAwareWeighingProcessType newProcessType = EvaluateEnvironmentAwareMeanValueResultProccessType(captureDelay);
                const bool ignoreStaticCharge = false;
                const bool keepAutoDoorsClosedWhenFinished = false;
                TryStartWeighing(
                    currentJob,
                    newProcessType,
                    ignoreStaticCharge,
                    keepAutoDoorsClosedWhenFinished);
            });
        }

        /// <summary>
        /// Main result with caller-given timing. Static charge is considered, and the doors open
        /// again at the end.
        /// </summary>
        public void CreateMainResultEnvironmentAware(Initiator initiator, ushort timeout, int captureDelay, bool suppressAlibiId,
            IWeighingProcessProgress<EnvironmentAwareMainResult> createMainResultProcessProgress)
        {
            _businessWorkerDispatcher.DispatchToWorker(() =>
            {
                EnvironmentAwareCreateMainResultJob currentJob = new EnvironmentAwareCreateMainResultJob(
                    initiator,
                    _weighingService,
                    _staticDetectionServiceResourceManager,
                    IsStaticDetectEnabled(),
                    timeout,
                    captureDelay,
                    suppressAlibiId,
                    createMainResultProcessProgress);
                EnvironmentAwareWeighingProcessType newProcessType = EvaluateEnvironmentAwareResultProcessType(captureDelay);
                const bool ignoreStaticCharge = false;
                const bool keepAutoDoorsClosedWhenFinished = false;
                TryStartWeighing(
                    currentJob,
                    newProcessType,
                    ignoreStaticCharge,
                    keepAutoDoorsClosedWhenFinished);
            });
        }

        /// <summary>
        /// Same as CreateMainResultEnvironmentAware, except that the doors stay closed after a
        /// successful result.
        /// </summary>
        public void CreateMainResultEnvironmentAwareAndKeepDoorsClosedWhenFinished(Initiator initiator, ushort timeout, int captureDelay, bool suppressAlibiId, IWeighingProcessProgress<EnvironmentAwareMainResult> createMainResultProcessProgress)
        {
            _businessWorkerDispatcher.DispatchToWorker(() =>
            {
                EnvironmentAwareCreateMainResultJob currentJob = new EnvironmentAwareCreateMainResultJob(
                    initiator,
                    _weighingService,
                    _staticDetectionServiceResourceManager,
                    IsStaticDetectEnabled(),
                    timeout,
                    captureDelay,
                    suppressAlibiId,
                    createMainResultProcessProgress);
                EnvironmentAwareWeighingProcessType newProcessType = EvaluateEnvironmentAwareResultProcessType(captureDelay);
                const bool ignoreStaticCharge = false;
                const bool keepAutoDoorsClosedWhenFinished = true;
                TryStartWeighing(
                    currentJob,
                    newProcessType,
                    ignoreStaticCharge,
                    keepAutoDoorsClosedWhenFinished);
            });
        }

        /// <summary>
        /// Stable-weight main result with no timeout and the alibi id suppressed. Static charge is
        /// ignored, so after discharging is stopped and the doors are handled, the process goes
        /// straight to weighing.
        /// </summary>
        public void CreateStableMainResultAutoDoorAware(Initiator initiator, IWeighingProcessProgress<EnvironmentAwareMainResult> createMainResultProcessProgress)
        {
            _businessWorkerDispatcher.DispatchToWorker(() =>
            {
                EnvironmentAwareCreateMainResultJob currentJob = new EnvironmentAwareCreateMainResultJob(
                    initiator,
                    _weighingService,
                    _staticDetectionServiceResourceManager,
                    IsStaticDetectEnabled(),
                    NoTimeout,
                    CaptureStableWeight,
                    SuppressAlibiId,
                    createMainResultProcessProgress);
                EnvironmentAwareWeighingProcessType newProcessType = EvaluateEnvironmentAwareResultProcessType(CaptureStableWeight);
                const bool ignoreStaticCharge = true;
                const bool keepAutoDoorsClosedWhenFinished = false;
                TryStartWeighing(
                    currentJob,
                    newProcessType,
                    ignoreStaticCharge,
                    keepAutoDoorsClosedWhenFinished);
            });
        }

        /// <summary>
        /// Host result. Unlike the main result variants with caller-given timing, static charge is
        /// ignored here.
        /// </summary>
        public void CreateHostResultEnvironmentAware(Initiator initiator, ushort timeout, int captureDelay, bool suppressAlibiId,
            IWeighingProcessProgress<EnvironmentAwareHostResult> createHostResultProcessProgress)
        {
            _businessWorkerDispatcher.DispatchToWorker(() =>
            {
                EnvironmentAwareCreateHostResultJob currentJob = new EnvironmentAwareCreateHostResultJob(
                    initiator,
                    _weighingService,
                    _staticDetectionServiceResourceManager,
                    IsStaticDetectEnabled(),
                    timeout,
                    captureDelay,
                    suppressAlibiId,
                    createHostResultProcessProgress);
                EnvironmentAwareWeighingProcessType newProcessType = EvaluateEnvironmentAwareResultProcessType(captureDelay);
                const bool ignoreStaticCharge = true;
                const bool keepAutoDoorsClosedWhenFinished = false;
                TryStartWeighing(
                    currentJob,
                    newProcessType,
                    ignoreStaticCharge,
                    keepAutoDoorsClosedWhenFinished);
            });
        }

        /// <summary>
        /// Tare and zero both consider static charge and reopen the doors. Their process type is
        /// fixed rather than derived from a capture delay.
        /// </summary>
        public void StartTareEnvironmentAware(IWeighingProcessProgress<EnvironmentAwareAdjustmentState> tareProcessProgress, Initiator initiator)
        {
            _businessWorkerDispatcher.DispatchToWorker(() =>
            {
                EnvironmentAwareTareJob currentJob = new EnvironmentAwareTareJob(
                    initiator,
                    _weighingService,
                    _staticDetectionServiceResourceManager,
                    IsStaticDetectEnabled(),
                    tareProcessProgress);
                const EnvironmentAwareWeighingProcessType newProcessType = EnvironmentAwareWeighingProcessType.Tare;
                const bool ignoreStaticCharge = false;
                const bool keepAutoDoorsClosedWhenFinished = false;
                TryStartWeighing(
                    currentJob,
                    newProcessType,
                    ignoreStaticCharge,
                    keepAutoDoorsClosedWhenFinished);
            });
        }

        public void StartZeroEnvironmentAware(IWeighingProcessProgress<EnvironmentAwareAdjustmentState> zeroProcessProgress, Initiator initiator)
        {
            _businessWorkerDispatcher.DispatchToWorker(() =>
            {
                EnvironmentAwareZeroJob currentJob = new EnvironmentAwareZeroJob(
                    initiator,
                    _weighingService,
                    _staticDetectionServiceResourceManager,
                    IsStaticDetectEnabled(),
                    zeroProcessProgress);
                const EnvironmentAwareWeighingProcessType newProcessType = EnvironmentAwareWeighingProcessType.Zero;
                const bool ignoreStaticCharge = false;
                const bool keepAutoDoorsClosedWhenFinished = false;
                TryStartWeighing(
                    currentJob,
                    newProcessType,
                    ignoreStaticCharge,
                    keepAutoDoorsClosedWhenFinished);
            });
        }

        /// <summary>
        /// Initial zero passes false for static detection to the job, ignores static charge, and
        /// keeps the doors closed after success. When the wrapped service reports initial zero as
        /// unavailable, the request is rejected with InitialZeroNotAllowed before any resource is
        /// acquired.
        /// </summary>
        public void StartInitialZeroEnvironmentAware(IWeighingProcessProgress<EnvironmentAwareAdjustmentState> initialZeroProcessProgress, Initiator initiator)
        {
            _businessWorkerDispatcher.DispatchToWorker(() =>
            {
                EnvironmentInitialAwareZeroJob currentJob = new EnvironmentInitialAwareZeroJob(
                    initiator,
                    _weighingService,
                    _staticDetectionServiceResourceManager,
                    false,
                    initialZeroProcessProgress);
                if (!IsInitialZeroAvailable)
                {
                    EnvironmentAwareWeighingProcessType currentEnvironmentAwareWeighingProcessType = CurrentEnvironmentAwareWeighingProcessType;
                    const string logDetails = "Initial zero is only available for LFT balances.";
                    AbortStartWeighing(currentJob, EnvironmentAwareWeighingProcessType.InitialZero, WeighingProcessAbortReason.InitialZeroNotAllowed, logDetails, currentEnvironmentAwareWeighingProcessType);
                    return;
                }
                const bool ignoreStaticCharge = true;
                const bool keepAutoDoorsClosedWhenFinished = true;
                TryStartWeighing(
                    currentJob,
                    EnvironmentAwareWeighingProcessType.InitialZero,
                    ignoreStaticCharge,
                    keepAutoDoorsClosedWhenFinished);
            });
        }

        /// <summary>
        /// The sign of the delay picks the type. Example: -1 (CaptureStableWeight) gives
        /// CreateResultStableWeight, 0 gives CreateResultImmediate, and 250 gives
        /// CreateResultDelayed.
        /// </summary>
        private static EnvironmentAwareWeighingProcessType EvaluateEnvironmentAwareResultProcessType(int captureDelay)
        {
            if (captureDelay < 0)
            {
                return EnvironmentAwareWeighingProcessType.CreateResultStableWeight;
            }

            if (captureDelay > 0)
            {
                return EnvironmentAwareWeighingProcessType.CreateResultDelayed;
            }

            return EnvironmentAwareWeighingProcessType.CreateResultImmediate;
        }

        /// <summary>
        /// Unlike result processes, mean value results have no stable-weight type, and a negative
        /// delay throws InvalidOperationException.
        /// </summary>
        private static EnvironmentAwareWeighingProcessType EvaluateEnvironmentAwareMeanValueResultProccessType(int captureDelay)
        {
            if (captureDelay > 0)
            {
                return EnvironmentAwareWeighingProcessType.CreateMeanValueResultDelayed;
            }
            if (captureDelay == 0)
            {
                return EnvironmentAwareWeighingProcessType.CreateMeanValueResultImmediate;
            }
            throw new InvalidOperationException("Capture delay for mean value result can not be negative!");
        }

        /// <summary>
        /// The decider is replaced in a worker task, so it does not change in the middle of another
        /// worker task that is using it.
        /// </summary>
        public void SetBadEnvironmentDecider(BadEnvironmentDecider badEnvironmentDecider)
        {
            _businessWorkerDispatcher.DispatchToWorker(() =>
            {
                _badEnvironmentDecider = badEnvironmentDecider;
            });
        }

        public void SetUnknownEnvironmentDecider(UnknownEnvironmentDecider unknownEnvironmentDecider)
        {
            _businessWorkerDispatcher.DispatchToWorker(() =>
            {
                _unknownEnvironmentDecider = unknownEnvironmentDecider;
            });
        }

        /// <summary>
        /// Stored directly, without going through the worker. The next guard or entry action that
        /// reads the configuration sees the new value.
        /// </summary>
        public void SetAntistaticConfiguration(AntistaticConfiguration antistaticConfiguration)
        {
            _antistaticConfiguration = antistaticConfiguration;
        }

        public IEnumerable<SignalProcessingBlock> GetSignalProcessingBlocks()
        {
            return _weighingService.GetSignalProcessingBlocks();
        }

        public Guid SuspendWeighingDisplay()
        {
            return _weighingService.SuspendWeighingDisplay();
        }

        /// <exception cref="ArgumentNullException">The specified resume <paramref name="resumeId"/> is Guid.Empty.</exception>
        /// <exception cref="InvalidOperationException">There is no resumable weighing display suspend with resume Id = <paramref name="resumeId"/></exception>
        public void ResumeWeighingDisplay(Guid resumeId)
        {
            _weighingService.ResumeWeighingDisplay(resumeId);
        }

        public Guid EnableSecretWeight()
        {
            return _weighingService.EnableSecretWeight();
        }

        /// <exception cref="ArgumentNullException">The specified disableId <paramref name="disableId"/> is Guid.Empty.</exception>
        /// <exception cref="InvalidOperationException">There is no disableable item with Id <paramref name="disableId"/></exception>
        public void DisableSecretWeight(Guid disableId)
        {
            _weighingService.DisableSecretWeight(disableId);
        }

        public bool IsSecretWeightEnabled
        {
            get { return _weighingService.IsSecretWeightEnabled; }
        }

        #endregion

        /// <summary>
        /// Only queues Cancel on the worker, and the effect depends on the state when it runs.
        /// Working states move to their Canceling state, Idle re-enters itself, and the Canceling
        /// states and OpeningAutoDoors ignore it.
        /// </summary>
        public void CancelEnvironmentAwareWeighing()
        {
            Logger.DebugFormat("CancelEnvironmentAwareWeighing has been called (EnvironmentAwareWeighingState: {0} - WeighingProcessType: {1}).", EnvironmentAwareWeighingState, CurrentEnvironmentAwareWeighingProcessType);
            _businessWorkerDispatcher.DispatchToWorker(() => _stateMachine.Fire(EnvironmentAwareWeighingTrigger.Cancel));
        }

        /// <summary>
        /// The handler is added before Cancel fires, in the same worker task, so it runs when the
        /// machine next enters Idle: at once if already idle, otherwise after OpeningAutoDoors.
        /// </summary>
        public void CancelEnvironmentAwareWeighing(Action onCancelFinished)
        {
            Logger.DebugFormat("CancelEnvironmentAwareWeighing has been called (EnvironmentAwareWeighingState: {0} - WeighingProcessType: {1}).", EnvironmentAwareWeighingState, CurrentEnvironmentAwareWeighingProcessType);
            _businessWorkerDispatcher.DispatchToWorker(
                () =>
                {
                    _cancelFinishedHandlers.Add(onCancelFinished);
                    _stateMachine.Fire(EnvironmentAwareWeighingTrigger.Cancel);
                });
        }

        /// <summary>
        /// Runs the queued handlers in the order they were added, then empties the list, so each
        /// handler is called for one Idle entry only.
        /// </summary>
        private void HandleCancelFinished()
        {
            foreach (var handler in _cancelFinishedHandlers)
            {
                handler();
            }
            _cancelFinishedHandlers.Clear();
        }

        #region Dispose
        /// <summary>
        /// Only the door event subscription and the safe-cancel timer are cleaned up here.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Marks the instance as disposed, which makes the door event handler ignore further
        /// events.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _doorAutomationService.AutomatedDoorCommandStarted -= OnDoorAutomationServiceAutomatedDoorCommandStarted;
                    CleanupSafeCancelTimer();
                }
            }

            _disposed = true;
        }

        #endregion
    }
}
