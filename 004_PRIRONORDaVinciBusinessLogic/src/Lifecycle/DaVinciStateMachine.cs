/*
 * Runs the application lifecycle as a hierarchical state machine built over the injected worker.
 * It covers DLC device detection at startup, completion of firmware updates, DLC restarts at
 * startup and in standalone operation, blocking of DLC communication, and pairing checks, and it
 * chooses among User, Service, LabX, BridgeError and PairingError. Events from the DLC device and
 * from the application object are turned into queued triggers, and so are three one-shot timers.
 * Each state change goes through StateSetter, which stores the internal state and publishes the
 * matching external OperationState on the application. Start must be called after construction to
 * subscribe the handlers and queue the first trigger, and Dispose undoes the subscriptions and
 * frees the timers.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Threading;
    using DaVinci.Base;
    using DaVinci.Base.Threading;
    using DaVinci.BusinessLogic.Application;
    using DaVinci.BusinessLogic.Balance;
    using DaVinci.BusinessLogic.Bridge;
    using DaVinci.BusinessLogic.Client.DosingHead;
    using DaVinci.BusinessLogic.Door;
    using DaVinci.BusinessLogic.EnvironmentAwareness;
    using DaVinci.BusinessLogic.FirmwareUpdate;
    using DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater;
    using DaVinci.BusinessLogic.Helpers;
    using DaVinci.BusinessLogic.Hoovering;
    using DaVinci.BusinessLogic.License;
    using DaVinci.BusinessLogic.MtRpc.LabX.DataService.DoorsConfiguration;
    using DaVinci.BusinessLogic.MtRpc.LabX.DataService;
    using DaVinci.BusinessLogic.MtRpc.LabX;
    using DaVinci.BusinessLogic.Peripherals;
    using DaVinci.BusinessLogic.QualityManagement.QualityStates;
    using DaVinci.BusinessLogic.Rfid;
    using DaVinci.BusinessLogic.Reset;
    using DaVinci.BusinessLogic.Settings;
    using DaVinci.BusinessLogic.SystemMessage;
    using DaVinci.BusinessLogic.Time;
    using DaVinci.BusinessLogic.UserManagement;
    using DaVinci.Devices.Balance;
    using DaVinci.Devices.Bridge;
    using DaVinci.Devices.Loadcell;
    using DaVinci.Devices.Loadcell.Generated;
    using DaVinci.Devices.MtRpc;
    using DaVinci.Devices.Peripherals;
    using DaVinci.Devices.SerialRpcDevice;
    using DaVinci.LabXContracts;
    using log4net;
    using Spectra.BaseFramework;
    using Spectra.BaseFramework.Exceptions;
    using Spectra.BaseFramework.Ioc;
    using Spectra.BaseFramework.Threading;
    using Spectra.GuiFramework.GuiServices.Keyboard;
    using Spectra.MtRpc;

    /// <summary>
    /// Implements the internal state machine for the DaVinci application.
    /// Handling of blocking conditions like DLC restart in standalone or disabling updates via LabX.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class DaVinciStateMachine : IDisposable
    {
        /// <summary>
        /// The value is in milliseconds, so 40000 is 40 seconds. It is shared by the detect-devices
        /// timer and the restart-DLC timer, so both startup detection and either kind of DLC
        /// restart get the same 40 s window before a timeout trigger is queued.
        /// </summary>
        private const int DeviceStartupTimeout = 40000;
        /// <summary>
        /// 180000 ms is 3 minutes. This is how long DlcCommunicationBlocked may last before
        /// TimeoutDlcCommunicationBlocked moves the machine to BridgeError.
        /// </summary>
        private const int DlcCommunicationBlockedTimeout = 180000;
        private static readonly ILog Log = LogManager.GetLogger(typeof(DaVinciStateMachine));

        private readonly DaVinciApplication _daVinciApplication;
        private readonly IDaVinciBusinessLogicCreatorAndActivator _businessLogicCreatorAndActivator;

        /// <summary>
        /// Serializes every Change call on the three timers, so an entry action that arms a timer
        /// and an exit action that disarms it cannot interleave.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// This timer and the two below are created disarmed in the constructor and armed only by
        /// state entry actions. Dispose sets them to null.
        /// </summary>
        private Timer _detectDevicesTimer;

        private Timer _restartDlcTimer;

        private Timer _dlcCommunicationBlockedTimer;

        private readonly IWorker _worker;
        private WorkerStateMachine<InternalApplicationState, Trigger> _stateMachine;

        /// <summary>
        /// This field is the only store of the current state. The state machine reads it through
        /// its getter delegate and writes it through StateSetter. It is volatile because
        /// QueueTrigger also reads it for logging from timer callbacks and event handlers on other
        /// threads.
        /// </summary>
        private volatile InternalApplicationState _applicationState;
        private readonly ISerialRpcDevice _dlcDevice;
        private readonly IEnumerable<IEnvironmentAware> _environmentAwares;
        private readonly IocContainer _iocContainer;

        /// <summary>
        /// Stores the collaborators, creates the timers disarmed and configures the state machine.
        /// No trigger is queued and no event is subscribed until Start is called.
        /// </summary>
        public DaVinciStateMachine(IocContainer iocContainer, IDaVinciApplication daVinciApplication,
            IDaVinciBusinessLogicCreatorAndActivator businessLogicCreatorAndActivator, ISerialRpcDevice dlcDevice,
            IEnumerable<IEnvironmentAware> environmentAwares, IWorker worker)
        {
            // Only the container is checked for null. The other arguments are stored as given.
            _iocContainer = ParameterHelper.ThrowIfNull(iocContainer, "iocContainer");
            _worker = worker;
            // The cast needs the concrete DaVinciApplication, so passing any other
            // IDaVinciApplication implementation throws InvalidCastException here.
            _daVinciApplication = (DaVinciApplication) daVinciApplication;
            _businessLogicCreatorAndActivator = businessLogicCreatorAndActivator;
            _dlcDevice = dlcDevice;
            _environmentAwares = environmentAwares;

            // Using Timeout.Infinite for both due time and period creates a timer that never fires
            // until Change arms it.
            _detectDevicesTimer = new Timer(HandleDetectDevicesTimeout, null, Timeout.Infinite, Timeout.Infinite);
            _restartDlcTimer = new Timer(HandleRestartDlcTimeout, null, Timeout.Infinite, Timeout.Infinite);
            _dlcCommunicationBlockedTimer = new Timer(HandleDlcCommunicationBlockedTimeout, null, Timeout.Infinite, Timeout.Infinite);

            // This has to come after the fields are assigned, because the configuration binds
            // _daVinciApplication.Shutdown as a delegate and the entry actions use the timers and
            // the DLC device.
            CreateStateMachine(_worker);
        }

        /// <summary>
        /// Translates a leaf internal state into the external OperationState published on the
        /// application. Values without a case here, such as the superstates Started, Startup,
        /// Running and Operational, throw InvalidOperationException.
        /// </summary>
        private static OperationState ToExternalState(InternalApplicationState internalState)
        {
            switch (internalState)
            {
                case InternalApplicationState.Initial:
                    return OperationState.Initial;
                case InternalApplicationState.DetectingDevices:
                    return OperationState.DetectingDevices;
                case InternalApplicationState.CompleteFirmwareUpdate:
                    return OperationState.CompletingFirmwareUpdate;
                case InternalApplicationState.User:
                    return OperationState.User;
                case InternalApplicationState.Service:
                    return OperationState.Service;
                case InternalApplicationState.BridgeError:
                    return OperationState.BridgeError;
                // Restarting the DLC at startup maps to the generic RestartingDlc, while the
                // standalone restart sequence has its own three external states.
                case InternalApplicationState.RestartingDlcInStartup:
                    return OperationState.RestartingDlc;
                case InternalApplicationState.PreparingDlcRestartInStandalone:
                    return OperationState.PreparingDlcRestartInStandaloneState;
                case InternalApplicationState.RestartingDlcInStandalone:
                    return OperationState.RestartingDlcInStandaloneState;
                case InternalApplicationState.CompleteRestartDlcInStandaloneState:
                    return OperationState.CompleteRestartDlcInStandaloneState;
                case InternalApplicationState.BlockingDlcCommunication:
                    return OperationState.BlockingDlcCommunication;
                case InternalApplicationState.DlcCommunicationBlocked:
                    return OperationState.DlcCommunicationBlocked;
                case InternalApplicationState.PairingError:
                    return OperationState.PairingError;
                case InternalApplicationState.CompleteStartup:
                    return OperationState.CompleteStartup;
                case InternalApplicationState.LabX:
                    return OperationState.LabX;
                default:
                    throw new InvalidOperationException("Internal state: " + internalState + " cannot be translated to external state.");
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private void CreateStateMachine(IWorker worker)
        {
            // The state machine holds no state of its own. It reads the current state from
            // _applicationState and reports changes through StateSetter.
            _stateMachine = new WorkerStateMachine<InternalApplicationState, Trigger>(worker, 
                () => _applicationState, StateSetter);

            // A trigger with no permitted transition in the current state goes to
            // UnhandledTriggerAction, which only writes a debug log line. This is how a late timer
            // callback, for example, is dropped.
            _stateMachine.OnUnhandledTrigger(UnhandledTriggerAction);

            // The two guards on StartApplicationDlcNotConfigured are complements, so exactly one
            // applies. With the firmware-update flag set, the machine finishes the update.
            // Otherwise it goes straight to CompleteStartup without detecting devices.
            _stateMachine.Configure(InternalApplicationState.Initial)
                .Permit(Trigger.StartApplicationDlcConfigured, InternalApplicationState.DetectingDevices)
                .PermitIf(Trigger.StartApplicationDlcNotConfigured, InternalApplicationState.CompleteFirmwareUpdate,
                    () => FirmwareUpdateFlagsCommon.IsInFirmwareUpdateScenario)
                .PermitIf(Trigger.StartApplicationDlcNotConfigured, InternalApplicationState.CompleteStartup,
                () => !FirmwareUpdateFlagsCommon.IsInFirmwareUpdateScenario);

            // RestartRequested and ShutdownRequested are permitted here on the Started superstate,
            // so they lead to Final from every state nested under Startup or Running. Final itself
            // is not nested under Started.
            _stateMachine.Configure(InternalApplicationState.Started)
                .Permit(Trigger.RestartRequested, InternalApplicationState.Final)
                .Permit(Trigger.ShutdownRequested, InternalApplicationState.Final);

            _stateMachine.Configure(InternalApplicationState.Startup)
                .SubstateOf(InternalApplicationState.Started);

            // Entry arms the 40 s detect timer and exit disarms it. DlcError, BridgeError and the
            // detection timeout all share one selector, which picks CompleteFirmwareUpdate or
            // CompleteStartup.
            _stateMachine.Configure(InternalApplicationState.DetectingDevices)
                .SubstateOf(InternalApplicationState.Startup)
                .OnEntry(StartDetectDevicesTimer)
                .OnExit(StopDetectDevicesTimer)
                .PermitDynamic(Trigger.DlcRunningAfterTerminalRestartOnly, DoEndCompleteAfterTerminalRestartOnly)
                .PermitDynamic(Trigger.DlcRunning, SelectStateWhenDlcRunningInDetectingDevices)
                .PermitDynamic(Trigger.DlcError, SelectStateWhenDlcErrorInDetectingDevices)
                .PermitDynamic(Trigger.BridgeError, SelectStateWhenDlcErrorInDetectingDevices)
                .PermitDynamic(Trigger.TimeoutDetectDevices, SelectStateWhenDlcErrorInDetectingDevices);

            // DlcConfigured is read when FwUpdateCompleted arrives. Without a configured DLC,
            // startup completes directly. With one, DoEndCompleteFwUpdate checks pairing and
            // chooses between restarting the DLC and completing startup.
            _stateMachine.Configure(InternalApplicationState.CompleteFirmwareUpdate)
                .SubstateOf(InternalApplicationState.Startup)
                .PermitIf(Trigger.FwUpdateCompleted, InternalApplicationState.CompleteStartup,
                    () => !SystemSettings.Devices.DlcConfigured)
                .PermitDynamicIf(Trigger.FwUpdateCompleted, DoEndCompleteFwUpdate,
                    () => SystemSettings.Devices.DlcConfigured);

            // Two entry actions are registered here: arming the restart timer and restarting the
            // DLC. A DlcRunning trigger from the device's Started event continues to
            // CompleteStartup. A timeout or error disables the DLC device and also continues to
            // CompleteStartup, so startup is never stuck in this state.
            _stateMachine.Configure(InternalApplicationState.RestartingDlcInStartup)
                .SubstateOf(InternalApplicationState.Startup)
                .OnEntry(StartRestartDlcTimer)
                .OnEntry(DoRestartDlcInStartup)
                .OnExit(StopRestartDlcTimer)
                .Permit(Trigger.DlcRunning, InternalApplicationState.CompleteStartup)
                .PermitDynamic(Trigger.TimeoutRestartDlc, SelectStateWhenDlcErrorInRestartingDlcInStartup)
                .PermitDynamic(Trigger.DlcError, SelectStateWhenDlcErrorInRestartingDlcInStartup)
                .PermitDynamic(Trigger.BridgeError, SelectStateWhenDlcErrorInRestartingDlcInStartup);

            // Entry starts asynchronous activation of the services. Its result comes back as a
            // queued StartupCompleted or StartupFailed trigger. A failure or a DLC/bridge error
            // leads to BridgeError, and success leads to a state chosen by
            // SelectStateWhenStartupCompletedInCompleteStartup.
            _stateMachine.Configure(InternalApplicationState.CompleteStartup)
                .SubstateOf(InternalApplicationState.Startup)
                .OnEntry(EnterCompleteStartup)
                .PermitDynamic(Trigger.StartupCompleted, SelectStateWhenStartupCompletedInCompleteStartup)
                .Permit(Trigger.StartupFailed, InternalApplicationState.BridgeError)
                .Permit(Trigger.DlcError, InternalApplicationState.BridgeError)
                .Permit(Trigger.BridgeError, InternalApplicationState.BridgeError);

            // PairingError has no outgoing trigger of its own, and Running has none either. Only
            // the restart and shutdown triggers inherited from Started leave it. Entry disables
            // the DLC device.
            _stateMachine.Configure(InternalApplicationState.PairingError)
                .SubstateOf(InternalApplicationState.Running)
                .OnTransition(EnteringPairingError)
                .OnEntry(() => _dlcDevice.Disabled = true);

            // Like PairingError, BridgeError can only be left through the restart or shutdown
            // triggers inherited from Started.
            _stateMachine.Configure(InternalApplicationState.BridgeError)
                .SubstateOf(InternalApplicationState.Running)
                .OnTransition(EnteringBridgeError)
                .OnEntry(EnterBridgeError);

            // Running groups every post-startup state. Its entry action hides the start screen.
            _stateMachine.Configure(InternalApplicationState.Running)
                .SubstateOf(InternalApplicationState.Started)
                .OnEntry(StartScreen.Hide);

            // DlcError and BridgeError are permitted on Operational, so User, Service, LabX and
            // the standalone restart and block states all fall back to BridgeError on these
            // triggers.
            _stateMachine.Configure(InternalApplicationState.Operational)
                .SubstateOf(InternalApplicationState.Running)
                .Permit(Trigger.DlcError, InternalApplicationState.BridgeError)
                .Permit(Trigger.BridgeError, InternalApplicationState.BridgeError);

            // User accepts a DLC restart request and a switch to LabX. The switch to LabX is
            // checked dynamically by SelectStateWhenSwitchToLabXInUser. Entering and leaving User
            // turns environment awareness on and off.
            _stateMachine.Configure(InternalApplicationState.User)
                .SubstateOf(InternalApplicationState.Operational)
                .Permit(Trigger.RestartDlc, InternalApplicationState.PreparingDlcRestartInStandalone)
                .OnTransition(EnteringUserState)
                .OnEntry(OnEntryUserState)
                .OnExit(OnExitUserState)
                .PermitDynamic(Trigger.SwitchToLabX, SelectStateWhenSwitchToLabXInUser);

            // Only Service accepts BlockingDlcCommunication. In User that trigger is unhandled and
            // only logged.
            _stateMachine.Configure(InternalApplicationState.Service)
                .SubstateOf(InternalApplicationState.Operational)
                .Permit(Trigger.RestartDlc, InternalApplicationState.PreparingDlcRestartInStandalone)
                .Permit(Trigger.BlockingDlcCommunication, InternalApplicationState.BlockingDlcCommunication);

            // Entry stops hoovering and DLC communication. The state then waits for the
            // DlcCommunicationStopped trigger, which is queued from the application's
            // DlcCommunicationStopped event, before the restart proper begins.
            _stateMachine.Configure(InternalApplicationState.PreparingDlcRestartInStandalone)
                .SubstateOf(InternalApplicationState.Operational)
                .OnEntry(DeactivateServices)
                .Permit(Trigger.DlcCommunicationStopped, InternalApplicationState.RestartingDlcInStandalone);

            // Unlike the startup restart, a timeout here goes straight to BridgeError. DlcRunning
            // continues to reactivation of the services.
            _stateMachine.Configure(InternalApplicationState.RestartingDlcInStandalone)
                .SubstateOf(InternalApplicationState.Operational)
                .OnEntry(StartRestartDlcTimer)
                .OnEntry(DoRestartDlcInStandalone)
                .OnExit(StopRestartDlcTimer)
                .Permit(Trigger.TimeoutRestartDlc, InternalApplicationState.BridgeError)
                .Permit(Trigger.DlcRunning, InternalApplicationState.CompleteRestartDlcInStandaloneState);

            // Entry reinitializes bridge info and reactivates the services that were torn down.
            // CompleteRestartDlcDone then picks the next state from a fresh pairing check.
            _stateMachine.Configure(InternalApplicationState.CompleteRestartDlcInStandaloneState)
                .SubstateOf(InternalApplicationState.Operational)
                .OnEntry(StartCompleteRestartDlcInStandalone)
                .PermitDynamic(Trigger.CompleteRestartDlcDone, GetInternalApplicationStateAfterDlcRestartInStandaloneState);

            // This state uses the same deactivation as PreparingDlcRestartInStandalone, and moves
            // to DlcCommunicationBlocked once communication has stopped.
            _stateMachine.Configure(InternalApplicationState.BlockingDlcCommunication)
                .SubstateOf(InternalApplicationState.Operational)
                .OnEntry(DeactivateServices)
                .Permit(Trigger.DlcCommunicationStopped, InternalApplicationState.DlcCommunicationBlocked);

            // While blocked, the DLC heartbeat is disabled and the 3-minute timer runs.
            // DlcCommunicationBlockedDone leads into PreparingDlcRestartInStandalone, so leaving
            // the blocked state always goes through a full DLC restart. A timeout leads to
            // BridgeError.
            _stateMachine.Configure(InternalApplicationState.DlcCommunicationBlocked)
                .SubstateOf(InternalApplicationState.Operational)
                .OnEntry(StartDlcCommunicationBlockedTimer)
                .OnEntry(DoStartDlcCommunicationBlocked)
                .OnExit(StopDlcCommunicationBlockedTimer)
                .Permit(Trigger.TimeoutDlcCommunicationBlocked, InternalApplicationState.BridgeError)
                .Permit(Trigger.DlcCommunicationBlockedDone, InternalApplicationState.PreparingDlcRestartInStandalone);

            // LabX can only return to User through SwitchToStandalone, apart from the error and
            // shutdown paths it inherits.
            _stateMachine.Configure(InternalApplicationState.LabX)
                .SubstateOf(InternalApplicationState.Operational)
                .OnTransition(EnteringLabXState)
                .OnEntry(EnterLabXState)
                .OnExit(ExitLabXState)
                .Permit(Trigger.SwitchToStandalone, InternalApplicationState.User);

            // Restart and shutdown both call the same Shutdown method. This state machine does not
            // distinguish the two.
            _stateMachine.Configure(InternalApplicationState.Final)
                .OnTransitionFrom(Trigger.RestartRequested, _daVinciApplication.Shutdown)
                .OnTransitionFrom(Trigger.ShutdownRequested, _daVinciApplication.Shutdown);
        }

        /// <summary>
        /// Hoovering is stopped only if a hoovering service is registered. DLC communication is
        /// stopped in every case.
        /// </summary>
        private void DeactivateServices()
        {
            IHooveringService hooveringService;

            if (_iocContainer.TryGetInstance(out hooveringService))
            {
                hooveringService.StopHoovering();
            }

            _daVinciApplication.StopDlcCommunication();
        }

        /// <summary>
        /// Error states switch the doors back to the standalone configuration, so a LabX door
        /// configuration never stays active after leaving LabX through an error.
        /// </summary>
        private void EnteringBridgeError()
        {
            SetStandaloneDoorConfiguration();
        }

        private void EnteringPairingError()
        {
            SetStandaloneDoorConfiguration();
        }

        /// <summary>
        /// Builds a LabX door configuration seeded with the current standalone default settings. It
        /// registers the configuration and its controller as static instances so other components
        /// can resolve them, and makes it the active door configuration. ExitLabXState unregisters
        /// both entries again.
        /// </summary>
        private void EnteringLabXState()
        {
            var labXDefaultDoorAutomationConfigurationProvider =
                new LabXDoorAutomationConfiguration(_daVinciApplication, GetActivePersistentDefaultSettings());

            var labXDoorAutomationConfigurationController = new LabXDoorAutomationConfigurationController(
                labXDefaultDoorAutomationConfigurationProvider, new LabXUserSettingsXmlSerializer());

            _iocContainer.RegisterStaticInstance<ILabXDoorAutomationConfigurationController>(
                labXDoorAutomationConfigurationController);

            _iocContainer.RegisterStaticInstance<ILabXDoorAutomationConfiguration>(labXDefaultDoorAutomationConfigurationProvider);

            SetAsActiveConfiguration(labXDefaultDoorAutomationConfigurationProvider);

            var dosingHeadFeed = _iocContainer.GetInstance<DosingHeadFeed>();
            dosingHeadFeed.IsLabXModeActive = true;
        }

        /// <summary>
        /// Returns one active default settings object for each door settings type the modifiable
        /// configuration offers. ToArray takes the snapshot now instead of deferring the lookups
        /// until the LabX configuration enumerates them.
        /// </summary>
        private IEnumerable<IAutomaticDoorSettings> GetActivePersistentDefaultSettings()
        {
            var doorAutomationConfiguration = _iocContainer.GetInstance<IReadOnlyDoorAutomationConfiguration>();
            var modifiableDoorAutomationConfiguration = _iocContainer.GetInstance<IModifiableDoorAutomationConfiguration>();
            var doorSettingsEnumerable = modifiableDoorAutomationConfiguration.AvailableDoorSettingsTypes
                .Select(doorSettingType => doorAutomationConfiguration.GetActiveDefaultSettings(doorSettingType)).ToArray();

            return doorSettingsEnumerable;
        }

        /// <summary>
        /// Mirrors EnteringLabXState by restoring the standalone door configuration and clearing
        /// the LabX flag on the dosing head feed.
        /// </summary>
        private void EnteringUserState()
        {
            SetStandaloneDoorConfiguration();
            var dosingHeadFeed = _iocContainer.GetInstance<DosingHeadFeed>();
            dosingHeadFeed.IsLabXModeActive = false;
        }

        /// <summary>
        /// Environment awareness is on only while in User. OnExitUserState turns it off again on
        /// the way to LabX, the restart states or any other state.
        /// </summary>
        private void OnEntryUserState()
        {
            foreach (var environmentAware in _environmentAwares)
            {
                environmentAware.EnableEnvironmentAwareness();
            }
        }

        private void OnExitUserState()
        {
            foreach (var environmentAware in _environmentAwares)
            {
                environmentAware.DisableEnvironmentAwareness();
            }
        }

        private void SetStandaloneDoorConfiguration()
        {
            var standaloneConfiguration = _iocContainer.GetInstance<IReadOnlyDoorAutomationConfiguration>();
            SetAsActiveConfiguration(standaloneConfiguration);
        }

        private void SetAsActiveConfiguration(IReadOnlyDoorAutomationConfiguration doorAutomationConfiguration)
        {
            var doorAutomationService = _iocContainer.GetInstance<IDoorAutomationService>();
            doorAutomationService.ActiveConfiguration = doorAutomationConfiguration;
        }

        /// <summary>
        /// Everything here depends on a LabX server connection being registered. Without one,
        /// entering LabX changes nothing beyond what EnteringLabXState did. The GUI user is changed
        /// through the worker named GuiWorker, not on the calling thread.
        /// </summary>
        private void EnterLabXState()
        {
            ILabXServerConnection connection;
            if (_iocContainer.TryGetInstance(out connection))
            {
                _iocContainer.GetInstance<IRfidReaderService>().StopStandaloneScanning();
                var guiWorker = _iocContainer.GetInstance<ISyncWorker>("GuiWorker");
                guiWorker.DoTask(() =>
                {
                    _daVinciApplication.GuiUser = DefaultAuthenticatedUser.LabXUser;
                });
                _iocContainer.GetInstance<ISystemMessageService>().IsPlaySoundEnabled = false;
                _iocContainer.GetInstance<ICreatorAndActivator>("StatusLightCreatorAndActivator").Deactivate();
            }
        }

        /// <summary>
        /// Undoes EnterLabXState and EnteringLabXState when a LabX server connection is registered.
        /// It reopens the SICS RPC port, deactivates the LabX server, unregisters the LabX door
        /// entries, restores sound, the status light, the keyboard layout and the local user, and
        /// restarts standalone RFID scanning.
        /// </summary>
        private void ExitLabXState()
        {
            ILabXServerConnection connection;
            if (_iocContainer.TryGetInstance(out connection))
            {
                // Scanning is stopped here and started again at the end, after the user and
                // keyboard have been reset.
                _iocContainer.GetInstance<IRfidReaderService>().StopStandaloneScanning();
                var serverSideSicsRpcPort = _iocContainer.GetInstance<ServerSideSicsRpcPort>();
                if (serverSideSicsRpcPort != null)
                {
                    serverSideSicsRpcPort.State = RpcPortState.Open;
                }
                _iocContainer.GetInstance<ICreatorAndActivator>("LabXServerCreator").Deactivate();
                _iocContainer.UnregisterEntries<ILabXDoorAutomationConfiguration>();
                _iocContainer.UnregisterEntries<ILabXDoorAutomationConfigurationController>();

                _iocContainer.GetInstance<ISystemMessageService>().IsPlaySoundEnabled = true;
                // The status light is activated asynchronously. A cancellation is logged and
                // turned into InvalidOperationException, and a fault is logged and rethrown. Both
                // are thrown inside the completion callback, not from ExitLabXState.
                _iocContainer.GetInstance<ICreatorAndActivator>("StatusLightCreatorAndActivator").Activate(completedResult =>
                {
                    completedResult.Handle(completeResult =>
                    {
                    },
                    canceledResult =>
                    {
                        const string message = "ExitLabXState: Unexpected result canceled.";
                        Log.Error(message);
                        throw new InvalidOperationException(message);
                    }, faultedResult =>
                    {
                        Log.Error("ExitLabXState: An exception has occurred.", faultedResult.Exception);
                        faultedResult.RethrowException();
                    });
                });

                var guiWorker = _iocContainer.GetInstance<ISyncWorker>("GuiWorker");
                guiWorker.DoTask(() =>
                {
                    _iocContainer.GetInstance<IKeyboardService>().SetActiveKeyboardLanguage(SystemSettings.Balance.KeyboardLayout);
                    _daVinciApplication.GuiUser = DefaultAuthenticatedUser.LocalUser;
                });
                _iocContainer.GetInstance<IRfidReaderService>().StartStandaloneScanning();
            }
        }

        /// <summary>
        /// Disables the DLC device. It also disconnects the serial RPC device registered in the
        /// container, if there is one, and that may be a different instance than _dlcDevice. The
        /// result of TryGetInstance is checked through the null test.
        /// </summary>
        private void EnterBridgeError()
        {
            _dlcDevice.Disabled = true;
            Log.Error("Weighing bridge error detected.");
            ISerialRpcDevice serialRpcDevice;
            _iocContainer.TryGetInstance(out serialRpcDevice);
            if (serialRpcDevice != null)
            {
                serialRpcDevice.Disconnect();
            }
        }

        /// <summary>
        /// Used after a firmware update with a configured DLC. With valid pairing, the DLC is
        /// restarted. Otherwise the DLC is disabled and startup completes, and
        /// SelectStateWhenStartupCompletedInCompleteStartup then routes to BridgeError or
        /// PairingError.
        /// </summary>
        private InternalApplicationState DoEndCompleteFwUpdate()
        {
            var pairingInfo = CreatePairingInfo();

            if (!pairingInfo.IsHardwarePairingValid || !pairingInfo.IsSoftwarePairingValid)
            {
                _dlcDevice.Disabled = true;
                return InternalApplicationState.CompleteStartup;
            }
            return InternalApplicationState.RestartingDlcInStartup;
        }

        /// <summary>
        /// After a restart of the terminal only, the DLC is not restarted, and the target is always
        /// CompleteStartup. Invalid pairing only disables the DLC first, so the later selection
        /// ends in an error state.
        /// </summary>
        private InternalApplicationState DoEndCompleteAfterTerminalRestartOnly()
        {
            var pairingInfo = CreatePairingInfo();

            if (!pairingInfo.IsHardwarePairingValid || !pairingInfo.IsSoftwarePairingValid)
            {
                _dlcDevice.Disabled = true;
            }
            return InternalApplicationState.CompleteStartup;
        }

        /// <summary>
        /// The firmware-update flag or a DLC needing an update takes priority and skips the pairing
        /// check. Otherwise the same pairing outcome as DoEndCompleteFwUpdate applies: valid
        /// pairing restarts the DLC, and invalid pairing disables it and completes startup.
        /// </summary>
        private InternalApplicationState SelectStateWhenDlcRunningInDetectingDevices()
        {
            Log.Debug("StateMachine.SelectStateWhenDlcRunningInDetectingDevices called.");
            if (FirmwareUpdateFlagsCommon.IsInFirmwareUpdateScenario ||
                _dlcDevice.AllSoftwareStatus == SoftwareStatus.UpdateRequired)
            {
                return InternalApplicationState.CompleteFirmwareUpdate;
            }

            var pairingInfo = CreatePairingInfo();

            if (!pairingInfo.IsHardwarePairingValid || !pairingInfo.IsSoftwarePairingValid)
            {
                _dlcDevice.Disabled = true;
                return InternalApplicationState.CompleteStartup;
            }

            return InternalApplicationState.RestartingDlcInStartup;
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private IBalance CreatePairingInfo()
        {
            // The lookup covers the internal devices plus the main device when one is present.
            var fullControllerDeviceIncludingInternalDevices =
                _dlcDevice.Device == null ? _dlcDevice.InternalDevices : _dlcDevice.InternalDevices.Concat(new[] { _dlcDevice.Device });
            var deviceLookup = new Devices.RpcDeviceLookup(fullControllerDeviceIncludingInternalDevices);
            var loadcellSettings = _iocContainer.GetInstance<ILoadcellSettings>();
            loadcellSettings.Start(deviceLookup);
            var bridgeInfo = (BridgeInfo)_iocContainer.GetInstance<IBridgeInfo>();
            var balance = (BusinessLogic.Balance.Balance)_iocContainer.GetInstance<IBalance>();

            // If bridge info cannot be initialized or its serial number read, pairing cannot be
            // judged. Both flags are then set to valid so startup continues, and IsXsrBridge is
            // taken from the terminal type.
            try
            {
                bridgeInfo.Initialize();
                bridgeInfo.SerialNumber = loadcellSettings.BridgeSerialNumber;
            }
            catch (Exception e)
            {
                Log.Info("Hardware and Software pairing could not be evaluated.", e);
                bridgeInfo.IsXsrBridge = TypeDataSettings.IsXsrTerminal;
                balance.IsSoftwarePairingValid = balance.IsHardwarePairingValid = true;
                return balance;
            }

            // With no bridge serial number, software pairing is valid only outside Normal
            // operating mode. An empty serial in Service mode passes, and in Normal mode it fails.
            if (string.IsNullOrEmpty(bridgeInfo.SerialNumber))
            {
                balance.IsSoftwarePairingValid = (loadcellSettings.OperatingMode != OperatingMode.Normal);
            }
            else
            {
                // If no bridge has been paired yet, the current bridge's serial is stored as the
                // paired one and is accepted. Later runs compare against the stored value.
                if (string.IsNullOrEmpty(HistorySettings.General.PairedBridgeSerialNumber))
                {
                    HistorySettings.General.PairedBridgeSerialNumber = bridgeInfo.SerialNumber;
                    balance.IsSoftwarePairingValid = true;
                }
                else
                {
                    // In Normal mode the serial must equal the stored one. For example, stored "A"
                    // with bridge "B" is invalid. Any other operating mode accepts a mismatch.
                    balance.IsSoftwarePairingValid = loadcellSettings.OperatingMode != OperatingMode.Normal ||
                                                     bridgeInfo.SerialNumber ==
                                                     HistorySettings.General.PairedBridgeSerialNumber;
                }
            }

            bridgeInfo.IsXsrBridge = GetIsXsrBridge(bridgeInfo,
                GetBridgeModelDesignation(loadcellSettings));

            // Hardware pairing fails only in one combination: Normal mode, an XSR bridge and a
            // terminal that is not XSR. An XSR bridge on an XSR terminal, a non-XSR bridge, or any
            // bridge outside Normal mode is valid.
            var flag = loadcellSettings.OperatingMode == OperatingMode.Normal &&
                                     bridgeInfo.IsXsrBridge && !TypeDataSettings.IsXsrTerminal;
            balance.IsHardwarePairingValid = !flag;
            return balance;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static string GetBridgeModelDesignation(ILoadcellSettings loadcellSettings)
        {
            try
            {
                return loadcellSettings.BridgeType;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// For an XTB01 bridge, the designation decides: it is XSR when the designation is
        /// non-empty and does not end in "01". A designation ending in "01" or an empty one is not
        /// XSR. Other bridge types are decided by BalanceModelDesignationBuilder.
        /// </summary>
        private static bool GetIsXsrBridge(BridgeInfo bridgeInfo, string bridgeModelDesignation)
        {
            bool isXsrBridge = false;
            if (bridgeInfo.BridgeType == Devices.Bridge.BridgeType.XTB01)
            {
                isXsrBridge = !string.IsNullOrEmpty(bridgeModelDesignation) &&
                              !bridgeModelDesignation.EndsWith("01", StringComparison.Ordinal);
            }
            else
            {
                isXsrBridge = BalanceModelDesignationBuilder.IsXsrBridge(bridgeModelDesignation);
            }
            Log.InfoFormat(CultureInfo.InvariantCulture, "Bridge model designation '{0}' defines a {1} bridge.", bridgeModelDesignation, isXsrBridge ? "XSR" : "XPR");
            return isXsrBridge;
        }

        /// <summary>
        /// Shared target selector for DlcError, BridgeError and the detection timeout while
        /// detecting devices.
        /// </summary>
        private InternalApplicationState SelectStateWhenDlcErrorInDetectingDevices()
        {
            Log.Error("Error detecting bridge devices.");
            InternalApplicationState targetState;

            // Starting in fw update with other DLC firmware than in the license is supported. So allow to do the firmware update. 
            bool isDlcFirmwareDifferentFromRequiredInLicense = _dlcDevice.State == SerialRpcDeviceState.UpdateError &&
                                                               _dlcDevice.ErroneousState !=
                                                               SerialRpcDeviceState.StartupError &&
                                                               _dlcDevice.AllSoftwareStatus ==
                                                               SoftwareStatus.UpdateRequired;
            if (FirmwareUpdateFlagsCommon.IsInFirmwareUpdateScenario)
            { // Allow DLC flash or device reset without date time fix
                targetState = InternalApplicationState.CompleteFirmwareUpdate;
            }
            else if (isDlcFirmwareDifferentFromRequiredInLicense)
            {
                targetState = InternalApplicationState.CompleteFirmwareUpdate;
            }
            else
            {
                // Any other error disables the DLC. CompleteStartup then skips bridge
                // initialization, and the final selection ends in BridgeError or PairingError.
                targetState = InternalApplicationState.CompleteStartup;
                _dlcDevice.Disabled = true;
            }

            Log.InfoFormat("StateMachine.SelectStateWhenDlcErrorInDetectingDevices changes to state {0}.", targetState);
            return targetState;
        }

        private InternalApplicationState SelectStateWhenDlcErrorInRestartingDlcInStartup()
        {
            Log.Info("StateMachine.SelectStateWhenDlcErrorInRestartingDlcInStartup called.");
            _dlcDevice.Disabled = true;
            return InternalApplicationState.CompleteStartup;
        }

        /// <summary>
        /// With the DLC enabled, bridge info is initialized first. A SpectraException there queues
        /// StartupFailed and stops. A pending format request diverts to the format-and-reboot path,
        /// and the business logic services are then not activated. With the DLC disabled, both
        /// steps are skipped and the services are activated directly.
        /// </summary>
        private void EnterCompleteStartup()
        {
            if (!_dlcDevice.Disabled)
            {
                try
                {
                    _iocContainer.GetInstance<IBridgeInfo>().Initialize();
                }
                catch (SpectraException spectraException)
                {
                    Log.Error("EnterCompleteStartup failed to initialize bridge info.", spectraException);
                    QueueTrigger(Trigger.StartupFailed);
                    return;
                }

                if (FirmwareUpdateFlags.IsFormatApplicationStoragePartitionsRequested)
                {
                    FormatApplicationStoragePartitionAndReboot();
                    return;
                }
            }

            // Activation runs asynchronously, and its outcome is reported back only as a queued
            // trigger. A not-completed result is rethrown so its type can be tested. Only a
            // SpectraException becomes StartupFailed, and other exception types are not caught
            // here.
            _businessLogicCreatorAndActivator.ActivateBusinessLogicServices(result =>
                result.HandleWithNotCompleted(completedResult => QueueTrigger(Trigger.StartupCompleted),
                    notCompletedResult =>
                    {
                        try
                        {
                            notCompletedResult.RethrowException();
                        }
                        catch (SpectraException spectraException)
                        {
                            Log.Error("Error occured during EnterCompleteStartup, triggering StartupFailed.",
                                spectraException);
                            QueueTrigger(Trigger.StartupFailed);
                        }
                    }));
        }

        /// <summary>
        /// Activates only the services needed for loadcell communication. If the DLC is still
        /// enabled when that completes, it formats the partitions and reboots. If the DLC has been
        /// disabled by then, it queues BridgeError instead. An activation failure of type
        /// SpectraException queues StartupFailed.
        /// </summary>
        private void FormatApplicationStoragePartitionAndReboot()
        {
            Log.Info("Startup services for format of application storage partition.");
            _businessLogicCreatorAndActivator.ActivateServicesForLoadcellCommunication(result =>
                result.HandleWithNotCompleted(completedResult =>
                {
                    if (!_dlcDevice.Disabled)
                    {
                        FormatApplicationStoragePartitions();
                        Log.Info("FormatApplicationStoragePartitions done. Rebooting device.");
                        _iocContainer.GetInstance<IResetService>().Reboot();
                    }
                    else
                    {
                        Log.Warn("FormatApplicationStoragePartition not done - DLC device is disabled.");
                        QueueTrigger(Trigger.BridgeError);
                    }
                }
            , notCompletedResult =>
            {
                try
                {
                    notCompletedResult.RethrowException();
                }
                catch (SpectraException spectraException)
                {
                    Log.Error(
                        "Error occured activating the services for FormatApplicationStoragePartition, triggering StartupFailed.",
                        spectraException);
                    QueueTrigger(Trigger.StartupFailed);
                }
            }));
        }

        /// <summary>
        /// The request flag is cleared only after a successful format. On a timeout or a failed
        /// operation, a BalanceResetFailed message is added and the exception is rethrown. The flag
        /// stays set, so a later entry into CompleteStartup with the DLC enabled takes the format
        /// path again.
        /// </summary>
        private void FormatApplicationStoragePartitions()
        {
            var loadcellSettings = _iocContainer.GetInstance<ILoadcellSettings>();
            var systemMessageService = _iocContainer.GetInstance<ISystemMessageService>();
            try
            {
                loadcellSettings.FormatApplicationStoragePartitions();
                FirmwareUpdateFlags.IsFormatApplicationStoragePartitionsRequested = false;
            }
            catch (SpectraTimeoutException spectraTimeoutException)
            {
                Log.Error("FormatApplicationStoragePartitions could not be performed.", spectraTimeoutException);
                systemMessageService.Add(new InfoSystemMessage(InfoSystemMessageType.BalanceResetFailed));
                throw;
            }
            catch (SpectraOperationFailedException spectraOperationFailedException)
            {
                Log.Error("FormatApplicationStoragePartitions could not be performed.", spectraOperationFailedException);
                systemMessageService.Add(new InfoSystemMessage(InfoSystemMessageType.BalanceResetFailed));
                throw;
            }
        }

        /// <summary>
        /// With the DLC disabled, the pairing flags decide the outcome, and hardware is checked
        /// first. A software failure with an empty serial gives BridgeError, and one with a
        /// different serial gives PairingError. A disabled DLC with valid pairing also gives
        /// BridgeError. With the DLC enabled, the choice is among LabX, User and Service.
        /// </summary>
        private InternalApplicationState SelectStateWhenStartupCompletedInCompleteStartup()
        {
            try
            {
                if (_dlcDevice.Disabled)
                {
                    var balance = _iocContainer.GetInstance<IBalance>();

                    if (!balance.IsHardwarePairingValid)
                    {
                        Log.Info("Invalid hardware pairing.");
                        return InternalApplicationState.BridgeError;
                    }

                    if (!balance.IsSoftwarePairingValid)
                    {
                        if (string.IsNullOrEmpty(balance.BridgeInfo.SerialNumber))
                        {
                            Log.Error("Software pairing error, empty serial number. Start in service mode.");
                            return InternalApplicationState.BridgeError;
                        }
                        Log.Info("Invalid software pairing, connected to different bridge. Factory reset required.");
                        return InternalApplicationState.PairingError;
                    }
                    return InternalApplicationState.BridgeError;
                }

                // All inputs, including the USB update check, are read before the decision so they
                // can be logged together.
                var loadcellOperatingMode = _iocContainer.GetInstance<ILoadcellSettings>().OperatingMode;
                var qualityStateService = _iocContainer.GetInstance<IQualityStateService>();
                var isGwpModeError = qualityStateService.HasGwpModeError;
                var licenseService = _iocContainer.GetInstance<ILicenseService>();
                var isEulaAgreed = licenseService.IsEulaAgreed;
                var isTerminalConnectedDeviceUpdateRequired = IsTerminalConnectedDeviceUpdateRequired();

                Log.InfoFormat(CultureInfo.InvariantCulture, "{0}(): LoadcellOperationMode {1}, LabXModeEnabled: {2}, BlockState {3}, GWP Error {4}, License agreed {5}, USB device update required {6}", "SelectStateWhenStartupCompletedInCompleteStartup",loadcellOperatingMode, SystemSettings.Communication.LabXModeEnabled, _daVinciApplication.BlockState, isGwpModeError, isEulaAgreed, isTerminalConnectedDeviceUpdateRequired);


                // LabX needs all of these: Normal mode, LabX mode enabled, unblocked, no GWP
                // error, EULA agreed and no USB update pending. For example, Normal mode with LabX
                // enabled but the EULA not agreed gives User.
                if (loadcellOperatingMode == OperatingMode.Normal && SystemSettings.Communication.LabXModeEnabled &&
                    _daVinciApplication.BlockState == BlockState.Unblocked && !isGwpModeError)
                {
                    if (isEulaAgreed && !isTerminalConnectedDeviceUpdateRequired)
                    {
                        return InternalApplicationState.LabX;
                    }
                }

                return (loadcellOperatingMode == OperatingMode.Normal)
                           ? InternalApplicationState.User
                           : InternalApplicationState.Service;
            }
            catch (SpectraException spectraException)
            {
                Log.Error("Error occured during SelectStateWhenStartupCompletedInCompleteStartup, changing to BridgeError.", spectraException);
                return InternalApplicationState.BridgeError;
            }
        }

        /// <summary>
        /// Returns true at the first updateable USB peripheral whose software is Outdated. Unknown
        /// status is logged and treated like UpToDate, peripherals that are not updateable are
        /// skipped, an empty list returns false, and an unrecognized status value throws.
        /// </summary>
        private bool IsTerminalConnectedDeviceUpdateRequired()
        {
            IPeripheralManager peripheralManager = _iocContainer.GetInstance<IPeripheralManager>();
            IEnumerable<IPeripheral> peripheralDevices = peripheralManager.ConnectedUsbPeripherals;
            foreach (IPeripheral peripheral in peripheralDevices)
            {
                var updateableDevice = peripheral as IUpdateableDevice;
                if (updateableDevice != null)
                {
                    switch (updateableDevice.SoftwareStatus)
                    {
                        case DeviceSoftwareStatus.UpToDate:
                            continue;
                        case DeviceSoftwareStatus.Unknown:
                            Log.Warn("Update status of device " + peripheral.Name + " is unknown.");
                            continue;
                        case DeviceSoftwareStatus.Outdated:
                            Log.Info("Update of device " + peripheral.Name + " is required.");
                            return true;
                        default:
                            Log.Error("Unknown SoftwareStatus " + updateableDevice.SoftwareStatus + " of device " + peripheral.Name + ".");
                            throw new ArgumentOutOfRangeException("Unknown SoftwareStatus " + updateableDevice.SoftwareStatus);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Starts the status-light test on the worker named BlockableBusinessWorker and restarts
        /// the DLC. The device's later Started event queues DlcRunning.
        /// </summary>
        private void DoRestartDlcInStartup()
        {
            var worker = _iocContainer.GetInstance<IWorker>("BlockableBusinessWorker");
            _iocContainer.GetInstance<IDaVinciBusinessLogicCreatorAndActivator>().BeginTestStatusLight(worker);
            _dlcDevice.Restart();
        }

        /// <summary>
        /// Deactivates the dependent services first and the Bridge and Devices creators last, stops
        /// the date/time service, and tears down bridge info before restarting the DLC.
        /// StartCompleteRestartDlcInStandalone reactivates the same eight creators and restarts the
        /// date/time service.
        /// </summary>
        private void DoRestartDlcInStandalone()
        {
            _iocContainer.GetInstance<ICreatorAndActivator>("McpDeviceCreator").Deactivate();
            _iocContainer.GetInstance<ICreatorAndActivator>("DoorAutomationCreator").Deactivate();
            _iocContainer.GetInstance<ICreatorAndActivator>("LevelingMonitorCreator").Deactivate();
            _iocContainer.GetInstance<IDateTimeService>().Stop();
            _iocContainer.GetInstance<ICreatorAndActivator>("DeviceLogResourceAccessCreatorAndActivator").Deactivate();
            _iocContainer.GetInstance<ICreatorAndActivator>("EngineeringDeviceResourceAccessCreatorAndActivator").Deactivate();
            _iocContainer.GetInstance<ICreatorAndActivator>("EngineeringResourceAccessCreatorAndActivator").Deactivate();
            _iocContainer.GetInstance<ICreatorAndActivator>("BridgeCreator").Deactivate();
            _iocContainer.GetInstance<ICreatorAndActivator>("DevicesCreator").Deactivate();
            _iocContainer.GetInstance<IBridgeInfo>().Teardown();
            _dlcDevice.Restart();
        }

        /// <summary>
        /// Reinitializes bridge info and reactivates all creators on the worker named
        /// BusinessWorker. On completion, the date/time service restarts and CompleteRestartDlcDone
        /// is queued. Cancellation, or a fault of type SpectraException, queues BridgeError. Other
        /// fault types are not caught here.
        /// </summary>
        private void StartCompleteRestartDlcInStandalone()
        {
            Log.Debug("StartCompleteRestartDlcInStandalone called.");

            try
            {
                _iocContainer.GetInstance<IBridgeInfo>().Initialize();
            }
            catch (SpectraException spectraException)
            {
                Log.Error("StartCompleteRestartDlcInStandalone failed to initialize bridge info.", spectraException);
                QueueTrigger(Trigger.BridgeError);
                return;
            }

            CreatorAndActivatorBase.ActivateAll(
                result => result.Handle(
                    completedResult =>
                    {
                        _iocContainer.GetInstance<IDateTimeService>().Restart();
                        QueueTrigger(Trigger.CompleteRestartDlcDone);
                    },
                    canceledResult =>
                    {
                        Log.Error("StartCompleteRestartDlcInStandalone canceled.");
                        QueueTrigger(Trigger.BridgeError);
                    },
                    faultedResult =>
                    {
                        Log.Error("StartCompleteRestartDlcInStandalone failed.", faultedResult.Exception);
                        try
                        {
                            faultedResult.RethrowException();
                        }
                        catch (SpectraException)
                        {
                            QueueTrigger(Trigger.BridgeError);
                        }
                    }),
                _iocContainer.GetInstance<IWorker>("BusinessWorker"),
                _iocContainer.GetInstance<ICreatorAndActivator>("DevicesCreator"),
                _iocContainer.GetInstance<ICreatorAndActivator>("BridgeCreator"),
                _iocContainer.GetInstance<ICreatorAndActivator>("DeviceLogResourceAccessCreatorAndActivator"),
                _iocContainer.GetInstance<ICreatorAndActivator>("EngineeringResourceAccessCreatorAndActivator"),
                _iocContainer.GetInstance<ICreatorAndActivator>("EngineeringDeviceResourceAccessCreatorAndActivator"),
                _iocContainer.GetInstance<ICreatorAndActivator>("LevelingMonitorCreator"),
                _iocContainer.GetInstance<ICreatorAndActivator>("DoorAutomationCreator"),
                _iocContainer.GetInstance<ICreatorAndActivator>("McpDeviceCreator"));
        }

        /// <summary>
        /// Decides the outcome of a standalone restart directly. Hardware pairing is checked first,
        /// and any failure disables the DLC. An empty serial in Normal mode gives BridgeError, and
        /// a different serial gives PairingError. With valid pairing, Normal mode gives User and
        /// any other mode gives Service.
        /// </summary>
        private InternalApplicationState GetInternalApplicationStateAfterDlcRestartInStandaloneState()
        {
            var pairingInfo = CreatePairingInfo();

            if (!pairingInfo.IsHardwarePairingValid)
            {
                _dlcDevice.Disabled = true;
                Log.Error("Hardware pairing error.");
                return InternalApplicationState.BridgeError;
            }

            if (!pairingInfo.IsSoftwarePairingValid)
            {
                _dlcDevice.Disabled = true;
                if (string.IsNullOrEmpty(pairingInfo.BridgeInfo.SerialNumber))
                {
                    Log.Error("Software pairing error, empty serial number.");
                    return InternalApplicationState.BridgeError;
                }
                Log.Info("Invalid software pairing, connected to different bridge. Factory reset required.");
                return InternalApplicationState.PairingError;
            }

            var loadcellOperatingMode = _iocContainer.GetInstance<ILoadcellSettings>().OperatingMode;
            if (loadcellOperatingMode != OperatingMode.Normal)
            {
                return InternalApplicationState.Service;
            }

            return InternalApplicationState.User;
        }

        /// <summary>
        /// Disabling the heartbeat lets the DLC stay silent while blocked without this being seen
        /// as a lost connection.
        /// </summary>
        private void DoStartDlcCommunicationBlocked()
        {
            _dlcDevice.DisableHeartbeat();
        }

        /// <summary>
        /// Switching from User checks only the GWP error and the EULA. The operating mode, LabX
        /// setting, block state and USB update checks used at startup are not applied here. If the
        /// checks fail, the target is User itself.
        /// </summary>
        private InternalApplicationState SelectStateWhenSwitchToLabXInUser()
        {
            var qualityStateService = _iocContainer.GetInstance<IQualityStateService>();
            var isGwpModeError = qualityStateService.HasGwpModeError;
            var isEulaAgreed = _iocContainer.GetInstance<ILicenseService>().IsEulaAgreed;

            if (!isGwpModeError && isEulaAgreed)
            {
                return InternalApplicationState.LabX;
            }

            return InternalApplicationState.User;
        }

        private void UnhandledTriggerAction(InternalApplicationState applicationState, Trigger trigger)
        {
            Log.DebugFormat("Unhandled Trigger: currentState={0}, trigger={1}",
                applicationState, trigger);
        }

        /// <summary>
        /// The timer callbacks only queue a trigger. If the timer fires after its state has been
        /// left, the trigger is unhandled and just logged.
        /// </summary>
        private void HandleDetectDevicesTimeout(object state)
        {
            QueueTrigger(Trigger.TimeoutDetectDevices);
        }

        private void HandleRestartDlcTimeout(object state)
        {
            QueueTrigger(Trigger.TimeoutRestartDlc);
        }

        private void HandleDlcCommunicationBlockedTimeout(object state)
        {
            QueueTrigger(Trigger.TimeoutDlcCommunicationBlocked);
        }

        /// <summary>
        /// A due time with an infinite period makes each arming fire at most once. Re-entering the
        /// state re-arms the timer from the full timeout.
        /// </summary>
        private void StartDetectDevicesTimer()
        {
            lock (_lock)
            {
                _detectDevicesTimer.Change(DeviceStartupTimeout, Timeout.Infinite);
            }
        }

        private void StopDetectDevicesTimer()
        {
            lock (_lock)
            {
                _detectDevicesTimer.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        private void StartRestartDlcTimer()
        {
            lock (_lock)
            {
                _restartDlcTimer.Change(DeviceStartupTimeout, Timeout.Infinite);
            }
        }

        private void StopRestartDlcTimer()
        {
            lock (_lock)
            {
                _restartDlcTimer.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        private void StartDlcCommunicationBlockedTimer()
        {
            lock (_lock)
            {
                _dlcCommunicationBlockedTimer.Change(DlcCommunicationBlockedTimeout, Timeout.Infinite);
            }
        }

        private void StopDlcCommunicationBlockedTimer()
        {
            lock (_lock)
            {
                _dlcCommunicationBlockedTimer.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        /// <summary>
        /// Every event handler, timer callback and asynchronous completion goes through here. The
        /// logged state is read before the trigger is processed, so it may already be outdated when
        /// the transition runs.
        /// </summary>
        private void QueueTrigger(Trigger trigger)
        {
            Log.InfoFormat("Trigger {0} queued in state {1}.", trigger, _applicationState);
            _stateMachine.QueueTrigger(trigger, false);
        }

        /// <summary>
        /// A value equal to the current state is ignored, so the external state is published only
        /// on a real change.
        /// </summary>
        private void StateSetter(InternalApplicationState applicationState)
        {
            if (applicationState != _applicationState)
            {
                Log.InfoFormat("InternalApplicationState changed from {0} to {1}",
                    _applicationState, applicationState);
                _applicationState = applicationState;
                SetDaVinciApplicationState();
            }
        }

        /// <summary>
        /// Timeout and operation-failed Spectra exceptions from publishing the state queue
        /// BridgeError directly on the state machine. Any other exception is rethrown to the state
        /// machine.
        /// </summary>
        private void SetDaVinciApplicationState()
        {
            try
            {
                _daVinciApplication.SetOperationState(ToExternalState(_applicationState));
            }
            catch (Exception exception)
            {
                if (exception is SpectraTimeoutException ||
                    exception is SpectraOperationFailedException)
                {
                    Log.Error("SetOperationState spectra exception occurred. Triggering bridge error.", exception);
                    _stateMachine.QueueTrigger(Trigger.BridgeError, false);
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Maps external change requests to triggers: BridgeError becomes DlcError, LabX becomes
        /// SwitchToLabX and User becomes SwitchToStandalone. Any other requested state throws. The
        /// current state still decides whether the trigger is handled, so SwitchToLabX, for
        /// example, only acts in User.
        /// </summary>
        private void ParentOnOperationStateChangeRequested(object sender, OperationStateChangedEventArgs args)
        {
            Trigger trigger;

            switch (args.CurrentState)
            {
                case OperationState.BridgeError:
                    trigger = Trigger.DlcError;
                    break;
                case OperationState.LabX:
                    trigger = Trigger.SwitchToLabX;
                    break;
                case OperationState.User:
                    trigger = Trigger.SwitchToStandalone;
                    break;
                default:
                    throw new InvalidOperationException(StringHelper.Format("The OperationState {0} cannot be set.", args.CurrentState));
            }

            QueueTrigger(trigger);
        }

        /// <summary>
        /// A Started device queues DlcRunning, or the terminal-only variant when
        /// RestartTerminalOnly is set. That setting is cleared first, so it applies to one start
        /// only. UpdateError queues DlcError, and every other device state is ignored.
        /// </summary>
        private void DlcDeviceOnStateChanged(object sender, StateChangedEventArgs<SerialRpcDeviceState> stateChangedEventArgs)
        {
            if (stateChangedEventArgs.State == SerialRpcDeviceState.Started)
            {
                if (SystemSettings.Devices.RestartTerminalOnly)
                {
                    SystemSettings.Devices.RestartTerminalOnly = false;
                    QueueTrigger(Trigger.DlcRunningAfterTerminalRestartOnly);
                    return;
                }
                QueueTrigger(Trigger.DlcRunning);
            }
            else if (stateChangedEventArgs.State == SerialRpcDeviceState.UpdateError)
            {
                QueueTrigger(Trigger.DlcError);
            }
        }

        private void FirmwareUpdateComplete(object sender, EventArgs eventArgs)
        {
            QueueTrigger(Trigger.FwUpdateCompleted);
        }

        private void BlockingDlcCommunicationRequested(object sender, EventArgs eventArgs)
        {
            QueueTrigger(Trigger.BlockingDlcCommunication);
        }

        private void DlcCommunicationBlockedDone(object sender, EventArgs eventArgs)
        {
            QueueTrigger(Trigger.DlcCommunicationBlockedDone);
        }

        private void DlcCommunicationStopped(object sender, EventArgs eventArgs)
        {
            QueueTrigger(Trigger.DlcCommunicationStopped);
        }

        private void RestartDlcRequested(object sender, EventArgs eventArgs)
        {
            QueueTrigger(Trigger.RestartDlc);
        }

        /// <summary>
        /// The handlers are subscribed before the first trigger is queued, so device and
        /// application events raised during startup are not missed. DlcConfigured chooses between
        /// the detection path and the path without a DLC.
        /// </summary>
        public void Start()
        {
            _dlcDevice.StateChanged += DlcDeviceOnStateChanged;
            _daVinciApplication.FirmwareUpdateCompleted += FirmwareUpdateComplete;
            _daVinciApplication.BlockingDlcCommunicationRequested += BlockingDlcCommunicationRequested;
            _daVinciApplication.DlcCommunicationBlockedDone += DlcCommunicationBlockedDone;
            _daVinciApplication.DlcCommunicationStopped += DlcCommunicationStopped;
            _daVinciApplication.RestartDlcRequested += RestartDlcRequested;
            _daVinciApplication.OperationStateChangeRequested += ParentOnOperationStateChangeRequested;
            QueueTrigger(SystemSettings.Devices.DlcConfigured ? Trigger.StartApplicationDlcConfigured : Trigger.StartApplicationDlcNotConfigured);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Unsubscribes every handler that Start added, disposes and clears the three timers, and
        /// disposes the state machine.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _dlcDevice.StateChanged -= DlcDeviceOnStateChanged;
                _daVinciApplication.FirmwareUpdateCompleted -= FirmwareUpdateComplete;
                _daVinciApplication.BlockingDlcCommunicationRequested -= BlockingDlcCommunicationRequested;
                _daVinciApplication.DlcCommunicationBlockedDone -= DlcCommunicationBlockedDone;
                _daVinciApplication.DlcCommunicationStopped -= DlcCommunicationStopped;
                _daVinciApplication.RestartDlcRequested -= RestartDlcRequested;
                _daVinciApplication.OperationStateChangeRequested -= ParentOnOperationStateChangeRequested;
                if (_detectDevicesTimer != null)
                {
                    _detectDevicesTimer.Dispose();
                    _detectDevicesTimer = null;
                }
                if (_restartDlcTimer != null)
                {
                    _restartDlcTimer.Dispose();
                    _restartDlcTimer = null;
                }
                if (_dlcCommunicationBlockedTimer != null)
                {
                    _dlcCommunicationBlockedTimer.Dispose();
                    _dlcCommunicationBlockedTimer = null;
                }
                _stateMachine.Dispose();
            }
        }
    }
}
