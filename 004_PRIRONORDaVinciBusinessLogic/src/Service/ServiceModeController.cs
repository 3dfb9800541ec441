/*
 * Switches the instrument between user and service operation states and a LARS connected mode,
 * allowing each switch only when a list of named preconditions holds. Each public request raises a
 * pending-request counter, checks its preconditions on the GUI worker, then runs the switch on the
 * business worker and reports the outcome through ModeChangeApprovalResultNotification. A state
 * switch writes the load cell operating mode and restarts the DLC in standalone state, and
 * OperationStateChanged reports the end of that restart to release the counter. Flags shared under
 * one lock decide whether the service method and the service weighing environment are active. Time
 * change notifications enforce a ten hour limit on service mode, after which the controller
 * switches back to user mode.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.BusinessLogic.Inactivity;
using PRIRONOR.DaVinci.BusinessLogic.Lifecycle;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.OperationController;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.Reset;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.OperatingSystemInterface;
using log4net;
using OperatingMode = PRIRONOR.DaVinci.Devices.Loadcell.Generated.OperatingMode;

namespace PRIRONOR.DaVinci.BusinessLogic.Service
{
    /// <summary>
    /// ServiceModeController.
    /// </summary>
    public class ServiceModeController : IServiceModeController, IDisposable
    {
        /// <summary>
        /// Upper bound on service mode: OnTimeChanged switches back to user mode once
        /// ServiceStartTime plus this many hours lies before the current UTC time.
        /// </summary>
        private const int MaxServiceModeHours = 10;

        private static readonly ILog Log = LogManager.GetLogger(typeof(ServiceModeController));
        /// <summary>
        /// Guards the LARS, tareholder, switching and preliminary flags and every write to the
        /// request counter. C# locks are reentrant, so a getter that locks again inside a locked
        /// section does not deadlock, as with IsLarsConnected inside the tareholder setter.
        /// </summary>
        private readonly object _lock = new object();

        private readonly IDaVinciApplication _daVinciApplication;
        private readonly ILoadcellSettings _loadcellSettings;

        /// <summary>
        /// Runs the precondition checks, including the UI readiness event, for
        /// CheckConditionsAndExecuteModeChangeAction.
        /// </summary>
        private readonly PRIRONOR.Spectra.BaseFramework.Threading.ISyncWorker _guiWorker;
        /// <summary>
        /// Receives the mode change functions, the LARS notification and the service timeout check
        /// through DoTask, so they do not run on the caller's thread.
        /// </summary>
        private readonly PRIRONOR.Spectra.BaseFramework.Threading.IWorker _businessWorker;
        private readonly ILoadcell _loadcell;
        private readonly IDoorAutomationService _doorAutomationService;

        private bool _isLarsConnected;
        private bool _isTareholderPositioningActive;

        /// <summary>
        /// Set once the service start time has been taken and OnTimeChanged subscribed, so repeated
        /// non-LFT state changes neither reset the start time nor subscribe twice. It is cleared
        /// when the load cell returns to LegalForTrade.
        /// </summary>
        private bool _checkServiceModeTimeoutStarted;

        private bool _disposed;
        /// <summary>
        /// Makes CheckServiceWeighingSettings run its adjustment at most once per controller
        /// instance.
        /// </summary>
        private bool _checkServiceWeighingSettingsDone;

        /// <summary>
        /// Counts mode change requests that have been entered but not yet left. IsModeChangePending
        /// and the ModeChangeIsPending check read it without the lock, while increments and
        /// decrements happen under _lock.
        /// </summary>
        private volatile int _currentModeChangeRequestCount;

        /// <summary>
        /// Maps each refusal reason to the check that must hold for approval. CheckPreconditions
        /// looks up the reasons a request lists and returns the first one whose check is false.
        /// </summary>
        private readonly Dictionary<ModeChangeApprovalResult, Func<ModeChangeOperation, bool>> _modeChangePreconditions;

        private IServiceMethod _serviceMethod;
        /// <summary>
        /// Backing field for ServiceStartTime; null while no service timer runs.
        /// </summary>
        private DateTime? _serviceStartTime;
        /// <summary>
        /// True from the moment SwitchOperationState writes the new load cell mode until the DLC
        /// restart completes or the write is refused. While it is set,
        /// UpdateIsServiceActiveEnvironment keeps the service method deactivated.
        /// </summary>
        private bool _switchingMode;
        /// <summary>
        /// Set when a switch into service starts, so IsServiceActive is already true before the
        /// operation state becomes Service.
        /// </summary>
        private bool _preliminaryServiceActivation;
        /// <summary>
        /// Door automation configuration saved when LARS mode starts; it is restored and cleared
        /// when LARS mode stops.
        /// </summary>
        private IReadOnlyDoorAutomationConfiguration _previousDoorAutomationConfiguration;

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceModeController" /> class.
        /// </summary>
        /// <param name="daVinciApplication">The instrument application.</param>
        /// <param name="loadcellSettings">The loadcell settings.</param>
        /// <param name="loadcell">The load cell service.</param>
        /// <param name="guiWorker">The worker to execute operations concerning the ui.</param>
        /// <param name="businessWorker">The worker to execute operations concerning weighing.</param>
        /// <param name="permissionService">The permission service provider.</param>
        /// <param name="operationController">The operation controller.</param>
        /// <param name="doorAutomationService">The door automation service.</param>
        public ServiceModeController(
            IDaVinciApplication daVinciApplication,
            ILoadcellSettings loadcellSettings,
            ILoadcell loadcell,
            PRIRONOR.Spectra.BaseFramework.Threading.ISyncWorker guiWorker,
            PRIRONOR.Spectra.BaseFramework.Threading.IWorker businessWorker,
            IPermissionService permissionService, 
            IOperationController operationController,
            IDoorAutomationService doorAutomationService)
        {
            // Subscribing here sends every operation state change, including the end of a DLC
            // restart, to OnOperationStateChanged. That handler releases pending requests and
            // maintains the service timestamp.
            _daVinciApplication = daVinciApplication.ThrowIfNull("daVinciApplication");
            _daVinciApplication.OperationStateChanged += OnOperationStateChanged;

            _loadcellSettings = loadcellSettings.ThrowIfNull("loadcellSettings");

            _loadcell = loadcell.ThrowIfNull("loadcell");

            _loadcell.ServiceModeRequested += LoadcellServiceModeRequested;

            // Loads the persisted start time through the property. The setter writes back to
            // SystemSettings only when the value differs from the field, which starts as null.
            ServiceStartTime = SystemSettings.Service.ServiceStartTime;

            _guiWorker = guiWorker.ThrowIfNull("guiWorker");
            _businessWorker = businessWorker.ThrowIfNull("businessWorker");
            _doorAutomationService = doorAutomationService.ThrowIfNull("doorAutomationService");

            // These lambdas run at check time, so each one reads the current state;
            // permissionService and operationController are kept only through these closures.
            // ModeChangeIsPending allows a count of 1 because the request being checked has
            // already incremented it: a lone request sees 1 and passes, while a second overlapping
            // request sees 2 and is refused. The UiNotReady and BalanceResetRequested checks also
            // raise events when they are evaluated.
            _modeChangePreconditions = new Dictionary<ModeChangeApprovalResult, Func<ModeChangeOperation, bool>>
                                       {
                                           { ModeChangeApprovalResult.ModeChangeIsPending,
                                               operation => _currentModeChangeRequestCount <= 1 },
                                           { ModeChangeApprovalResult.StandbyActive,
                                               operation => !ServiceLocator.Default.GetInstance<IStandbyService>().IsStandbyActive },
                                           { ModeChangeApprovalResult.LoginWithExecuteServicePermissionRequired,
                                               operation => permissionService.IsPermitted(Operation.ExecuteService) },
                                           { ModeChangeApprovalResult.OperationStateNotService,
                                               operation => _daVinciApplication.OperationState == OperationState.Service },
                                           { ModeChangeApprovalResult.OperationStateNotUser,
                                               operation => _daVinciApplication.OperationState == OperationState.User },
                                           { ModeChangeApprovalResult.OperationStateNotStandaloneState,
                                               operation => _daVinciApplication.OperationState.IsStandaloneState() },
                                           { ModeChangeApprovalResult.LegalForTradeRestriction,
                                               operation => !loadcellSettings.IsLegalForTrade },
                                           { ModeChangeApprovalResult.OperationIsRunning,
                                               operation => !operationController.IsOperationRunning<IOperation>() },
                                           { ModeChangeApprovalResult.UiNotReady,
                                               operation => GetModeChangeApprovalRequestResult(operation) == ModeChangeApprovalResult.Approved },
                                           { ModeChangeApprovalResult.BalanceResetRequested,
                                               operation => !HandleBalanceResetRequest() }
                                       };
        }

        /// <summary>
        /// Occurs when Lars connection state changes.
        /// </summary>
        public event EventHandler<IsLarsConnectedChangedEventArgs> IsLarsConnectedChanged;

        /// <summary>
        /// Occurs when a mode change approval request is initiated.
        /// </summary>
        public event EventHandler<ModeChangeApprovalEventArgs> ModeChangeApprovalRequest;

        /// <summary>
        /// Occurs when a mode change approval result is determined.
        /// </summary>
        public event EventHandler<ModeChangeApprovalEventArgs> ModeChangeApprovalResultNotification;

        /// <summary>
        /// Occurs when there is a pending balance reset request.
        /// </summary>
        public event EventHandler<EventArgs> BalanceResetRequestHandler;

        /// <summary>
        /// Occurs when tareholder positioning active state has changed.
        /// </summary>
        public event EventHandler<EventArgs> IsTareholderPositioningActiveChanged;

        /// <summary>
        /// Gets or sets the service start time.
        /// </summary>
        private DateTime? ServiceStartTime
        {
            get
            {
                return _serviceStartTime;
            }

            set
            {
                // Skips the SystemSettings write when the value has not changed, including null to
                // null.
                if (_serviceStartTime != value)
                {
                    _serviceStartTime = value;

                    SystemSettings.Service.ServiceStartTime = value;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the service mode is active.
        /// </summary>
        /// <value>
        /// <c>true</c> if the service mode is active - otherwise, <c>false</c>.
        /// </value>
        public bool IsServiceActive
        {
            get
            {
                // True in three cases: LARS is connected, a switch into service is underway, or
                // the operation state is already Service. A LARS session therefore counts as
                // service activity even in user state.
                lock (_lock)
                {
                    // Lars connected or mode switch preliminary no matter which direction or in service mode
                    return _isLarsConnected || _preliminaryServiceActivation || IsInServiceMode;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the instrument is in service mode.
        /// </summary>
        private bool IsInServiceMode
        {
            get
            {
                // Reflects only the application state, not the preliminary flag or LARS. It is
                // used to ignore the hardware button while the instrument is already in service.
                return _daVinciApplication.OperationState == OperationState.Service;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the instrument is connected to LARS.
        /// </summary>
        public bool IsLarsConnected
        {
            get
            {
                lock (_lock)
                {
                    return _isLarsConnected;
                }
            }

            private set
            {
                lock (_lock)
                {
                    // Returning early on an unchanged value prevents duplicate audit entries and
                    // notifications.
                    if (_isLarsConnected == value)
                    {
                        return;
                    }

                    _isLarsConnected = value;
                }

                // Audit trail
                CreateAuditTrailEntry(value ? "{LarsConnectedAuditTrailAction}" : "{LarsDisconnectedAuditTrailAction}");

                // The environment update and the event run on the business worker after the lock
                // is released, so subscribers are never called while _lock is held. The audit
                // entry above is written synchronously on the caller's thread.
                _businessWorker.DoTask(
                    () =>
                        {
                            // Must be first, or all instances of IBalanceResetManager will be conncted via the event anyways...
                            UpdateIsServiceActiveEnvironment();

                            // Inform about changes
                            IsLarsConnectedChanged.Raise(this, new IsLarsConnectedChangedEventArgs(value));
                        });

                // Disconnecting also forces tareholder positioning off, because that feature is
                // only allowed while LARS is connected.
                if (!value)
                {
                    IsTareholderPositioningActive = false;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether there is currently a mode change request being processed.
        /// </summary>
        public bool IsModeChangePending
        {
            get
            {
                // Read without locking; the field is volatile, so the latest written count is
                // seen.
                return _currentModeChangeRequestCount > 0;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether tareholder positioning is active. Requires LARS connected state.
        /// </summary>
        public bool IsTareholderPositioningActive
        {
            get
            {
                lock (_lock)
                {
                    return _isTareholderPositioningActive;
                }
            }

            set
            {
                bool notify = false;
                lock (_lock)
                {
                    bool current = _isTareholderPositioningActive;
                    // Requesting true while LARS is disconnected yields false, so the flag is
                    // never on without a LARS connection. For example, setting true with LARS off
                    // when the flag is already false changes nothing and raises no event.
                    bool next = value && IsLarsConnected;
                    if (current != next)
                    {
                        _isTareholderPositioningActive = next;
                        notify = true;
                    }
                }

                // The change event is raised outside the lock, so handlers can read the property
                // again without contending for _lock.
                if (notify)
                {
                    IsTareholderPositioningActiveChanged.Raise(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets the service method.
        /// </summary>
        public IServiceMethod ServiceMethod
        {
            get
            {
                // Created lazily on first access, without locking. Dispose disposes it and clears
                // the field, so a later access would build a new instance.
                return _serviceMethod ?? (_serviceMethod = new ServiceMethod(_businessWorker));
            }
        }

        /// <summary>
        /// Activate user mode.
        /// </summary>
        public void ActivateUserMode()
        {
            // Leaving service requires Service state but no permission or legal-for-trade check.
            // The UI is asked last, after the cheaper state checks.
            CheckConditionsAndExecuteModeChangeAction(
                        ModeChangeOperation.ActivateUserMode,
                        () => SwitchOperationState(OperationState.User),
                        ModeChangeApprovalResult.ModeChangeIsPending,
                        ModeChangeApprovalResult.StandbyActive,
                        ModeChangeApprovalResult.OperationStateNotService,
                        ModeChangeApprovalResult.OperationIsRunning,
                        ModeChangeApprovalResult.UiNotReady);
        }

        /// <summary>
        /// Activate user mode while skipping the UI check process (Check if UI is ready for mode change request).
        /// </summary>
        public void ActivateUserModeWithoutUiCheck()
        {
            Log.Debug("ActivateUserModeWithoutUiCheck");

            // Uses the same checks as ActivateUserMode except UiNotReady, so no
            // ModeChangeApprovalRequest event is raised.
            CheckConditionsAndExecuteModeChangeAction(
                        ModeChangeOperation.ActivateUserMode,
                        () => SwitchOperationState(OperationState.User),
                        ModeChangeApprovalResult.ModeChangeIsPending,
                        ModeChangeApprovalResult.StandbyActive,
                        ModeChangeApprovalResult.OperationStateNotService,
                        ModeChangeApprovalResult.OperationIsRunning);
        }

        /// <summary>
        /// Activate service mode.
        /// </summary>
        public void ActivateServiceMode()
        {
            // Entering service needs the ExecuteService permission, User state and a load cell not
            // configured as legal for trade. Checks run in the listed order: with standby active
            // and no login, for example, the reported result is StandbyActive.
            CheckConditionsAndExecuteModeChangeAction(
                        ModeChangeOperation.ActivateServiceMode,
                        () => SwitchOperationState(OperationState.Service),
                        ModeChangeApprovalResult.ModeChangeIsPending,
                        ModeChangeApprovalResult.StandbyActive,
                        ModeChangeApprovalResult.LoginWithExecuteServicePermissionRequired,
                        ModeChangeApprovalResult.OperationStateNotUser,
                        ModeChangeApprovalResult.LegalForTradeRestriction,
                        ModeChangeApprovalResult.OperationIsRunning,
                        ModeChangeApprovalResult.UiNotReady);
        }

        /// <summary>
        /// Invoked when the loadcell service has detected a service mode request.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">An <see cref="EventArgs"/> object that contains the event data.</param>
        private void LoadcellServiceModeRequested(object sender, EventArgs e)
        {
            // The button press is audited before any check, so it is recorded even when it is
            // ignored or refused.
            CreateAuditTrailEntry("{HardwareServiceButtonPressedAuditTrailAction}");

            if (IsInServiceMode)
            {
                // User has pressed the button to activate service mode while we are in service mode.
                // This doesn't make any sense so we silently ignore this.
                return;
            }

            // Unlike ActivateServiceMode, this list has no LegalForTradeRestriction, so the
            // hardware button can request service on a load cell configured as legal for trade.
            CheckConditionsAndExecuteModeChangeAction(
                        ModeChangeOperation.ServiceModeButtonPressed,
                        () => SwitchOperationState(OperationState.Service),
                        ModeChangeApprovalResult.ModeChangeIsPending,
                        ModeChangeApprovalResult.StandbyActive,
                        ModeChangeApprovalResult.LoginWithExecuteServicePermissionRequired,
                        ModeChangeApprovalResult.OperationStateNotUser,
                        ModeChangeApprovalResult.OperationIsRunning,
                        ModeChangeApprovalResult.UiNotReady);
        }

        /// <summary>
        /// Starts LARS connected mode.
        /// </summary>
        public void StartLarsConnectedMode()
        {
            // BalanceResetRequested comes first: if anyone subscribes to
            // BalanceResetRequestHandler, the event is raised and the request is refused before
            // any other check. LARS mode needs only a standalone operation state, not specifically
            // User or Service.
            CheckConditionsAndExecuteModeChangeAction(
                        ModeChangeOperation.StartLarsConnection,
                        SetLarsConnectedMode,
                        ModeChangeApprovalResult.BalanceResetRequested,
                        ModeChangeApprovalResult.ModeChangeIsPending,
                        ModeChangeApprovalResult.StandbyActive,
                        ModeChangeApprovalResult.LoginWithExecuteServicePermissionRequired,
                        ModeChangeApprovalResult.OperationIsRunning,
                        ModeChangeApprovalResult.OperationStateNotStandaloneState,
                        ModeChangeApprovalResult.UiNotReady
                        );
        }

        /// <summary>
        /// Runs on the business worker. On each Approved return it releases the request counter
        /// itself, because no DLC restart follows to release it in OnOperationStateChanged; on the
        /// error returns, ExecuteModeChangeAction releases it instead. A repeated start while
        /// already connected is approved without changes.
        /// </summary>
        private ModeChangeApprovalResult SetLarsConnectedMode()
        {
            if (IsLarsConnected)
            {
                LeaveCurrentModeChangeRequest();

                return ModeChangeApprovalResult.Approved;
            }

            // Set before the door and adjustment changes so that a refusal below can roll back
            // through StopLarsConnectedModeInternal, which does nothing unless connected.
            IsLarsConnected = true;

            // Saves the active door configuration for StopLarsConnectedModeInternal to restore.
            _previousDoorAutomationConfiguration = _doorAutomationService.ActiveConfiguration;
            _doorAutomationService.ActiveConfiguration = new LarsConnectedModeDoorAutomationConfiguration();

            IAdjustmentService adjustmentService = ServiceLocator.Default.GetInstance<IAdjustmentService>();
            try
            {
                adjustmentService.SetServiceAdjustmentMode();
            }
            catch (LoadcellOperationRefusedLftException loadcellOperationRefusedLftException)
            {
                // Rolls back the connected flag and the door configuration before reporting the
                // legal-for-trade refusal.
                StopLarsConnectedModeInternal();

                Log.Warn($"Loadcell refused to enabled service adjustments in LFT mode.", loadcellOperationRefusedLftException);

                return ModeChangeApprovalResult.LegalForTradeRestriction;
            }
            catch (OperationRefusedException loadcellOperationRefusedException)
            {
                // This handler follows the LFT-specific one, so any other operation refusal maps
                // to InternalError after the same rollback.
                StopLarsConnectedModeInternal();

                Log.Warn($"Loadcell refused to enabled service adjustments.", loadcellOperationRefusedException);

                return ModeChangeApprovalResult.InternalError;
            }

            LeaveCurrentModeChangeRequest();

            return ModeChangeApprovalResult.Approved;
        }

        /// <summary>
        /// Stops LARS connected mode.
        /// </summary>
        public void StopLarsConnectedMode()
        {
            // Runs synchronously on the caller's thread with no precondition checks. The counter
            // stays raised for the whole stop, so overlapping mode change requests fail the
            // ModeChangeIsPending check, and the finally block releases it even if stopping
            // throws.
            EnterCurrentModeChangeRequest();

            try
            {
                StopLarsConnectedModeInternal();
            }
            finally
            {
                LeaveCurrentModeChangeRequest();
            }
        }

        private void StopLarsConnectedModeInternal()
        {
            // Returns at once when not connected, so a second stop, or a rollback after a failed
            // start, does nothing.
            if (!IsLarsConnected)
            {
                return;
            }

            // Clearing the flag also turns tareholder positioning off and queues the environment
            // update and event on the business worker.
            IsLarsConnected = false;

            // The saved configuration is restored once and then cleared; if none was saved, the
            // current configuration is kept.
            if (_previousDoorAutomationConfiguration != null)
            {
                _doorAutomationService.ActiveConfiguration = _previousDoorAutomationConfiguration;
                _previousDoorAutomationConfiguration = null;
            }

            // Skipped on bridge error. When the load cell already reports LegalForTrade, any open
            // adjustment is cancelled and user adjustment mode is restored in the cancel callback.
            if (_daVinciApplication.OperationState != OperationState.BridgeError &&
                _loadcellSettings.OperatingMode == OperatingMode.LegalForTrade)
            {
                // Hackish special case: Nobody sent EndAdjustment(), but DLC returned to Service.LFT Mode. Undo adjustment.
                IAdjustmentLauncher adjustmentLauncher;
                // TryGetInstance lets this step be skipped when no adjustment launcher or
                // adjustment service is registered.
                if (ServiceLocator.Default.TryGetInstance(out adjustmentLauncher))
                {
                    adjustmentLauncher.CancelAdjustment(() =>
                                                        {
                                                            // Restore adjustment state
                                                            IAdjustmentService adjustmentService;
                                                            if (ServiceLocator.Default.TryGetInstance(out adjustmentService))
                                                            {
                                                                adjustmentService.SetUserAdjustmentMode();
                                                            }
                                                        });
                }
            }
        }

        /// <summary>
        /// Enforces service mode activation in the right time windows if the bridge type data erease flag is set. Must be called after all
        /// DLC object instances have reacted to the reset notification.
        /// </summary>
        public void EnforceServiceModeAfterBridgeTypeDataReset()
        {
            // Acts at most once for each time the flag is set; the flag is cleared before the
            // checks, so an early return below does not repeat on the next call.
            if (!BusinessLogicFlags.IsBridgeTypeDataReset)
            {
                return;
            }

            BusinessLogicFlags.IsBridgeTypeDataReset = false;

            // Forcing service needs all three conditions: no bridge error, an empty bridge serial
            // number, and the load cell in LegalForTrade mode.
            if (_daVinciApplication.OperationState == OperationState.BridgeError ||
                !string.IsNullOrEmpty(_loadcellSettings.BridgeSerialNumber) ||
                _loadcellSettings.OperatingMode != OperatingMode.LegalForTrade)
            {
                // Don't force service after bridge type data reset if either a bridge error has happened or we just have had a valid bridge serial number (time window).
                return;
            }

            _loadcellSettings.SetOperatingMode(OperatingMode.Service); // Note: Will be switched to Service.LFT Mode in ISettingsService.SaveToRam()
            Reboot();
        }

        /// <summary>
        /// Reboots the device. Only virtual for unit test purposes.
        /// </summary>
        internal virtual void Reboot()
        {
            // Goes through the operating system power control service; the method is virtual so a
            // test double can override it.
            OperatingSystemServicesLocator.Current.GetInstance<IPowerControlService>().Reboot();
        }

        #region Mode change logic

        /// <summary>
        /// Lock-guarded access to the switching flag, so the GUI worker, the business worker and
        /// event handlers read a consistent value.
        /// </summary>
        private bool ThreadSafeSwitchingMode
        {
            get
            {
                lock (_lock)
                {
                    return _switchingMode;
                }
            }

            set
            {
                lock (_lock)
                {
                    _switchingMode = value;
                }
            }
        }

        /// <summary>
        /// Lock-guarded access to the preliminary flag, which IsServiceActive also reads under the
        /// same lock.
        /// </summary>
        private bool ThreadSafePreliminaryServiceActivation
        {
            get
            {
                lock (_lock)
                {
                    return _preliminaryServiceActivation;
                }
            }

            set
            {
                lock (_lock)
                {
                    _preliminaryServiceActivation = value;
                }
            }
        }

        /// <summary>
        /// Entry point for every checked mode change. The counter is raised on the caller's thread
        /// before the task is queued, so a second request that arrives before the first is checked
        /// already sees a count above 1. The request is released when a check fails, when an
        /// exception occurs (then rethrown on the GUI worker), when ExecuteModeChangeAction gets a
        /// non-approved result, or later when the DLC restart completes.
        /// </summary>
        private void CheckConditionsAndExecuteModeChangeAction(ModeChangeOperation operation, Func<ModeChangeApprovalResult> modeChangeFunction, params ModeChangeApprovalResult[] conditions)
        {
            EnterCurrentModeChangeRequest();

            _guiWorker.DoTask(
                () =>
                    {
                        try
                        {
                            ModeChangeApprovalResult result = CheckPreconditions(operation, conditions);

                            // A refusal releases the counter before the result is sent, so a
                            // handler reacting to the notification can start a new request.
                            if (result != ModeChangeApprovalResult.Approved)
                            {
                                LeaveCurrentModeChangeRequest();

                                SendModeChangeApprovalResult(operation, result);

                                return;
                            }

                            ExecuteModeChangeAction(operation, modeChangeFunction);
                        }
                        catch (Exception)
                        {
                            LeaveCurrentModeChangeRequest();

                            throw;
                        }
                    });
        }

        /// <summary>
        /// Hands the switch to the business worker, so the state checked on the GUI worker may have
        /// changed by the time it runs. An Approved result keeps the counter held; it is then
        /// released by the function itself or by OnOperationStateChanged.
        /// </summary>
        private void ExecuteModeChangeAction(ModeChangeOperation operation, Func<ModeChangeApprovalResult> modeChangeFunction)
        {
            _businessWorker.DoTask(
                () =>
                    {
                        ModeChangeApprovalResult result = modeChangeFunction();

                        if (result != ModeChangeApprovalResult.Approved)
                        {
                            LeaveCurrentModeChangeRequest();
                        }

                        SendModeChangeApprovalResult(operation, result);
                    });
        }

        private void EnterCurrentModeChangeRequest()
        {
            lock (_lock)
            {
                _currentModeChangeRequestCount++;
            }
        }

        private void LeaveCurrentModeChangeRequest()
        {
            lock (_lock)
            {
                // The count never goes below zero, so an extra release, such as the end of a
                // restart this controller did not start, leaves it at zero.
                if (_currentModeChangeRequestCount > 0)
                {
                    _currentModeChangeRequestCount--;
                }
            }
        }

        /// <summary>
        /// Checks run in the given order and stop at the first failure. A reason with no entry in
        /// _modeChangePreconditions also counts as a failure and is returned as is; an empty list
        /// yields Approved.
        /// </summary>
        private ModeChangeApprovalResult CheckPreconditions(ModeChangeOperation operation, params ModeChangeApprovalResult[] checks)
        {
            foreach (ModeChangeApprovalResult modeChangeApprovalResult in checks)
            {
                Func<ModeChangeOperation, bool> modeChangeApprovalCheck;
                if (!_modeChangePreconditions.TryGetValue(modeChangeApprovalResult, out modeChangeApprovalCheck) || !modeChangeApprovalCheck(operation))
                {
                    Log.InfoFormat(CultureInfo.InvariantCulture, "CheckPrecondition failed for {0}", modeChangeApprovalResult);

                    return modeChangeApprovalResult;
                }
            }

            return ModeChangeApprovalResult.Approved;
        }

        private ModeChangeApprovalResult GetModeChangeApprovalRequestResult(ModeChangeOperation modeChangeOperation)
        {
            // Copies the delegate once, so the null check and the call use the same invocation
            // list.
            var handler = ModeChangeApprovalRequest;
            if (handler == null)
            {
                // With no subscriber, the UI is treated as ready.
                return ModeChangeApprovalResult.Approved;
            }

            var args = new ModeChangeApprovalEventArgs(modeChangeOperation);
            // All subscribers run synchronously on the shared args, and the value left in
            // ModeChangeApprovalResult after the last one is the answer.
            handler(this, args);

            return args.ModeChangeApprovalResult;
        }

        private void SendModeChangeApprovalResult(ModeChangeOperation modeChangeOperation, ModeChangeApprovalResult result)
        {
            var handler = ModeChangeApprovalResultNotification;
            if (handler != null)
            {
                // Each notification gets a new args object that carries the operation and its
                // final result.
                handler(this, new ModeChangeApprovalEventArgs(modeChangeOperation) { ModeChangeApprovalResult = result });
            }
        }

        private bool HandleBalanceResetRequest()
        {
            var handler = BalanceResetRequestHandler;
            if (handler != null)
            {
                // Any subscriber means a reset is pending. The event asks for the reset to be
                // handled, and returning true makes the BalanceResetRequested precondition fail,
                // which refuses the LARS start.
                handler(this, new EventArgs());

                return true; // preempt mode change request
            }

            return false;
        }

        private ModeChangeApprovalResult SwitchOperationState(OperationState state)
        {
            Log.InfoFormat("SwitchOperationState to {0}", state);

            var operatingMode = _loadcellSettings.OperatingMode;

            // The expected pairing is User with LegalForTrade and Service with any other mode; a
            // mismatch in either direction stops the switch before anything is written. For
            // example, User state with the load cell in Service mode gives InternalError.
            if ((_daVinciApplication.OperationState == OperationState.User && operatingMode != OperatingMode.LegalForTrade) || 
                (_daVinciApplication.OperationState == OperationState.Service && operatingMode == OperatingMode.LegalForTrade))
            {
                // DaVinciApplication.OperationState and load cell are not in sync...
                Log.Warn("DaVinciApplication.OperationState not in sync with DLC.OperatingMode.");

                return ModeChangeApprovalResult.InternalError;
            }

            try
            {
                switch (state)
                {
                    case OperationState.Service:
                        // Set before the load cell mode is written so IsServiceActive is true
                        // during the restart; OnOperationStateChanged clears it.
                        ThreadSafePreliminaryServiceActivation = true;
                        _loadcellSettings.SetOperatingMode(OperatingMode.Service);
                        break;
                    case OperationState.User:
                        _loadcellSettings.SetOperatingMode(OperatingMode.LegalForTrade);
                        break;
                }

                // Marks the switch as in progress, so the environment update that follows
                // deactivates the service method while the DLC restarts.
                ThreadSafeSwitchingMode = true;

                UpdateIsServiceActiveEnvironment();

                // The end of the restart arrives through OperationStateChanged with previous state
                // CompleteRestartDlcInStandaloneState. That handler releases the request counter
                // and clears both flags.
                _daVinciApplication.RestartDlcInStandaloneState();
            }
            catch (LoadcellSettingsOperationRefusedLftException loadcellServiceExceptionLft)
            {
                // On refusal the switching flag is cleared and the environment recomputed, so
                // service features match the unchanged state. When this runs through
                // ExecuteModeChangeAction, the non-approved result makes that method release the
                // counter.
                ThreadSafeSwitchingMode = false;

                UpdateIsServiceActiveEnvironment();

                Log.Warn("SwitchOperationState failed due to a load cell exception in LFT mode.", loadcellServiceExceptionLft);

                return ModeChangeApprovalResult.LegalForTradeRestriction;
            }
            catch (LoadcellSettingsOperationRefusedException loadcellServiceException)
            {
                ThreadSafeSwitchingMode = false;

                UpdateIsServiceActiveEnvironment();

                Log.Warn("SwitchOperationState failed due to a load cell exception.", loadcellServiceException);

                return ModeChangeApprovalResult.InternalError;
            }

            return ModeChangeApprovalResult.Approved;
        }

        private void OnOperationStateChanged(object sender, OperationStateChangedEventArgs e)
        {
            Log.DebugFormat("OnOperationStateChanged: CurrentState={0}", e.CurrentState);

            // This branch marks the end of a DLC restart started by SwitchOperationState. It
            // clears the flags, releases the counter the approved request kept, then audits the
            // new mode and sets the matching adjustment mode.
            if (e.PreviousState == OperationState.CompleteRestartDlcInStandaloneState)
            {
                ThreadSafePreliminaryServiceActivation = false;
                ThreadSafeSwitchingMode = false;
                LeaveCurrentModeChangeRequest();

                if (e.CurrentState == OperationState.Service)
                {
                    // Audit trail
                    CreateAuditTrailEntry("{ServiceModeActivationAuditTrailAction}");

                    IAdjustmentService adjustmentService;
                    if (ServiceLocator.Default.TryGetInstance(out adjustmentService))
                    {
                        adjustmentService.SetServiceAdjustmentMode();
                    }
                }
                else if (e.CurrentState == OperationState.User)
                {
                    // Audit trail
                    CreateAuditTrailEntry("{UserModeActivationAuditTrailAction}");

                    IAdjustmentService adjustmentService;
                    if (ServiceLocator.Default.TryGetInstance(out adjustmentService))
                    {
                        // A LARS session keeps service adjustments enabled even after returning to
                        // user mode.
                        if (IsLarsConnected)
                        {
                            adjustmentService.SetServiceAdjustmentMode();
                        }
                        else
                        {
                            adjustmentService.SetUserAdjustmentMode();
                        }
                    }
                }
            }
            else if (e.CurrentState == OperationState.Service)
            {
                // Reaching Service without a completed restart still ends the preliminary phase.
                ThreadSafePreliminaryServiceActivation = false;
            }

            // No store of instrument specific timeout due DLC communication failure
            if (e.CurrentState != OperationState.BridgeError &&
                !e.CurrentState.IsStartupState() &&
                !e.CurrentState.IsFirmwareUpdateState() &&
                !e.CurrentState.IsDlcCommunicationLimited())
            {
                // Startup, firmware update, bridge error and limited-communication states skip
                // both the timestamp handling and the environment update.
                CheckServiceStartTimestamp();

                UpdateIsServiceActiveEnvironment();
            }
        }

        private void CheckServiceStartTimestamp()
        {
            // In LegalForTrade mode the service timer stops: the flag and the stored start time
            // are cleared and the time handler is unsubscribed. Any other mode starts the timer
            // only once, stamping the current UTC time.
            if (_loadcellSettings.OperatingMode == OperatingMode.LegalForTrade)
            {
                _checkServiceModeTimeoutStarted = false;
                ServiceStartTime = null;

                Log.Debug("CheckServiceStartTimestamp: TimeChanged -= OnTimeChanged");
                ServiceLocator.Default.GetInstance<IDateTimeService>().TimeChanged -= OnTimeChanged;
            }
            else
            {
                if (!_checkServiceModeTimeoutStarted)
                {
                    _checkServiceModeTimeoutStarted = true;
                    // On the first qualifying state change, this replaces any start time loaded
                    // from SystemSettings in the constructor with the current time.
                    ServiceStartTime = BlUtilities.DateTime.UtcNow;

                    Log.Debug("CheckServiceStartTimestamp: TimeChanged += OnTimeChanged");
                    ServiceLocator.Default.GetInstance<IDateTimeService>().TimeChanged += OnTimeChanged;
                }
            }
        }

        private void OnTimeChanged(object sender, EventArgs e)
        {
            // The check runs on the business worker, so _disposed and the state are read there
            // rather than on the thread that raises TimeChanged.
            _businessWorker.DoTask(
                () =>
                    {
                        // Acts only in Service state with an initialized load cell. A task queued
                        // before Dispose but run after it returns here.
                        if (_disposed ||
                            _daVinciApplication.OperationState != OperationState.Service ||
                            _loadcellSettings.OperatingMode == OperatingMode.Uninitialized)
                        {
                            Log.Debug("OnTimeChanged: Ignored.");

                            return;
                        }

                        Log.DebugFormat("OnTimeChanged: ServiceStartTime={0}, DateTime.UtcNow={1}", ServiceStartTime, BlUtilities.DateTime.UtcNow);

                        // A missing start time is set to now, and the limit is counted from there.
                        if (ServiceStartTime == null)
                        {
                            ServiceStartTime = BlUtilities.DateTime.UtcNow;
                            return;
                        }

                        // Example: with a start of 08:00 UTC the limit ends at 18:00; a time
                        // change at 18:00:01 switches to user mode, but one at exactly 18:00 does
                        // not because the comparison is strict. The check only runs when
                        // TimeChanged fires.
                        if (ServiceStartTime.Value.AddHours(MaxServiceModeHours) < BlUtilities.DateTime.UtcNow)
                        {
                            // Called directly rather than through
                            // CheckConditionsAndExecuteModeChangeAction, so no precondition is
                            // checked and no result notification is sent.
                            SwitchOperationState(OperationState.User);
                        }
                    });
        }

        private void UpdateIsServiceActiveEnvironment()
        {
            // Service features are on only while service is active and no switch is in progress;
            // during a switch the else branch runs even if IsServiceActive is true.
            if (IsServiceActive && !ThreadSafeSwitchingMode)
            {
                CheckServiceWeighingSettings();

                ServiceMethod.Activate();
            }
            else
            {
                // If the service method was never created, there is nothing to undo and the
                // weighing infrastructure is left alone.
                if (_serviceMethod != null)
                {
                    _serviceMethod.Deactivate();
                    // After deactivation, the default tolerance profile is restored and the
                    // weighing method infrastructure activator runs again.
                    SetDefaultToleranceProfile();

                    // Move the reset behavior to the activator, not implementing its functionality here.
                    var activator = ServiceLocator.Default.GetInstance<ICreatorAndSyncActivator>("WeighingMethodInfrastructureActivator");

                    if (activator == null)
                    {
                        // Thrown when the named registration resolves to null; the exception
                        // reaches whichever worker or caller ran this update.
                        throw new InvalidOperationException("WeighingMethodInfrastructureActivator implements not ICreatorAndSyncActivator");
                    }

                    activator.Activate();
                }
            }
        }

        private static void SetDefaultToleranceProfile()
        {
            IToleranceProfileService toleranceProfileService = ServiceLocator.Default.GetInstance<IToleranceProfileService>();
            IDaVinciWeighingService weighingService = ServiceLocator.Default.GetInstance<IDaVinciWeighingService>();
            weighingService.CurrentToleranceProfile = toleranceProfileService.DefaultToleranceProfile;
        }

        /// <summary>
        /// Reset the service/internal weighing settings if required.
        /// Required for backward compatiblity to the previous SXP software release.
        /// </summary>
        private void CheckServiceWeighingSettings()
        {
            // Checked first, so the settings are loaded and adjusted at most once per instance, on
            // the first service activation.
            if (_checkServiceWeighingSettingsDone)
            {
                return;
            }

            ServiceWeighingSettings serviceSettings = ServiceWeighingSettings.FromSettings();
            // Saves only when AdjustSettings reports a change, and skips the permission check.
            if (serviceSettings.AdjustSettings())
            {
                serviceSettings.SaveWithoutPermissionCheck();
            }

            _checkServiceWeighingSettingsDone = true;
        }
        #endregion

        #region AuditTrail

        private static void CreateAuditTrailEntry(string auditTrailAction)
        {
            var auditTrailService = ServiceLocator.Default.GetInstance<IAuditTrailService>();

            // Entries are recorded as ActionType.Other with empty strings for the two remaining
            // values; the action text is passed through unchanged.
            var auditTrailEntry = new AuditTrailEntry(auditTrailAction, ActionType.Other, string.Empty, string.Empty);
            auditTrailService.AddEntry(auditTrailEntry);
        }
        #endregion

        #region IDisposable Members
        /// <summary>
        /// Dispose()
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Standard dispose pattern: finalization is suppressed for this instance once cleanup
            // has run.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose(bool disposing)
        /// </summary>
        /// <param name="disposing">Disposing.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            // Set first so a second Dispose returns at once, and so queued OnTimeChanged tasks see
            // it and stop.
            _disposed = true;

            if (_serviceMethod != null)
            {
                // The service method is disposed and the field cleared, so
                // UpdateIsServiceActiveEnvironment no longer treats it as created.
                _serviceMethod.Dispose();
                _serviceMethod = null;
            }

            // Unsubscribes the hardware button and time handlers; removing OnTimeChanged is
            // allowed even if it was never added.
            _loadcell.ServiceModeRequested -= LoadcellServiceModeRequested;
            ServiceLocator.Default.GetInstance<IDateTimeService>().TimeChanged -= OnTimeChanged;
        }
        #endregion
    }
}
