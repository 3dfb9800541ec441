/*
 * Drives an automatic feeder through a repeated tare, feed, weigh and record cycle until enough
 * valid items are weighed, optionally discharging the feeder at the end. The public process
 * methods must run on the worker thread, while feeder, tare, trigger, timer and result callbacks
 * are marshalled onto it through the dispatcher. UpdateState keeps the outward State and
 * ErrorState and drives a private inner state machine: entering Running starts a tare, a good tare
 * feeds one item under a weight trigger and timeout, and the trigger adds a result. Each finished
 * result either loops back to a tare or finishes the process.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;

using log4net;

using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Antistatic;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Feeder;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Feeder;
using PRIRONOR.DaVinci.Devices.Feeder.Generated;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Peripherals;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    internal class AutomaticFeederProcess : IWeighingTaskProcess, IDisposable
    {
        /// <summary>
        /// Passed as the due time of the one-shot timer started in EnableTimeoutDetection; if no
        /// weight trigger arrives before it elapses, the process pauses with the AutoResultTrigger
        /// error.
        /// </summary>
        private const int ResultTiggerTimeout = 90000;

        /// <summary>
        /// Static lock shared with every other user of ServiceLock.Instance; it guards reads of the
        /// task items and configuration and the start of result adding.
        /// </summary>
        private static readonly ReentrantLock Lock = ServiceLock.Instance;

        private static readonly ILog Logger = LogManager.GetLogger(typeof(AutomaticFeederProcess));

        private readonly IAutomaticFeederPlausibilityChecker _plausibilityChecker;
        private readonly IWorker _worker;
        private readonly WorkerDispatcher _dispatcher;

        private readonly IPeripheralManager _peripheralManager;
        private readonly IEnvironmentAwareWeighingService _environmentAwareWeighingService;
        private readonly ITimerFactory _timerFactory;
        private readonly IAutomaticWeighingService _automaticWeighingService;
        private readonly IWeighingTaskService _weighingTaskService;
        private readonly IEnumerable<IEnvironmentAware> _environmentAwares;
        private readonly IResourceManager<IAntistaticService> _antistaticServiceResourceManager;

        private readonly AutomaticFeederConfiguration _feederConfiguration;
        private readonly AutomaticResultTriggerConfiguration _resultTriggerConfiguration;

        /// <summary>
        /// Volatile because the dispatcher is handed a delegate that reads this flag, and that
        /// delegate may be evaluated on a thread other than the one running Dispose.
        /// </summary>
        private volatile bool _disposed;
        /// <summary>
        /// Set when the feeder reports Unloading and consumed by the next FinalStop, so only a stop
        /// that follows unloading finishes the process.
        /// </summary>
        private bool _isDischarging;
        /// <summary>
        /// Sub-state of the feed cycle; it only advances while State is Running, and
        /// CheckIfStateTransitionIsAllowed restricts which step may follow which.
        /// </summary>
        private AutomaticFeederProcessInnerState _innerState;
        /// <summary>
        /// Remembers whether environment awareness was switched off by Start, so UpdateState only
        /// switches it back on when the process finishes or is canceled if it was on before.
        /// </summary>
        private bool _wasEnvironmentAwarenessEnabledWhenStarted;

        private IFeeder _feeder;
        private ITimer _resultTriggerTimer;

        public AutomaticFeederProcess(IWorker worker,
                                      IPeripheralManager peripheralManager,
                                      IEnvironmentAwareWeighingService environmentAwareWeighingService,
                                      ITimerFactory timerFactory,
                                      IWeighingTaskWithResults relatedWeighingTask,
                                      IAutomaticFeederConfigurationProvider automaticFeederConfigurationProvider,
                                      IAutomaticResultTriggerConfigurationProvider automaticResultTriggerConfigurationProvider,
                                      IAutomaticWeighingService automaticWeighingService,
                                      IWeighingTaskService weighingTaskService,
                                      IEnumerable<IEnvironmentAware> environmentAwares,
                                      IResourceManager<IAntistaticService> antistaticServiceResourceManager,
                                      IAutomaticFeederPlausibilityChecker plausibilityChecker)
        {
            _worker = worker.ThrowIfNull("worker");
            // The dispatcher gets a delegate rather than a copy of the flag so it sees the value
            // at dispatch time, including after Dispose.
            _dispatcher = new WorkerDispatcher(_worker, () => _disposed);
            _peripheralManager = peripheralManager.ThrowIfNull("peripheralManager");
            _environmentAwareWeighingService = environmentAwareWeighingService.ThrowIfNull("environmentAwareWeighingService");
            _timerFactory = timerFactory.ThrowIfNull("timerFactory");
            Task = relatedWeighingTask.ThrowIfNull("relatedWeighingTask");
            var feederConfigurationProvider = automaticFeederConfigurationProvider.ThrowIfNull("automaticFeederConfigurationProvider");
            _feederConfiguration = feederConfigurationProvider.AutomaticFeederConfiguration;
            var resultTriggerConfigurationProvider = automaticResultTriggerConfigurationProvider.ThrowIfNull("automaticResultTriggerConfigurationProvider");
            _resultTriggerConfiguration = resultTriggerConfigurationProvider.AutomaticResultTriggerConfiguration;
            _automaticWeighingService = automaticWeighingService.ThrowIfNull("automaticWeighingService");
            _weighingTaskService = weighingTaskService.ThrowIfNull("weighingTaskService");
            _environmentAwares = environmentAwares.ThrowIfNull("environmentAwares");
            _antistaticServiceResourceManager = antistaticServiceResourceManager.ThrowIfNull("antistaticServiceResourceManager");
            // Fixed at construction from the configured item count; FireProgressChanged rereads
            // the configuration instead of using this property.
            TotalSteps = _feederConfiguration.AutomaticFeederNumberOfItemsToFeed;
            // Must be Idle before the first UpdateState call, because entering Running moves the
            // inner state from Idle to WaitingForTareFinished, the only transition allowed out of
            // Idle.
            _innerState = AutomaticFeederProcessInnerState.Idle;
            _plausibilityChecker = plausibilityChecker.ThrowIfNull("plausibilityChecker");

            // No handler can be attached while the constructor runs, so the StateChanged event
            // this may raise reaches no one.
            UpdateState(WeighingTaskProcessState.StartPending, WeighingTaskProcessErrorState.NotAvailable);
        }

        public event EventHandler<ProgressEventArgs> ProgressChanged;
        public event EventHandler<EventArgs> StateChanged;

        public WeighingTaskProcessState State { get; private set; }

        public WeighingTaskProcessErrorState ErrorState { get; private set; }
        public WeighingTaskProcessTareError? TareError { get; private set; }

        public int TotalSteps { get; private set; }

        private IWeighingTaskWithResults Task { get; set; }

        /// <summary>
        /// Every assignment goes through this setter so event subscriptions follow the current
        /// feeder; setting null, as ReleaseResources does, detaches the handlers from the old
        /// feeder.
        /// </summary>
        private IFeeder Feeder
        {
            get { return _feeder; }
            set
            {
                // Assigning the same instance again would otherwise subscribe the handlers a
                // second time and make each feeder event dispatch twice.
                if (ReferenceEquals(_feeder, value))
                {
                    return;
                }

                if (_feeder != null)
                {
                    _feeder.StatusChanged -= OnFeederStatusChanged;
                    _feeder.PropertyChanged -= OnPeripheralPropertyChanged;
                }

                _feeder = value;

                if (_feeder != null)
                {
                    _feeder.StatusChanged += OnFeederStatusChanged;
                    _feeder.PropertyChanged += OnPeripheralPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Clears any earlier error first, so a successful check leaves ErrorState at NotAvailable;
        /// a failed check leaves Feeder null and reports ExternalDeviceConnection.
        /// </summary>
        public bool IsStartingPreconditionFulfilled()
        {
            AssertWorkerThread();

            UpdateErrorState(WeighingTaskProcessErrorState.NotAvailable);

            if (!TryConnectToFeeder())
            {
                UpdateErrorState(WeighingTaskProcessErrorState.ExternalDeviceConnection);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Requires a prior successful IsStartingPreconditionFulfilled call. Ionizers are stopped,
        /// environment awareness is switched off and the feed rate is sent before the move to
        /// Running, because that move immediately starts the first tare.
        /// </summary>
        public void Start()
        {
            AssertWorkerThread();

            if (Feeder == null)
            {
                throw new InvalidOperationException("Feeder has never been connected. Run IsStartingPreconditionFulfilled first to check if preconditions are met.");
            }

            TryStopRunningIonizers();
            DisableEnvironmentAwareness();

            ApplyFeedRate();

            UpdateState(WeighingTaskProcessState.Running);
            // Reports the configured target and the items already counted, for example 5 and 0 for
            // a fresh task with five items to feed.
            FireProgressChanged();
        }

        /// <summary>
        /// The first registered environment-aware service stands for all of them: only its flag is
        /// read, and when no service is registered the flag keeps its previous value, false on a
        /// fresh instance.
        /// </summary>
        private void DisableEnvironmentAwareness()
        {
            var firstEnvironmentAware = _environmentAwares.FirstOrDefault();
            if (firstEnvironmentAware != null)
            {
                _wasEnvironmentAwarenessEnabledWhenStarted = firstEnvironmentAware.IsEnvironmentAwarenessEnabled;
            }

            if (_wasEnvironmentAwarenessEnabledWhenStarted)
            {
                foreach (var environmentAware in _environmentAwares)
                {
                    environmentAware.DisableEnvironmentAwareness();
                }
            }
        }

        /// <summary>
        /// Outside Running nothing changes; StateChanged is still raised so listeners can reread
        /// the current State and ErrorState.
        /// </summary>
        public void Pause()
        {
            AssertWorkerThread();

            if (State != WeighingTaskProcessState.Running)
            {
                Logger.WarnFormat("Pause called in state {0}, error state {1}", State, ErrorState);
                FireStateChangedEvent();
                return;
            }

            // Leaving Running makes UpdateState deactivate the weight trigger and return the inner
            // state to Idle, which stops the feeder and the timeout timer.
            UpdateState(WeighingTaskProcessState.Paused, ErrorState);
        }

        /// <summary>
        /// A detached feeder keeps the process where it is and only records
        /// ExternalDeviceConnection; otherwise the move to Running restarts the cycle with a fresh
        /// tare.
        /// </summary>
        public void Resume()
        {
            AssertWorkerThread();

            if (Feeder.IsAttached)
            {
                TryStopRunningIonizers();

                UpdateState(WeighingTaskProcessState.Running, WeighingTaskProcessErrorState.NotAvailable);
            }
            else
            {
                UpdateErrorState(WeighingTaskProcessErrorState.ExternalDeviceConnection);
                FireStateChangedEvent();
            }
        }

        /// <summary>
        /// The process ends only by reaching the item count, through Cancel, or by a state change
        /// driven from feeder events.
        /// </summary>
        public void Stop()
        {
            throw new NotSupportedException("automatic feeder process can't be stopped.");
        }

        public void Cancel()
        {
            AssertWorkerThread();

            UpdateState(WeighingTaskProcessState.Canceled, WeighingTaskProcessErrorState.NotAvailable);
        }

        /// <summary>
        /// Only a running process is paused; the error state is reset to NotAvailable because this
        /// is not a device or process failure.
        /// </summary>
        public void HandleMeasuringNotAllowedOrTaskEntersInCompletionState()
        {
            AssertWorkerThread();

            if (State == WeighingTaskProcessState.Running)
            {
                UpdateState(WeighingTaskProcessState.Paused, WeighingTaskProcessErrorState.NotAvailable);
            }
        }

        private void AssertWorkerThread()
        {
            if (_worker.CheckAccess() == false)
            {
                throw new InvalidOperationException("Must be called on worker thread!");
            }
        }

        /// <summary>
        /// Picks the first attached peripheral of the AutomaticFeeder type; when none is found the
        /// Feeder property is cleared, which also unsubscribes from any earlier feeder.
        /// </summary>
        private bool TryConnectToFeeder()
        {
            var feeder = _peripheralManager.Peripherals.FirstOrDefault(p => p.PeripheralType == PeripheralType.AutomaticFeeder && p.IsAttached);
            if (feeder == null)
            {
                Feeder = null;
                return false;
            }

            Feeder = (IFeeder)feeder;
            return true;
        }

        private void ApplyFeedRate()
        {
            var feedRateLevel = EvaluateFeedRateLevel();
            Feeder.SetFeedRate(feedRateLevel);
        }

        /// <summary>
        /// Maps the configured rate onto device levels: Slow to Level1, Fast to Level3, VeryFast to
        /// Level4, and any other value to Level2. A missing configuration throws instead of falling
        /// back to a default.
        /// </summary>
        private FeedRateLevel EvaluateFeedRateLevel()
        {
            using (new LockScope(Lock))
            {
                if (_feederConfiguration.AutomaticFeederFeedRate == null)
                {
                    throw new InvalidOperationException("Feed rate is not configured");
                }

                switch (_feederConfiguration.AutomaticFeederFeedRate.Value)
                {
                    case FeedRate.Slow:
                        return FeedRateLevel.Level1;

                    case FeedRate.Fast:
                        return FeedRateLevel.Level3;

                    case FeedRate.VeryFast:
                        return FeedRateLevel.Level4;

                    default:
                        return FeedRateLevel.Level2;
                }
            }
        }

        private void UpdateState(WeighingTaskProcessState newState)
        {
            UpdateState(newState, ErrorState);
        }

        private void UpdateErrorState(WeighingTaskProcessErrorState newErrorState)
        {
            UpdateState(State, newErrorState);
        }

        /// <summary>
        /// Side effects run before State is assigned, so the old State is still visible here and
        /// StateChanged is raised only after the inner state machine has reacted.
        /// </summary>
        private void UpdateState(WeighingTaskProcessState newState, WeighingTaskProcessErrorState newErrorState)
        {
            if ((State != WeighingTaskProcessState.Running) && (newState == WeighingTaskProcessState.Running))
            {
                Logger.Debug("Process state changed to 'Running'.");

                // Starts the tare at once; TriggerTare can reenter this method through its refusal
                // path before this call returns.
                UpdateInnerState(AutomaticFeederProcessInnerState.WaitingForTareFinished);

                // A refused tare has already paused the process and set the inner state to Idle.
                if (_innerState == AutomaticFeederProcessInnerState.Idle)
                {
                    // Returning here keeps the Paused state and TareExecution error set by the
                    // nested call instead of overwriting them with Running.
                    return;
                }
            }
            else if ((State == WeighingTaskProcessState.Running) && (newState != WeighingTaskProcessState.Running))
            {
                // Stops the net weight trigger whenever the process leaves Running, so a late
                // weight crossing cannot start a result in a paused, finished or canceled process.
                DeactivateWeightTrigger();

                Logger.Debug(String.Format(CultureInfo.InvariantCulture, "Process state changed to '{0}' (not 'Running').", newState));

                // A pending discharge must keep its inner state so the final FinalStop can still
                // be matched to it; every other step is reset to Idle, stopping the feeder.
                if (_innerState != AutomaticFeederProcessInnerState.WaitingForDischargingFinished)
                {
                    UpdateInnerState(AutomaticFeederProcessInnerState.Idle);
                }
            }

            // Reached when a second Finished update arrives after discharging, as from the
            // FinalStop handler; the old State is already Finished, so the inner state can return
            // to Idle and stop the feeder and timer.
            if ((State == WeighingTaskProcessState.Finished) && (_innerState == AutomaticFeederProcessInnerState.WaitingForDischargingFinished))
            {
                UpdateInnerState(AutomaticFeederProcessInnerState.Idle);
            }

            // Restores environment awareness on every update whose target is Finished or Canceled,
            // but only when Start found it enabled.
            if (((newState == WeighingTaskProcessState.Finished) || (newState == WeighingTaskProcessState.Canceled)) && _wasEnvironmentAwarenessEnabledWhenStarted)
            {
                foreach (var environmentAware in _environmentAwares)
                {
                    environmentAware.EnableEnvironmentAwareness();
                }
            }

            // Compared before assignment, so an update to the same pair of values raises no event.
            var hasChanged = ((newState != State) || (newErrorState != ErrorState));
            State = newState;
            ErrorState = newErrorState;
            if (hasChanged)
            {
                FireStateChangedEvent();
            }
        }

        /// <summary>
        /// The state is stored before the entry action runs, so callbacks raised by the action
        /// already see the new inner state; a forbidden transition throws before anything changes.
        /// </summary>
        private void UpdateInnerState(AutomaticFeederProcessInnerState newInnerState)
        {
            CheckIfStateTransitionIsAllowed(newInnerState);

            Logger.Debug(String.Format(CultureInfo.InvariantCulture, "Inner state transition: '{0}' => '{1}'", _innerState, newInnerState));

            _innerState = newInnerState;
            switch (newInnerState)
            {
                case AutomaticFeederProcessInnerState.Idle:
                    EnsureFeederIsStopped();
                    DisableTimeoutDetection();
                    break;

                case AutomaticFeederProcessInnerState.WaitingForTareFinished:
                    TriggerTare();
                    break;

                // The trigger is armed before the feed so an item landing quickly on the pan is
                // not missed; the timer then limits how long the process waits for it.
                case AutomaticFeederProcessInnerState.WaitingForAutomaticResultTriggered:
                    ActivateWeightTrigger();
                    TriggerFeedOneItem();
                    EnableTimeoutDetection();
                    break;

                case AutomaticFeederProcessInnerState.WaitingForAutomaticResultFinished:
                    EnsureFeederIsStopped();
                    DisableTimeoutDetection();
                    break;

                case AutomaticFeederProcessInnerState.WaitingForDischargingFinished:
                    TriggerDischarge();
                    break;

                default:
                    throw new InvalidOperationException("Unknown inner state: " + newInnerState);
            }
        }

        /// <summary>
        /// Allowed steps are Idle to WaitingForTareFinished, tare to result triggered, triggered to
        /// result finished, and result finished to either discharging or a new tare; any state may
        /// go to Idle. Every other request falls through to the discharging case and throws.
        /// </summary>
        private void CheckIfStateTransitionIsAllowed(AutomaticFeederProcessInnerState newInnerState)
        {
            if (newInnerState == AutomaticFeederProcessInnerState.Idle)
            {
                return;
            }

            switch (_innerState)
            {
                case AutomaticFeederProcessInnerState.Idle:
                    if (newInnerState != AutomaticFeederProcessInnerState.WaitingForTareFinished)
                    {
                        // Reusing the discharging case shares one exception path: from
                        // WaitingForDischargingFinished only the Idle transition, already accepted
                        // above, is permitted.
                        goto case AutomaticFeederProcessInnerState.WaitingForDischargingFinished;
                    }

                    break;

                case AutomaticFeederProcessInnerState.WaitingForTareFinished:
                    if (newInnerState != AutomaticFeederProcessInnerState.WaitingForAutomaticResultTriggered)
                    {
                        goto case AutomaticFeederProcessInnerState.WaitingForDischargingFinished;
                    }

                    break;

                case AutomaticFeederProcessInnerState.WaitingForAutomaticResultTriggered:
                    if (newInnerState != AutomaticFeederProcessInnerState.WaitingForAutomaticResultFinished)
                    {
                        goto case AutomaticFeederProcessInnerState.WaitingForDischargingFinished;
                    }

                    break;

                case AutomaticFeederProcessInnerState.WaitingForAutomaticResultFinished:
                    if ((newInnerState != AutomaticFeederProcessInnerState.WaitingForDischargingFinished) &&
                        (newInnerState != AutomaticFeederProcessInnerState.WaitingForTareFinished))
                    {
                        goto case AutomaticFeederProcessInnerState.WaitingForDischargingFinished;
                    }

                    break;

                // Reached only for a value outside the declared enum members, which no assignment
                // in this class produces.
                default:
                    var messageOfArgumentOutOfRangeException = String.Format(
                        CultureInfo.InvariantCulture,
                        "Unknown inner state '{0}'",
                        _innerState);
                    throw new ArgumentOutOfRangeException(messageOfArgumentOutOfRangeException);

                case AutomaticFeederProcessInnerState.WaitingForDischargingFinished:
                    var messageOfInvalidOperationException = String.Format(
                        CultureInfo.InvariantCulture,
                        "Inner state transition from '{0}' to '{1}' is not allowed.",
                        _innerState,
                        newInnerState);
                    throw new InvalidOperationException(messageOfInvalidOperationException);
            }
        }

        private void EnsureFeederIsStopped()
        {
            Logger.Debug("Feeder: stop triggered.");
            Feeder.Stop();
        }

        /// <summary>
        /// Best effort: when the antistatic service cannot be acquired nothing is done, a
        /// SpectraException from it is only logged, and the shared lease is always released.
        /// </summary>
        private void TryStopRunningIonizers()
        {
            IAntistaticService antistaticService;
            if (_antistaticServiceResourceManager.TryAcquireShared(out antistaticService))
            {
                try
                {
                    antistaticService.StopDischarging();
                }
                catch (SpectraException ex)
                {
                    Logger.Error("Stopping ionizer has failed", ex);
                }
                finally
                {
                    _antistaticServiceResourceManager.Release(antistaticService);
                }
            }
        }

        /// <summary>
        /// TareError is cleared first so a stale value from an earlier cycle is not reported, and
        /// the feeder is stopped so no item moves during taring.
        /// </summary>
        private void TriggerTare()
        {
            try
            {
                TareError = null;

                EnsureFeederIsStopped();

                var progress = new WeighingProcessProgress<EnvironmentAwareAdjustmentState>((prog, outcome) => TareResultCallback((IWeighingProcessProgress<EnvironmentAwareAdjustmentState>)prog, outcome));
                _environmentAwareWeighingService.StartTareEnvironmentAware(progress, Initiator.Balance);
            }
            catch (OperationRefusedException)
            {
                // A refused start never reaches the callback, so the inner state is reset here and
                // the process is paused with TareExecution.
                UpdateInnerState(AutomaticFeederProcessInnerState.Idle);
                UpdateState(WeighingTaskProcessState.Paused, WeighingTaskProcessErrorState.TareExecution);
            }
        }

        /// <summary>
        /// Runs the outcome handling on the worker thread. A successful tare only advances the
        /// cycle if the process is still Running, since a pause while taring already moved the
        /// inner state to Idle.
        /// </summary>
        private void TareResultCallback(IWeighingProcessProgress<EnvironmentAwareAdjustmentState> progress, ProcessOutcome outcome)
        {
            _dispatcher.DispatchToWorker(() =>
                {
                    switch (outcome)
                    {
                        case ProcessOutcome.Success:
                            {
                                if (progress.ProcessResult.AdjustmentState == AdjustmentState.Success)
                                {
                                    Logger.Debug("Tare finished without error.");
                                    if (State == WeighingTaskProcessState.Running)
                                    {
                                        UpdateInnerState(AutomaticFeederProcessInnerState.WaitingForAutomaticResultTriggered);
                                    }
                                    else
                                    {
                                        Logger.WarnFormat("Unexpected feeder process state {0}, error state {1}", State, ErrorState);
                                    }
                                }
                                else
                                {
                                    // Sets TareError before the state change, so StateChanged
                                    // listeners can already read the reason.
                                    MapAdjustmentStateToTareError(progress.ProcessResult.AdjustmentState);
                                    UpdateState(WeighingTaskProcessState.Paused, WeighingTaskProcessErrorState.TareExecution);
                                    Logger.Debug("Tare finished with error.");
                                }

                                break;
                            }

                        case ProcessOutcome.Abort:
                            {
                                if (progress.Exception is OperationRefusedException)
                                {
                                    UpdateState(WeighingTaskProcessState.Paused, WeighingTaskProcessErrorState.NotAvailable);
                                    Logger.WarnFormat("Loadcell refused start tare request: {0}", progress.Exception.Message);
                                }
                                else
                                {
                                    // Any abort other than a refusal is rethrown, on the worker
                                    // thread rather than the thread that reported it.
                                    throw progress.Exception;
                                }

                                break;
                            }

                        default:
                            {
                                UpdateState(WeighingTaskProcessState.Paused, WeighingTaskProcessErrorState.NotAvailable);
                                Logger.Debug("Tare process manually canceled or not started (aborted).");

                                break;
                            }
                    }
                });
        }

        /// <summary>
        /// Adjustment states without a case here leave TareError null as reset by TriggerTare, so
        /// the pause still carries TareExecution but no detail.
        /// </summary>
        private void MapAdjustmentStateToTareError(AdjustmentState adjustmentState)
        {
            switch (adjustmentState)
            {
                case AdjustmentState.TimeFailure:
                    TareError = WeighingTaskProcessTareError.AbortedTimeout;
                    break;

                case AdjustmentState.OverloadFailure:
                    TareError = WeighingTaskProcessTareError.AbortedOverload;
                    break;

                case AdjustmentState.UnderloadFailure:
                    TareError = WeighingTaskProcessTareError.AbortedUnderload;
                    break;

                case AdjustmentState.NegativeGrossWeightFailure:
                    TareError = WeighingTaskProcessTareError.AbortedNegativeGrossWeight;
                    break;
            }
        }

        private void TriggerFeedOneItem()
        {
            Logger.Debug("Feeder: feed triggered.");
            Feeder.Feed();
        }

        private void EnableTimeoutDetection()
        {
            // One timer per feed; the inner states Idle and WaitingForAutomaticResultFinished
            // dispose it, so it is null again by the next feed.
            _resultTriggerTimer = _timerFactory.CreateTimer(ResultTriggerTimeoutHandler, null, ResultTiggerTimeout, -1);
        }

        /// <summary>
        /// Called from the timer; the work is dispatched so the state change happens on the worker
        /// thread like every other one.
        /// </summary>
        private void ResultTriggerTimeoutHandler(object state)
        {
            _dispatcher.DispatchToWorker(() =>
                {
                    // The timer is released before pausing; the pause itself moves the inner state
                    // to Idle, whose ReleaseResultTriggerTimer call then finds nothing left to
                    // dispose.
                    DisableTimeoutDetection();
                    UpdateState(WeighingTaskProcessState.Paused, WeighingTaskProcessErrorState.AutoResultTrigger);
                });
        }

        private void DisableTimeoutDetection()
        {
            ReleaseResultTriggerTimer();
        }

        private void ReleaseResultTriggerTimer()
        {
            // The null check makes repeated calls harmless, as happens when both a state change
            // and Dispose release the timer.
            if (_resultTriggerTimer != null)
            {
                _resultTriggerTimer.Dispose();
                _resultTriggerTimer = null;
            }
        }

        private void TriggerDischarge()
        {
            Logger.Debug("Feeder: discharge triggered.");
            Feeder.Discharge();
        }

        private void FireProgressChanged()
        {
            var handler = ProgressChanged;
            if (handler != null)
            {
                // Current progress counts only items that have a result and are not excluded, so
                // an implausible item does not advance the bar.
                var e = new ProgressEventArgs(_feederConfiguration.AutomaticFeederNumberOfItemsToFeed, EvaluateNumberOfFeededItems());
                handler(this, e);
            }
        }

        private void FireStateChangedEvent()
        {
            var handler = StateChanged;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        private void ActivateWeightTrigger()
        {
            // The configured threshold value is converted to double and keeps its configured unit;
            // OnAutomaticResultTriggered is the callback once the net weight exceeds it.
            var resultThreshold = new WeightValue { Weight = (double)_resultTriggerConfiguration.AutomaticResultThreshold.Value, Unit = _resultTriggerConfiguration.AutomaticResultThreshold.Unit };
            _automaticWeighingService.ActivateNetWeightExceedingTrigger(resultThreshold, OnAutomaticResultTriggered);
        }

        private void DeactivateWeightTrigger()
        {
            _automaticWeighingService.DeactivateNetWeightTrigger();
        }

        /// <summary>
        /// The status is read inside the dispatched delegate, so ordering between Unloading and
        /// FinalStop depends on the worker processing dispatches in order.
        /// </summary>
        private void OnFeederStatusChanged(object sender, FeederStatusEventArgs e)
        {
            _dispatcher.DispatchToWorker(() =>
                {
                    switch (e.Status)
                    {
                        case FeederStatus.Error:
                            UpdateState(WeighingTaskProcessState.Paused, WeighingTaskProcessErrorState.ExternalDeviceState);
                            break;

                        case FeederStatus.FinalStop:
                            // A FinalStop without a preceding Unloading, as after a normal stop,
                            // is ignored.
                            if (_isDischarging)
                            {
                                _isDischarging = false;
                                // By now State is usually already Finished from
                                // OnAutomaticResultFinished; this second update returns the
                                // discharging inner state to Idle.
                                UpdateState(WeighingTaskProcessState.Finished, WeighingTaskProcessErrorState.NotAvailable);
                            }

                            break;

                        case FeederStatus.Unloading:
                            _isDischarging = true;

                            break;
                    }
                });
        }

        private void OnPeripheralPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            _dispatcher.DispatchToWorker(() =>
                {
                    // Only a change to false pauses the process; reattaching is left to Resume.
                    if (e.PropertyName.Equals("IsAttached") && !((IPeripheral)sender).IsAttached)
                    {
                        UpdateState(WeighingTaskProcessState.Paused, WeighingTaskProcessErrorState.ExternalDeviceConnection);
                    }
                });
        }

        /// <summary>
        /// The trigger is deactivated on the calling thread right away, before the dispatched work
        /// runs.
        /// </summary>
        private void OnAutomaticResultTriggered()
        {
            DeactivateWeightTrigger();

            _dispatcher.DispatchToWorker(() =>
                {
                    if (State != WeighingTaskProcessState.Running)
                    {
                        Logger.WarnFormat("OnAutomaticResultTriggered in state {0}, error state {1}", State, ErrorState);
                        return;
                    }

                    // Guards against a second trigger dispatched before the first one moved the
                    // inner state on; only one result is added per feed.
                    if (_innerState == AutomaticFeederProcessInnerState.WaitingForAutomaticResultFinished)
                    {
                        Logger.Debug("Ignoring automatic result trigger, because process already awaits a result creation.");
                        return;
                    }

                    // Entering this state stops the feeder and cancels the timeout before the
                    // result is requested.
                    UpdateInnerState(AutomaticFeederProcessInnerState.WaitingForAutomaticResultFinished);

                    bool resultAddingFailed = false;
                    using (new LockScope(Lock))
                    {
                        if (Task.AllowAddResult)
                        {
                            try
                            {
                                // The completion callback passes only the process result on, so
                                // OnAutomaticResultFinished sees null when no result was produced.
                                var progress = new WeighingProcessProgress<AddToProtocolResult>((prog, outcome) => OnAutomaticResultFinished(prog.ProcessResult));
                                Task.StartAddResult(progress, Initiator.Balance);
                            }
                            catch (OperationRefusedException)
                            {
                                resultAddingFailed = true;
                            }
                        }
                        else
                        {
                            // A task that does not accept results is handled like a refused
                            // request: the process pauses with ResultCreation.
                            resultAddingFailed = true;
                        }
                    }

                    if (resultAddingFailed)
                    {
                        Logger.Debug("Automatic result triggered, but adding of result failed.");
                        UpdateState(WeighingTaskProcessState.Paused, WeighingTaskProcessErrorState.ResultCreation);
                    }
                    else
                    {
                        Logger.Debug("Automatic result triggered and result creation started successfully.");
                    }
                });
        }

        /// <summary>
        /// Decides what follows a recorded item. For example, with five items to feed, four counted
        /// items and a new plausible one, the count reaches 5 and the process finishes; if the new
        /// one is excluded the count stays 4 and another tare starts.
        /// </summary>
        private void OnAutomaticResultFinished(AddToProtocolResult addToProtocolResult)
        {
            _dispatcher.DispatchToWorker(() =>
                {
                    if ((addToProtocolResult == null) || (addToProtocolResult.ResultState != ResultState.Ok))
                    {
                        Logger.Debug("New item not valid, retry.");
                        UpdateState(WeighingTaskProcessState.Paused, WeighingTaskProcessErrorState.ResultCreation);
                        return;
                    }

                    bool numberOfItemsReached;
                    bool discharge;
                    using (new LockScope(Lock))
                    {
                        // Assumes the task holds at least one item that is no longer new, the one
                        // just added; Last throws when none matches.
                        var lastItem = (IWeighingResultItem)Task.Items.Last(i => !i.IsNew);

                        if (!_plausibilityChecker.CheckPlausibility(lastItem))
                        {
                            ExcludeItem(lastItem);
                        }

                        numberOfItemsReached = CheckNumberOfItemsReached();
                        discharge = _feederConfiguration.AutomaticFeederDischarge;
                        // Progress is fired inside the lock so the count it reports matches the
                        // one used for the completion decision.
                        FireProgressChanged();
                    }

                    // The item is counted even when the process was paused meanwhile, but the
                    // cycle does not continue.
                    if (State != WeighingTaskProcessState.Running)
                    {
                        Logger.WarnFormat("Result added in state {0}, error state {1}.", State, ErrorState);
                        return;
                    }

                    if (numberOfItemsReached)
                    {
                        if (discharge)
                        {
                            Logger.Debug("Number of items reached, feeder discharging triggered.");
                            // Discharge is requested before the state becomes Finished, so
                            // UpdateState leaves the discharging inner state in place for the
                            // FinalStop handler.
                            UpdateInnerState(AutomaticFeederProcessInnerState.WaitingForDischargingFinished);
                        }
                        else
                        {
                            Logger.Debug("Number of items reached, no feeder discharging required.");
                        }

                        UpdateState(WeighingTaskProcessState.Finished, WeighingTaskProcessErrorState.NotAvailable);
                    }
                    else
                    {
                        Logger.Debug("Item successfully detected, triggering next item.");
                        // Allowed directly from WaitingForAutomaticResultFinished; the new tare
                        // starts the next feed without passing through Idle.
                        UpdateInnerState(AutomaticFeederProcessInnerState.WaitingForTareFinished);
                    }
                });
        }

        /// <summary>
        /// An excluded item drops out of EvaluateNumberOfFeededItems, and the whole task is saved
        /// so the exclusion and its comment persist.
        /// </summary>
        private void ExcludeItem(IWeighingItem item)
        {
            item.Excluded = true;
            item.Comment = "{WeighingItemExclusionCommentPlausibility}";
            _weighingTaskService.SaveChanges(new IWeighingTask[] { Task });
        }

        /// <summary>
        /// Uses at least rather than equality, so a task that already holds enough counted items,
        /// or a target of zero, is reached on the first completed result.
        /// </summary>
        private bool CheckNumberOfItemsReached()
        {
            var targetItemsCount = _feederConfiguration.AutomaticFeederNumberOfItemsToFeed;
            var actualItemCount = EvaluateNumberOfFeededItems();

            return actualItemCount >= targetItemsCount;
        }

        /// <summary>
        /// Takes Lock again even though OnAutomaticResultFinished calls this while already holding
        /// it.
        /// </summary>
        private int EvaluateNumberOfFeededItems()
        {
            int numberOfItems;
            using (new LockScope(Lock))
            {
                numberOfItems = Task.Items.OfType<IWeighingResultItem>().Count(item => item.HasResult && !item.Excluded);
            }

            return numberOfItems;
        }

        /// <summary>
        /// One feed cycle runs WaitingForTareFinished, WaitingForAutomaticResultTriggered,
        /// WaitingForAutomaticResultFinished and then either a new tare or, at the end,
        /// WaitingForDischargingFinished; Idle means no device activity is expected.
        /// </summary>
        private enum AutomaticFeederProcessInnerState
        {
            Idle,
            WaitingForTareFinished,
            WaitingForAutomaticResultTriggered,
            WaitingForAutomaticResultFinished,
            WaitingForDischargingFinished
        }

        #region IDisposable Implementation

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the first call releases anything; the flag is set before release so dispatched work
        /// checked against it stops being run.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                _disposed = true;
                ReleaseResources();
            }
        }

        /// <summary>
        /// Clearing Feeder through its setter unsubscribes from the device events so no new feeder
        /// callbacks reach this instance.
        /// </summary>
        private void ReleaseResources()
        {
            Task = null;
            Feeder = null;
            ReleaseResultTriggerTimer();
        }

        #endregion
    }
}
