/*
 * Tracks whether the surroundings of the module hold a static charge and drives the ionizers to
 * remove it, combining events from a static detection service, an antistatic service and door
 * automation. The environment state is computed either from the ionizer discharge flags or from
 * the detection status, while State records which activity is under way: a detection process, a
 * door process, or removal. Long work is queued on an IWorker, and door and process callbacks
 * re-queue themselves through DoTask when CheckAccess is false. Shared fields are read and written
 * under one lock. Activate hooks the change events that keep the environment state current, and
 * door events are handled only between EnableEnvironmentAwareness and DisableEnvironmentAwareness.
 */
using System;
using System.Globalization;
using PRIRONOR.DaVinci.Base.Antistatic;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Antistatic;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness.StaticChargeAvoidanceProcess;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.StaticDetect;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Devices.Door;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;
using log4net;

namespace PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness
{
    /// <summary>
    /// Determines whether in the range of the module is a chargeable environment. If this is the case controls the
    /// removal of the static discharge using the active static remover components and warns the user if there is a
    /// chargeable environment.
    /// </summary>
    public class StaticChargeAvoidance : IStaticChargeAvoidance, IEnvironmentAware, IActivatableService
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(StaticChargeAvoidance));

        /// <summary>
        /// Creates the detection and door-closed processes; each call gets the current antistatic
        /// configuration.
        /// </summary>
        private readonly IStaticChargeAvoidanceProcessFactory _processFactory;
        private readonly IDoorAutomationService _doorAutomationService;
        /// <summary>
        /// Write access to the ionizers goes through TryAcquireShared and Release on this manager;
        /// when nothing can be acquired, the calling step does nothing.
        /// </summary>
        private readonly IResourceManager<IAntistaticService> _antistaticServiceResourceManager;
        /// <summary>
        /// Taken from the resource manager only to read discharge and connection flags and to
        /// observe PropertyChanged; discharging itself is never started through it.
        /// </summary>
        private readonly IAntistaticService _readOnlyAntistaticService;
        private readonly IStaticDetectionService _readOnlyStaticDetectionService;
        private readonly IWorker _worker;
        private readonly IWeighingService _weighingService;

        /// <summary>
        /// Single lock guarding the mutable fields below. C# lock is reentrant, so code already
        /// holding it can call the property setters, which lock again.
        /// </summary>
        private readonly object _lock = new object();

        /// <summary>
        /// Deferred request for an external discharge, set when doors open while a process is
        /// running; the next actual State change consumes and clears it.
        /// </summary>
        private bool _triggerExternalDischarge;
        private StaticDetectionFailureReason? _detectionFailureReason;
        private AntistaticConfiguration _antistaticConfiguration;
        private StaticChargeEnvironmentState _staticChargeEnvironmentState;
        private StaticChargeAvoidanceState _state;
        private bool _isEnvironmentAwarenessEnabled;
        /// <summary>
        /// Non-null from the moment the worker stores a new detection process until its finished
        /// callback clears it; IsAnyProcessExecuting uses this to block a second start.
        /// </summary>
        private IProcess<StaticChargeAvoidanceAbortReason, StaticChargeAvoidanceProcessStepIdentifier> _staticDetectionProcess;
        /// <summary>
        /// Same lifetime rule as the detection process field, for the process started after all
        /// doors have closed.
        /// </summary>
        private IProcess<StaticChargeAvoidanceAbortReason, StaticChargeAvoidanceProcessStepIdentifier> _onAllDoorsClosedProcess;
        /// <summary>
        /// Set by any door command other than OpenAll and cleared by OpenAll; a finished CloseAll
        /// starts the door-closed process only while it is set.
        /// </summary>
        private bool _isCloseTheLastDoorCommandStarted;
        /// <summary>
        /// Latch for a wrong drip tray that detection reported. It makes
        /// DetectionFailed/WrongDripTrayMounted persist while the service still reports the tray,
        /// until OpenAll or SetDefaultEnvironmentState clears it.
        /// </summary>
        private bool _hasWrongDripTrayMountedBeenDetected;

        public StaticChargeAvoidance(IStaticChargeAvoidanceProcessFactory processFactory, IDoorAutomationService doorAutomationService,
            IResourceManager<IAntistaticService> antistaticServiceResourceManager, IStaticDetectionService readOnlyStaticDetectionService,
            IWorker worker, IWeighingService weighingService)
        {
            // Every dependency is null-checked here, so the rest of the class uses them without
            // checks.
            _processFactory = processFactory.ThrowIfNull("processFactory");
            _doorAutomationService = doorAutomationService.ThrowIfNull("doorAutomationService");
            _antistaticServiceResourceManager = antistaticServiceResourceManager.ThrowIfNull("antistaticServiceResourceManager");
            _readOnlyStaticDetectionService = readOnlyStaticDetectionService.ThrowIfNull("readOnlyStaticDetectionService");
            _worker = worker.ThrowIfNull("worker");
            _weighingService = weighingService.ThrowIfNull("weighingService");
            _readOnlyAntistaticService = _antistaticServiceResourceManager.ReadOnlyResource;
            // Starts in Idle with an Unknown environment; the configuration stays null until
            // SetAntistaticConfiguration, and until then static detection and the ionizer count as
            // disabled.
            InitializeStates();
        }

        private void InitializeStates()
        {
            lock (_lock)
            {
                _state = StaticChargeAvoidanceState.Idle;
                _staticChargeEnvironmentState = StaticChargeEnvironmentState.Unknown;
            }
        }

        public void Activate()
        {
            // Both handlers recompute StaticChargeEnvironmentState. Without this subscription the
            // state only changes through the door and process paths.
            _readOnlyStaticDetectionService.DetectionStateChanged += OnStaticDetectionServiceDetectionStateChanged;
            _readOnlyAntistaticService.PropertyChanged += OnAntistaticServicePropertyChanged;
        }

        public void Deactivate()
        {
            _readOnlyStaticDetectionService.DetectionStateChanged -= OnStaticDetectionServiceDetectionStateChanged;
            _readOnlyAntistaticService.PropertyChanged -= OnAntistaticServicePropertyChanged;
        }

        public void EnableEnvironmentAwareness()
        {
            // Runs on the worker, so the flag change and the subscriptions are ordered with the
            // other queued tasks. Each call adds one handler per event, and each
            // DisableEnvironmentAwareness call removes one.
            _worker.DoTask(() =>
            {
                IsEnvironmentAwarenessEnabled = true;

                _doorAutomationService.AutomatedDoorCommandStarted += OnDoorAutomationServiceAutomatedDoorCommandStarted;
                _doorAutomationService.AutomatedDoorCommandFinished += OnDoorAutomationServiceAutomatedDoorCommandFinished;
            });
        }

        public void DisableEnvironmentAwareness()
        {
            _worker.DoTask(() =>
            {
                IsEnvironmentAwarenessEnabled = false;

                _doorAutomationService.AutomatedDoorCommandStarted -= OnDoorAutomationServiceAutomatedDoorCommandStarted;
                _doorAutomationService.AutomatedDoorCommandFinished -= OnDoorAutomationServiceAutomatedDoorCommandFinished;
            });
        }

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

        public event EventHandler StateChanged;

        public StaticChargeAvoidanceState State
        {
            get
            {
                lock (_lock)
                {
                    return _state;
                }
            }
            // Setting the current value does nothing, so a repeated assignment neither consumes
            // the deferred discharge nor raises StateChanged.
            private set
            {
                lock (_lock)
                {
                    if (_state == value)
                    {
                        return;
                    }

                    _state = value;
                }

                // Runs outside the lock, because StartDischargeExternal may set State = Removing
                // and re-enter this setter. That inner change finds the flag already cleared, so
                // the recursion ends after one level.
                TriggerExternalDischargeIfNecessary();

                RaiseStateChangedEvent();
            }
        }

        public event EventHandler StaticChargeEnvironmentStateChanged;

        public StaticChargeEnvironmentState StaticChargeEnvironmentState
        {
            get
            {
                lock (_lock)
                {
                    return _staticChargeEnvironmentState;
                }
            }
            private set
            {
                lock (_lock)
                {
                    if (_staticChargeEnvironmentState == value)
                    {
                        return;
                    }

                    _staticChargeEnvironmentState = value;
                }

                // Any state other than DetectionFailed clears the failure reason, so a reason is
                // only visible together with DetectionFailed.
                if (value != StaticChargeEnvironmentState.DetectionFailed)
                {
                    DetectionFailureReason = null;
                }

                RaiseStaticChargeEnvironmentStateChangedEvent();
            }
        }

        public StaticDetectionFailureReason? DetectionFailureReason
        {
            get
            {
                lock (_lock)
                {
                    return _detectionFailureReason;
                }
            }
            // Raises no event; subscribers read it when StaticChargeEnvironmentStateChanged fires,
            // so callers set it before the state.
            private set
            {
                lock (_lock)
                {
                    _detectionFailureReason = value;
                }
            }
        }

        public Weight ApproximateWeighingError
        {
            get
            {
                // The configuration reference is copied under the lock and then used without it.
                AntistaticConfiguration antistaticConfiguration;

                lock (_lock)
                {
                    antistaticConfiguration = _antistaticConfiguration;
                }

                // Null unless static detection is enabled and
                // StaticDetectDisplayApproximateWeighingError is true. A null flag counts as
                // false.
                Weight weighingError = null;
                if (IsStaticDetectEnabled())
                {
                    if (antistaticConfiguration.StaticDetectDisplayApproximateWeighingError != null
                        && antistaticConfiguration.StaticDetectDisplayApproximateWeighingError.Value)
                    {
                        weighingError = _readOnlyStaticDetectionService.WeighingError;
                    }
                }

                return weighingError;
            }
        }

        public bool IsAnyIonizerConnected
        {
            get { return _readOnlyAntistaticService.IsAntistaticKitConnected || _readOnlyAntistaticService.IsAntistaticModuleAvailable; }
        }

        public void StartDetection()
        {
            // The checks up to the DoTask run on the caller's thread; only creating and running
            // the process is queued.
            if (!IsEnvironmentAwarenessEnabled)
            {
                Logger.Warn("StartDetection called although environment awareness is disabled");
                return;
            }

            if (!AreStartDetectionPreconditionsFulfilled())
            {
                return;
            }

            // A wrong drip tray is reported as a detection failure instead of starting a process,
            // and the latch keeps that failure in place.
            if (_readOnlyStaticDetectionService.IsWrongDripTrayMounted)
            {
                SetWrongDripTrayMountedState();
                return;
            }

            _worker.DoTask(() =>
            {
                var staticDetectionProcess = _processFactory.CreateStaticDetectionProcess(_antistaticConfiguration);

                lock (_lock)
                {
                    // The process is stored before State changes, so IsAnyProcessExecuting already
                    // reports it when StateChanged subscribers run.
                    _staticDetectionProcess = staticDetectionProcess;
                }

                State = StaticChargeAvoidanceState.DetectionProcessRunning;
                // The callback receives this local instance, so it reads Exception from the
                // process that actually finished.
                staticDetectionProcess.Execute(processOutcome => OnStaticDetectionProcessFinished(staticDetectionProcess, processOutcome));
            });
        }

        private void SetWrongDripTrayMountedState()
        {
            lock (_lock)
            {
                // Setting the latch first means
                // GetDetectionBasedEnvironmentStateAndUpdateDetectionFailureReason reports the
                // same failure when later detection events arrive.
                _hasWrongDripTrayMountedBeenDetected = true;
            }

            // The reason is set before the state so that StaticChargeEnvironmentStateChanged
            // subscribers already see it.
            DetectionFailureReason = StaticDetectionFailureReason.WrongDripTrayMounted;
            StaticChargeEnvironmentState = StaticChargeEnvironmentState.DetectionFailed;
        }

        public void CancelRunningProcess()
        {
            // Only queues the cancellation; the process fields are cleared later by the finished
            // callbacks.
            _worker.DoTask(CancelRunningProcesses);
        }

        public void StartRemoval()
        {
            if (!IsEnvironmentAwarenessEnabled)
            {
                Logger.Warn("StartRemoval called although environment awareness is disabled.");
                return;
            }

            // Removal starts only from Idle, so it never overlaps a detection or door process.
            if (State != StaticChargeAvoidanceState.Idle)
            {
                Logger.WarnFormat(CultureInfo.InvariantCulture, "StartRemoval called although State is not idle (State: {0}).", State);
                return;
            }

            _worker.DoTask(() =>
            {
                // The configuration and hardware checks run inside the worker task, against the
                // state at the time the task executes.
                if (!IsIonizerEnabled())
                {
                    return;
                }

                if (!IsAnyIonizerAvailable())
                {
                    return;
                }

                IAntistaticService antistaticService;
                if (_antistaticServiceResourceManager.TryAcquireShared(out antistaticService))
                {
                    // State becomes Removing before the hardware calls, so StateChanged fires even
                    // if the start then fails.
                    State = StaticChargeAvoidanceState.Removing;

                    var externalIonizerDuration = _antistaticConfiguration.ExternalIonizerDuration.Value;
                    var internalIonizerDuration = _antistaticConfiguration.InternalIonizerDuration.Value;
                    // Both starts are inside the try, so their SpectraException is logged and the
                    // resource is released by the finally.
                    try
                    {
                        antistaticService.StartTimedDischargingExternal(externalIonizerDuration);
                        if (antistaticService.IsAntistaticModuleAvailable)
                        {
                            // The internal ionizer runs only when the module is available, so a
                            // setup with only the kit gets an external-only discharge.
                            antistaticService.StartTimedDischargingInternal(internalIonizerDuration);
                        }
                    }
                    catch (SpectraException exception)
                    {
                        Logger.Error("Starting ionizer has failed", exception);
                        // If one ionizer already started before the failure, State stays Removing;
                        // it drops to Idle only when neither ionizer is discharging.
                        if (!IsAnyIonizerRemoving())
                        {
                            State = StaticChargeAvoidanceState.Idle;
                        }
                    }
                    finally
                    {
                        _antistaticServiceResourceManager.Release(antistaticService);
                    }
                }
            });
        }

        private bool IsAnyIonizerAvailable()
        {
            var kitIsAvailable = _readOnlyAntistaticService.IsAntistaticKitConnected;
            var moduleIsAvailable = _readOnlyAntistaticService.IsAntistaticModuleAvailable;

            return kitIsAvailable || moduleIsAvailable;
        }

        public void StopRemoval()
        {
            _worker.DoTask(delegate
            {
                // With the ionizer disabled or no configuration set, the request is ignored and
                // State is left unchanged.
                if (IsIonizerEnabled())
                {
                    TryStopRemoval();
                }
            });
        }

        public void SetAntistaticConfiguration(AntistaticConfiguration antistaticConfiguration)
        {
            lock (_lock)
            {
                _antistaticConfiguration = antistaticConfiguration;
            }

            // Sampled once, so both branches below decide on the same discharge snapshot.
            var isAnyIonizerRemoving = IsAnyIonizerRemoving();
            // With static detection off and nothing discharging, the environment falls back to
            // Unknown. For example, with StaticDetectMode not Enabled and both discharge flags
            // false, the state becomes Unknown and the method returns.
            if (!IsStaticDetectEnabled() && !isAnyIonizerRemoving)
            {
                SetDefaultEnvironmentState();
                return;
            }

            // Reached when detection is enabled or an ionizer is discharging. Only the case where
            // the ionizer has been disabled while it is discharging needs action: reset the state
            // and queue a stop.
            if (!IsIonizerEnabled())
            {
                if (isAnyIonizerRemoving)
                {
                    SetDefaultEnvironmentState();

                    _worker.DoTask(TryStopRemoval);
                }
            }
        }

        private void SetDefaultEnvironmentState()
        {
            lock (_lock)
            {
                // A latched wrong drip tray that the service still reports survives a reset while
                // detection is enabled, so the failure is not lost on a configuration change.
                if (IsStaticDetectEnabled())
                {
                    var isWrongDripTrayMounted = _readOnlyStaticDetectionService.IsWrongDripTrayMounted;
                    if (isWrongDripTrayMounted && _hasWrongDripTrayMountedBeenDetected)
                    {
                        return;
                    }
                }

                _hasWrongDripTrayMountedBeenDetected = false;
                // The setter runs while this lock is held, so StaticChargeEnvironmentStateChanged
                // subscribers are invoked with the lock taken.
                StaticChargeEnvironmentState = StaticChargeEnvironmentState.Unknown;
                DetectionFailureReason = null;
            }
        }

        private bool IsAntistaticConfigured()
        {
            lock (_lock)
            {
                return (_antistaticConfiguration != null);
            }
        }

        private bool IsStaticDetectEnabled()
        {
            if (!IsAntistaticConfigured())
            {
                return false;
            }

            lock (_lock)
            {
                // True only when a configuration exists and StaticDetectMode is Enabled; any other
                // mode disables detection.
                var staticDetectModeEnabledOrNotConfigured = _antistaticConfiguration.StaticDetectMode == StaticDetectMode.Enabled;

                return staticDetectModeEnabledOrNotConfigured;
            }
        }

        private bool IsIonizerEnabled()
        {
            if (!IsAntistaticConfigured())
            {
                return false;
            }

            lock (_lock)
            {
                return _antistaticConfiguration.IsIonizerEnabled;
            }
        }

        private bool IsAnyProcessExecuting()
        {
            lock (_lock)
            {
                // A process counts as executing from the moment it is stored until its finished
                // callback clears it, including while a cancellation is pending.
                return (_staticDetectionProcess != null || _onAllDoorsClosedProcess != null);
            }
        }

        private bool AreStartDetectionPreconditionsFulfilled()
        {
            var staticDetectEnabledAndNoProcessExecuting = IsStaticDetectEnabled()
                && _readOnlyStaticDetectionService.DetectionStatus != DetectionStatus.Running
                && !IsAnyProcessExecuting();
            // Detection additionally requires the weighing service to be Idle, so it never runs
            // during a weighing operation.
            var weighingOperationStateIdle = _weighingService.OperatingState == OperatingState.Idle;

            return staticDetectEnabledAndNoProcessExecuting && weighingOperationStateIdle;
        }

        /// <summary>
        /// Unlike detection, this does not require static detection to be enabled;
        /// StartOnAllDoorsClosedProcess checks that itself and takes a different branch.
        /// </summary>
        private bool AreOnDoorClosedProcessPreconditionsFulfilled()
        {
            var noProcessExecuting = !IsAnyProcessExecuting();
            var weighingOperationStateIdle = _weighingService.OperatingState == OperatingState.Idle;

            return noProcessExecuting && weighingOperationStateIdle;
        }

        private void TryStopRemoval()
        {
            IAntistaticService antistaticService;
            // When the resource cannot be acquired, nothing is stopped and State is left
            // unchanged.
            if (_antistaticServiceResourceManager.TryAcquireShared(out antistaticService))
            {
                try
                {
                    antistaticService.StopDischarging();
                }
                catch (SpectraException exception)
                {
                    Logger.Error("Stopping ionizer has failed.", exception);
                }
                finally
                {
                    _antistaticServiceResourceManager.Release(antistaticService);
                }
                // Set after the resource is released and even if StopDischarging threw, so a
                // successful acquire always ends in Idle.
                State = StaticChargeAvoidanceState.Idle;
            }
        }

        private void StartDischargeExternal()
        {
            // Only the external kit is used here; without a connected kit the request is dropped,
            // including a deferred one from TriggerExternalDischargeIfNecessary.
            if (!_readOnlyAntistaticService.IsAntistaticKitConnected)
            {
                return;
            }

            IAntistaticService antistaticService;
            if (_antistaticServiceResourceManager.TryAcquireShared(out antistaticService))
            {
                // When called from TriggerExternalDischargeIfNecessary, this re-enters the State
                // setter; the deferred flag is already cleared, so no further discharge is
                // triggered.
                State = StaticChargeAvoidanceState.Removing;

                int dischargeDurationInSeconds;
                lock (_lock)
                {
                    dischargeDurationInSeconds = _antistaticConfiguration.ExternalIonizerDuration.Value;
                }
                try
                {
                    antistaticService.StartTimedDischargingExternal(dischargeDurationInSeconds);
                }
                catch (SpectraException exception)
                {
                    Logger.Error("Starting ionizer has failed", exception);
                    if (!IsAnyIonizerRemoving())
                    {
                        State = StaticChargeAvoidanceState.Idle;
                    }
                }
                finally
                {
                    _antistaticServiceResourceManager.Release(antistaticService);
                }
            }
        }

        private void CancelRunningProcesses()
        {
            IProcess<StaticChargeAvoidanceAbortReason, StaticChargeAvoidanceProcessStepIdentifier> currentStaticDetectionProcess;
            IProcess<StaticChargeAvoidanceAbortReason, StaticChargeAvoidanceProcessStepIdentifier> currentOnAllDoorsClosedProcess;
            lock (_lock)
            {
                // Both references are copied under the lock and Cancel runs outside it, so the
                // lock is not held during Cancel.
                currentStaticDetectionProcess = _staticDetectionProcess;
                currentOnAllDoorsClosedProcess = _onAllDoorsClosedProcess;
            }

            if (currentStaticDetectionProcess != null)
            {
                Logger.Info("Cancel static detection process.");
                currentStaticDetectionProcess.Cancel();
            }

            if (currentOnAllDoorsClosedProcess != null)
            {
                Logger.Info("Cancel on all doors closed process.");
                currentOnAllDoorsClosedProcess.Cancel();
            }
        }

        private void StartOnAllDoorsClosedProcess()
        {
            // Both an executing process and a non-idle weighing service skip the door-closed
            // handling entirely, so the ionizers keep running.
            if (!AreOnDoorClosedProcessPreconditionsFulfilled())
            {
                return;
            }

            if (IsStaticDetectEnabled())
            {
                if (_readOnlyStaticDetectionService.IsWrongDripTrayMounted)
                {
                    SetWrongDripTrayMountedState();
                    return;
                }

                // The configuration is read here without taking the lock.
                var onAllDoorsClosedProcess = _processFactory.CreateOnAllDoorsClosedProcess(_antistaticConfiguration);

                lock (_lock)
                {
                    _onAllDoorsClosedProcess = onAllDoorsClosedProcess;
                }

                State = StaticChargeAvoidanceState.DoorAutomationProcessRunning;
                onAllDoorsClosedProcess.Execute(processOutcome => OnAllDoorsClosedProcessFinished(onAllDoorsClosedProcess, processOutcome));
            }
            else
            {
                // With static detection off, closing all doors just ends any ionizer discharge and
                // returns State to Idle.
                TryStopRemoval();
            }
        }

        private void OnAllDoorsClosedProcessFinished(IProcess<StaticChargeAvoidanceAbortReason, StaticChargeAvoidanceProcessStepIdentifier> onAllDoorsClosedProcess,
            ProcessOutcome processOutcome)
        {
            if (processOutcome == ProcessOutcome.Failed)
            {
                // A refused operation is logged at Debug, any other SpectraException at Warn, and
                // any other exception type is rethrown.
                var realFailure = onAllDoorsClosedProcess.Exception as SpectraOperationRefusedException;
                if (realFailure != null)
                {
                    Logger.Debug("All doors closed process has failed.", realFailure);
                }
                else
                {
                    var exception = onAllDoorsClosedProcess.Exception as SpectraException;
                    if (exception != null)
                    {
                        Logger.Warn("All doors closed process has failed.", exception);
                    }
                    else
                    {
                        throw onAllDoorsClosedProcess.Exception;
                    }
                }
            }

            lock (_lock)
            {
                // Clearing the field lets the next door-closed or detection start pass
                // IsAnyProcessExecuting.
                _onAllDoorsClosedProcess = null;
            }

            State = StaticChargeAvoidanceState.Idle;
        }

        private void OnDoorAutomationServiceAutomatedDoorCommandStarted(object sender, AutomatedDoorCommandStartedEventArgs e)
        {
            if (!IsEnvironmentAwarenessEnabled)
            {
                return;
            }

            if (!_worker.CheckAccess())
            {
                // When CheckAccess is false, the handler re-queues itself with the same arguments
                // and returns, so the body below only runs where CheckAccess holds.
                _worker.DoTask(() => OnDoorAutomationServiceAutomatedDoorCommandStarted(sender, e));
                return;
            }

            if (e.DoorCommandType == DoorCommandType.OpenAll)
            {
                lock (_lock)
                {
                    // Opening the doors clears the wrong drip tray latch; a WrongDripTrayMounted
                    // failure is reset to Unknown so the next closing can detect again.
                    _hasWrongDripTrayMountedBeenDetected = false;

                    if (StaticChargeEnvironmentState == StaticChargeEnvironmentState.DetectionFailed)
                    {
                        if (DetectionFailureReason == StaticDetectionFailureReason.WrongDripTrayMounted)
                        {
                            StaticChargeEnvironmentState = StaticChargeEnvironmentState.Unknown;
                            DetectionFailureReason = null;
                        }
                    }

                    _isCloseTheLastDoorCommandStarted = false;
                }

                // Opening the doors cancels any running detection or door-closed process.
                CancelRunningProcesses();

                if (IsIonizerEnabled())
                {
                    // A discharge can start right away only from Idle or Removing. Otherwise State
                    // is still a process state, so the discharge is deferred until that process's
                    // callback changes State, for example to Idle.
                    if ((State == StaticChargeAvoidanceState.Idle) || (State == StaticChargeAvoidanceState.Removing))
                    {
                        StartDischargeExternal();
                    }
                    else
                    {
                        lock (_lock)
                        {
                            _triggerExternalDischarge = true;
                        }
                    }
                }
            }
            else
            {
                lock (_lock)
                {
                    // Every command type other than OpenAll sets this flag.
                    _isCloseTheLastDoorCommandStarted = true;
                }
            }
        }

        private void OnDoorAutomationServiceAutomatedDoorCommandFinished(object sender, AutomatedDoorCommandFinishedEventArgs e)
        {
            if (!IsEnvironmentAwarenessEnabled)
            {
                return;
            }

            if (!_worker.CheckAccess())
            {
                _worker.DoTask(() => OnDoorAutomationServiceAutomatedDoorCommandFinished(sender, e));
                return;
            }

            // The door-closed process starts only after a command other than OpenAll was seen, the
            // finished command is CloseAll, and every door reports finished. The flag is not
            // cleared here.
            if (_isCloseTheLastDoorCommandStarted &&
                e.DoorCommandType == DoorCommandType.CloseAll &&
                e.HaveAllDoorsFinished)
            {
                StartOnAllDoorsClosedProcess();
            }
        }

        private void OnStaticDetectionProcessFinished(IProcess<StaticChargeAvoidanceAbortReason, StaticChargeAvoidanceProcessStepIdentifier> staticDetectionProcess,
            ProcessOutcome processOutcome)
        {
            if (!_worker.CheckAccess())
            {
                _worker.DoTask(() => OnStaticDetectionProcessFinished(staticDetectionProcess, processOutcome));
                return;
            }

            if (processOutcome == ProcessOutcome.Failed)
            {
                var exception = staticDetectionProcess.Exception as SpectraException;
                if (exception != null)
                {
                    Logger.Error("Static detection process has failed.", exception);
                }
                else
                {
                    // Exceptions other than SpectraException are rethrown on the worker. Failures
                    // of the expected type are only logged, and State still returns to Idle.
                    throw staticDetectionProcess.Exception;
                }
            }

            lock (_lock)
            {
                _staticDetectionProcess = null;
            }

            State = StaticChargeAvoidanceState.Idle;
        }

        private void OnAntistaticServicePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only changes to the two discharge flags matter here. Ionizer activity takes priority
            // over the detection result, which is used only when neither ionizer is discharging.
            if (e.IsPropertyNotified("IsDischargingExternal", "IsDischargingInternal"))
            {
                var environmentState = GetIonizerBasedEnvironmentStateAndUpdateDetectionFailureReason();
                if (environmentState == StaticChargeEnvironmentState.Unknown)
                {
                    environmentState = GetDetectionBasedEnvironmentStateAndUpdateDetectionFailureReason();
                }

                StaticChargeEnvironmentState = environmentState;
            }
        }

        private void OnStaticDetectionServiceDetectionStateChanged(object sender, StaticDetectionStatusEventArgs staticDetectionStatusEventArgs)
        {
            // Here the priority is reversed: the detection status wins, and the ionizer flags are
            // used only when detection yields Unknown, for example when it is Stopped.
            var environmentState = GetDetectionBasedEnvironmentStateAndUpdateDetectionFailureReason();
            if (environmentState == StaticChargeEnvironmentState.Unknown)
            {
                environmentState = GetIonizerBasedEnvironmentStateAndUpdateDetectionFailureReason();
            }

            StaticChargeEnvironmentState = environmentState;
        }

        private StaticChargeEnvironmentState GetIonizerBasedEnvironmentStateAndUpdateDetectionFailureReason()
        {
            var isDischargingExternal = _readOnlyAntistaticService.IsDischargingExternal;
            var isDischargingInternal = _readOnlyAntistaticService.IsDischargingInternal;

            // Maps the flag pair: both → Removing, only external → RemovingOnlyExternal, only
            // internal → RemovingOnlyInternal, neither → Unknown.
            if (isDischargingExternal && isDischargingInternal)
            {
                return StaticChargeEnvironmentState.Removing;
            }

            if (isDischargingExternal)
            {
                return StaticChargeEnvironmentState.RemovingOnlyExternal;
            }

            if (isDischargingInternal)
            {
                return StaticChargeEnvironmentState.RemovingOnlyInternal;
            }

            // When neither ionizer is discharging, a timed discharge has ended, so a stale
            // Removing is returned to Idle as a side effect of this query.
            if (State == StaticChargeAvoidanceState.Removing)
            {
                State = StaticChargeAvoidanceState.Idle;
            }

            DetectionFailureReason = null;
            return StaticChargeEnvironmentState.Unknown;
        }

        private StaticChargeEnvironmentState GetDetectionBasedEnvironmentStateAndUpdateDetectionFailureReason()
        {
            bool hasWrongDripTrayMountedBeenDetected;
            lock (_lock)
            {
                hasWrongDripTrayMountedBeenDetected = _hasWrongDripTrayMountedBeenDetected;
            }

            if (_readOnlyStaticDetectionService.IsWrongDripTrayMounted)
            {
                // A wrong tray reported by the service yields this failure only when the latch is
                // set; otherwise the detection status decides.
                if (hasWrongDripTrayMountedBeenDetected)
                {
                    DetectionFailureReason = StaticDetectionFailureReason.WrongDripTrayMounted;
                    return StaticChargeEnvironmentState.DetectionFailed;
                }
            }

            var detectionStatus = _readOnlyStaticDetectionService.DetectionStatus;
            switch (detectionStatus)
            {
                // Each failure status stores its matching reason before returning DetectionFailed.
                // BelowThreshold and ThresholdExceeded map to Ok and NotOk, and Unknown and
                // Stopped to Unknown.
                case DetectionStatus.Running:
                    return StaticChargeEnvironmentState.Detecting;
                case DetectionStatus.Unstable:
                    DetectionFailureReason = StaticDetectionFailureReason.UnstableEnvironment;
                    return StaticChargeEnvironmentState.DetectionFailed;
                case DetectionStatus.UpperContactsOpen:
                    DetectionFailureReason = StaticDetectionFailureReason.UpperContactOpen;
                    return StaticChargeEnvironmentState.DetectionFailed;
                case DetectionStatus.LowerContactsOpen:
                    DetectionFailureReason = StaticDetectionFailureReason.LowerContactOpen;
                    return StaticChargeEnvironmentState.DetectionFailed;
                case DetectionStatus.NotAvailable:
                    DetectionFailureReason = StaticDetectionFailureReason.StaticDetectionCannotBeExecuted;
                    return StaticChargeEnvironmentState.DetectionFailed;
                case DetectionStatus.BelowThreshold:
                    return StaticChargeEnvironmentState.Ok;
                case DetectionStatus.ThresholdExceeded:
                    return StaticChargeEnvironmentState.NotOk;
                case DetectionStatus.Unknown:
                case DetectionStatus.Stopped:
                    return StaticChargeEnvironmentState.Unknown;
                case DetectionStatus.Error:
                    DetectionFailureReason = StaticDetectionFailureReason.Error;
                    return StaticChargeEnvironmentState.DetectionFailed;
                default:
                    // Any status not listed above throws instead of guessing a state.
                    throw new ArgumentOutOfRangeException("Unknown state: " + detectionStatus);
            }
        }

        private bool IsAnyIonizerRemoving()
        {
            var isAnyIonizerRemoving = _readOnlyAntistaticService.IsDischargingExternal || _readOnlyAntistaticService.IsDischargingInternal;

            return isAnyIonizerRemoving;
        }

        private void TriggerExternalDischargeIfNecessary()
        {
            bool triggerExternalDischarge;
            lock (_lock)
            {
                // Read and cleared in one locked step, so each deferred request starts at most one
                // discharge.
                triggerExternalDischarge = _triggerExternalDischarge;
                _triggerExternalDischarge = false;
            }

            if (triggerExternalDischarge)
            {
                StartDischargeExternal();
            }
        }

        private void RaiseStateChangedEvent()
        {
            // The handler is copied to a local before the null check, so an unsubscribe between
            // the check and the call cannot cause a null invocation. Handlers receive null
            // EventArgs.
            var stateChangedHandler = StateChanged;
            if (stateChangedHandler != null)
            {
                stateChangedHandler(this, null);
            }
        }

        private void RaiseStaticChargeEnvironmentStateChangedEvent()
        {
            // Same local-copy pattern as StateChanged; handlers receive null EventArgs and read
            // StaticChargeEnvironmentState and DetectionFailureReason themselves.
            var staticChargeEnvironmentHandler = StaticChargeEnvironmentStateChanged;
            if (staticChargeEnvironmentHandler != null)
            {
                staticChargeEnvironmentHandler(this, null);
            }
        }
    }
}
