/*
 * Serves SICS commands on one client port and picks the active command set from the default mode,
 * standby, local login, block state, service operation and the LARS connection. The constructor
 * fills one command set per MtSicsServerOperatingMode, nests the sets into chains, registers
 * interceptors and subscribes to application, service-mode and standby events. Each event handler
 * queues work on _worker, where UpdateOperatingMode recomputes the mode and, on a change, requests
 * cancellation of pending cancelable commands before switching. StartLarsConnectedMode asks the
 * service-mode controller for approval; once approved, commands are forwarded with a lazily built
 * strategy, and an inactivity timer ends the connection after 120 minutes without a received
 * command. Dispose detaches the event handlers and releases the server, timer and command-set
 * switch.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Communication;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Antistatic;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
using PRIRONOR.DaVinci.BusinessLogic.DosingDevice;
using PRIRONOR.DaVinci.BusinessLogic.Hoovering;
using PRIRONOR.DaVinci.BusinessLogic.Inactivity;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandInterceptors;
using PRIRONOR.DaVinci.BusinessLogic.PellaLixServer.CommandActions;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.BusinessLogic.Production.CommandActions;
using PRIRONOR.DaVinci.BusinessLogic.Production.FunctionalTests;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.Reset;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Service;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.SystemIntegration;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.BusinessLogic.Weighbridge;
using PRIRONOR.DaVinci.Devices.Door;
using PRIRONOR.DaVinci.Devices.Engineering;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingLift;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.DaVinci.Devices.TerminalSpeaker;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;
using I4Action = PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions.I4Action;
using I3Action = PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions.I3Action;
using I5Action = PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions.I5Action;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Setup needs many dependencies but is not complex")]
    public partial class MtSicsServer : IMtSicsServer, IMtSicsServerBase, IDisposable, ILarsConnectedSwitch
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(MtSicsServer));
        /// <summary>
        /// In milliseconds: 7200000 ms is 120 minutes, the span named in the warning that
        /// OnLarsInactivityTimer logs. UpdateLarsInactivityTimeout re-arms the timer with this
        /// value on each received command, so the limit counts from the last command.
        /// </summary>
        private const int LarsInactivityTimeout = 7200000;
        private static readonly SicsCommand I4Command = new SicsCommand("I4", string.Empty);
        /// <summary>
        /// Set in SetupLftCustomerModeCommandSet to the I4Action that is registered in the LFT
        /// customer set.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification = "I4 is not hungarian notation, it is the command name.")]
        private ISicsCommandAction _i4CommandAction;
        /// <summary>
        /// The idle forwarding strategy. StartLarsConnectedMode compares the server's strategy with
        /// this instance by reference to refuse a second request, and a LARS disconnect puts it
        /// back.
        /// </summary>
        private readonly ICommandForwardingStrategy _forwardingNoCommandsStrategy = new ForwardNoCommandsStrategy();
        /// <summary>
        /// Twenty-two fixed command names. CreateLarsCommandForwardingStrategy concatenates them
        /// with the ServiceModeAndLarsConnected set's names to build the ForwardAllCommandsStrategy
        /// used while this server holds a LARS connection.
        /// </summary>
        private readonly IEnumerable<string> _forwardingNotAllowedCommandNames = new List<string>
                                                                                 {
                                                                                     "COM",
                                                                                     "ROUTE",
                                                                                     "R01",
                                                                                     "RPC",
                                                                                     "M34",
                                                                                     "XP0928",
                                                                                     "XP3100",
                                                                                     "XP3102",
                                                                                     "XP3103",
                                                                                     "XP3104",
                                                                                     "XP3108",
                                                                                     "XP3109",
                                                                                     "XP0700",
                                                                                     "XP0701",
                                                                                     "XP0704",
                                                                                     "XM0024",
                                                                                     "XM1005",
                                                                                     "XM1006",
                                                                                     "XM1093",
                                                                                     "XM0041",
                                                                                     "XM1092",
                                                                                     "WS"
                                                                                 };

        /// <summary>
        /// Constructor-injected services; each is null-checked in the constructor and kept for the
        /// object's lifetime.
        /// </summary>
        private readonly IHooveringService _hooveringService;
        private readonly IDaVinciWeighingService _weighingService;
        private readonly IRemoteWeighingService _remoteWeighingService;
        private readonly IWeighingMethodService _weighingMethodService;
        private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;
        private readonly IPermissionService _permissionService;
        private readonly IRoutineTestApplicationFacade _routineTestApplicationFacade;
        /// <summary>
        /// Used only to construct the TST3 action.
        /// </summary>
        private readonly ITimerFactory _timerFactory;
        /// <summary>
        /// Event handlers queue their work here with DoTask, and SetDefaultOperatingMode re-queues
        /// itself when CheckAccess fails. Mode changes and the fields they touch are therefore
        /// handled in the worker's context.
        /// </summary>
        private readonly IWorker _worker;

        /// <summary>
        /// Not readonly because Dispose sets it to null. For that reason SendI4 copies it to a
        /// local before use.
        /// </summary>
        private IForwardingSicsServer _sicsServer;
        /// <summary>
        /// Dispose calls it with the server before disposing the server itself.
        /// </summary>
        private readonly Action<ISicsServer> _unregisterSicsServerAction;
        /// <summary>
        /// Holds one command set per operating mode plus the current OperatingMode, which
        /// UpdateOperatingMode writes when the computed mode differs.
        /// </summary>
        private SicsCommandSetSwitch<MtSicsServerOperatingMode> _commandSetSwitch;
        /// <summary>
        /// Created by CreateLarsCommandForwardingStrategy on the first read of
        /// LarsForwardingStrategy, and cleared in Dispose.
        /// </summary>
        private XM0000RequestCommandInterceptor _xm0000RequestCommandInterceptor;
        /// <summary>
        /// The port handed on to the SICS server. While a LARS connection is active, its
        /// CommandReceived event re-arms the inactivity timer.
        /// </summary>
        private IWritableSicsPort _clientPort;
        private IDaVinciApplication _application;
        private IServiceModeController _serviceModeController;
        private IStandbyService _standbyService;
        private readonly IDoorService _doorService;
        /// <summary>
        /// Read once in the constructor. It stays false when the settings query throws a
        /// SpectraException.
        /// </summary>
        private readonly bool _isLegalForTradeConfigured;
        /// <summary>
        /// True from StartLarsConnectedMode until the request is refused or LARS disconnects. While
        /// LARS is connected, UpdateOperatingMode gives a server without this flag the Disabled
        /// mode, so only the requesting server keeps a command set.
        /// </summary>
        private bool _isLarsConnectionServer;
        /// <summary>
        /// Created stopped. It runs as a one-shot timer only while a LARS connection forwarded by
        /// this server is active.
        /// </summary>
        private Timer _larsInactivityTimer;
        /// <summary>
        /// Callback of a pending StartLarsConnectedMode request. A non-null value also marks a
        /// request as pending, and it is cleared once invoked.
        /// </summary>
        private Action<ModeChangeApprovalResult> _startLarsConnectionOnModeChangeAction;
        /// <summary>
        /// The mode used when no standby, block, login or LARS condition overrides it. On an
        /// LFT-configured balance, NotLftCustomerMode is stored here as LftCustomerMode.
        /// </summary>
        private MtSicsServerOperatingMode _defaultMode;
        private ICommandForwardingStrategy _larsCommandForwardingStrategy;
        /// <summary>
        /// Checked by queued tasks and handlers that may run after Dispose; volatile makes a write
        /// on one thread visible to reads on others.
        /// </summary>
        private volatile bool _disposed;
        private readonly string _serverDescription;
        /// <summary>
        /// Starts true, so the first GUI user change never sends I4. A later change sends it when
        /// the local login goes from false to true.
        /// </summary>
        private bool _oldIsLocallyLoggedIn = true;
        /// <summary>
        /// Last block state seen by ApplicationOnBlockStateChanged, used to detect the change into
        /// Unblocked.
        /// </summary>
        private BlockState _oldBlockState;

        /// <summary>
        /// Fills every command set before subscribing to events and choosing the first mode. No
        /// handler is attached yet while the sets are still being built.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "hoovering")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Setup needs many dependencies but is not complex")]
        public MtSicsServer(
            string serverDescription,
            IForwardingSicsServer sicsServer,
            IDaVinciApplication application,
            IServiceModeController serviceModeController,
            IStandbyService standbyService,
            IHooveringService hooveringService,
            IDaVinciWeighingService weighingService,
            IRemoteWeighingService remoteWeighingService,
            IWeighingMethodService weighingMethodService,
            IWeighingTaskApplicationFacade weighingTaskApplicationFacade,
            IPermissionService permissionService,
            IDoorService doorService,
            IRoutineTestApplicationFacade routineTestApplicationFacade,
            ITimerFactory timerFactory,
            IWorker worker,
            Action<ISicsServer> unregisterSicsServerAction,
            MtSicsServerOperatingMode defaultMode)
        {
            // ParameterHelper.ThrowIfNull returns the checked argument, so each check and
            // assignment happen in one step.
            _serverDescription = ParameterHelper.ThrowIfNull(serverDescription, "serverDescription");
            _sicsServer = ParameterHelper.ThrowIfNull(sicsServer, "sicsServer");
            _application = ParameterHelper.ThrowIfNull(application, "application");
            _serviceModeController = ParameterHelper.ThrowIfNull(serviceModeController, "serviceModeController");
            _standbyService = ParameterHelper.ThrowIfNull(standbyService, "standbyService");
            _hooveringService = ParameterHelper.ThrowIfNull(hooveringService, "hooveringService");
            _weighingService = ParameterHelper.ThrowIfNull(weighingService, "weighingService");
            _remoteWeighingService = ParameterHelper.ThrowIfNull(remoteWeighingService, "remoteWeighingService");
            _weighingMethodService = ParameterHelper.ThrowIfNull(weighingMethodService, "weighingMethodService");
            _weighingTaskApplicationFacade = ParameterHelper.ThrowIfNull(weighingTaskApplicationFacade, "weighingTaskApplicationFacade");
            _permissionService = ParameterHelper.ThrowIfNull(permissionService, "permissionService");
            _doorService = ParameterHelper.ThrowIfNull(doorService, "doorService");
            _routineTestApplicationFacade = ParameterHelper.ThrowIfNull(routineTestApplicationFacade, "routineTestApplicationFacade");
            _timerFactory = ParameterHelper.ThrowIfNull(timerFactory, "timerFactory");
            _worker = ParameterHelper.ThrowIfNull(worker, "worker");
            _unregisterSicsServerAction = ParameterHelper.ThrowIfNull(unregisterSicsServerAction, "unregisterSicsServerAction");
            // The switch wraps the sicsServer argument itself, the same object that is stored in
            // _sicsServer.
            _commandSetSwitch = new SicsCommandSetSwitch<MtSicsServerOperatingMode>(sicsServer);

            try
            {
                // Only a SpectraException is caught and logged at debug level. The flag then keeps
                // its default false and the server acts as not LFT-configured; any other exception
                // leaves the constructor.
                _isLegalForTradeConfigured = ServiceLocator.Default.GetInstance<ILoadcellSettings>().IsLegalForTradeConfigured;
            }
            catch (SpectraException e)
            {
                Log.Debug("Exception querying IsLegalForTrade for PRIRONOR-SICS server.", e);
            }

            // Timeout.Infinite for both due time and period creates the timer disarmed;
            // UpdateLarsInactivityTimeout arms it later.
            _larsInactivityTimer = new Timer(OnLarsInactivityTimer, null, Timeout.Infinite, Timeout.Infinite);

            // The response string is read from the property now and assigned as a value.
            // UpdateOperatingMode therefore assigns it again after each mode switch.
            _sicsServer.UnknownCommandResponse = UnknownCommandResponse;
            // No command is forwarded until a LARS connection is approved.
            _sicsServer.ForwardingStrategy = _forwardingNoCommandsStrategy;

            // Locks the XA, XM, XP and XU categories. The set-up methods below add lock exceptions
            // for chosen commands of those categories.
            LockCommandCategories();
            // Each call fills the set of one mode. CancelableCommands is copied with ToArray when
            // the PowerOff set and the C action and interceptor below are built. Each of those
            // therefore holds the cancelable commands known at that moment.
            SetupLarsListeningCommandSet();
            SetupLftCustomerModeCommandSet();
            SetupNotLftCustomerModeCommandSet();
            SetupLftLarsConnectedCommandSet();
            SetupNotLftLarsConnectedCommandSet();
            SetupServiceModeAndLarsConnectedCommandSet();
            SetupPowerOffCommandSet();
            // The C action goes into the LftLarsConnected set and the matching request interceptor
            // onto the server, both with the same snapshot of cancelable commands.
            _commandSetSwitch.AddCommandAction(
                _commandSetSwitch.GetCommandSet(MtSicsServerOperatingMode.LftLarsConnectedMode),
                new CAction(_commandSetSwitch.CancelableCommands.ToArray()));
            _sicsServer.AddRequestCommandInterceptor(
                new CRequestCommandInterceptor(_sicsServer, _commandSetSwitch.CancelableCommands.ToArray()));
            // Each call adds the second mode's set into the first. This forms the chain
            // LarsListening, PowerOff, LftCustomer, LftLarsConnected, NotLftLarsConnected,
            // ServiceModeAndLarsConnected. LftCustomer also goes into NotLftCustomer, and
            // NotLftCustomer into NotLftLarsConnected. For example, XM1070 from LarsListening is
            // also reachable in PowerOff.
            _commandSetSwitch.AddCommandSet2ToCommandSet1(MtSicsServerOperatingMode.PowerOff, MtSicsServerOperatingMode.LarsListening);
            _commandSetSwitch.AddCommandSet2ToCommandSet1(MtSicsServerOperatingMode.LftCustomerMode, MtSicsServerOperatingMode.PowerOff);
            _commandSetSwitch.AddCommandSet2ToCommandSet1(MtSicsServerOperatingMode.NotLftCustomerMode, MtSicsServerOperatingMode.LftCustomerMode);
            _commandSetSwitch.AddCommandSet2ToCommandSet1(MtSicsServerOperatingMode.NotLftLarsConnectedMode, MtSicsServerOperatingMode.LftLarsConnectedMode);
            _commandSetSwitch.AddCommandSet2ToCommandSet1(MtSicsServerOperatingMode.LftLarsConnectedMode, MtSicsServerOperatingMode.LftCustomerMode);
            _commandSetSwitch.AddCommandSet2ToCommandSet1(MtSicsServerOperatingMode.NotLftLarsConnectedMode, MtSicsServerOperatingMode.NotLftCustomerMode);
            _commandSetSwitch.AddCommandSet2ToCommandSet1(MtSicsServerOperatingMode.ServiceModeAndLarsConnectedMode, MtSicsServerOperatingMode.NotLftLarsConnectedMode);

            // Dependencies are declared on ServiceModeAndLarsConnected, the top of the chain, once
            // all sets are joined.
            SetupDependentCommands(MtSicsServerOperatingMode.ServiceModeAndLarsConnectedMode);
            SetupSmDependentCommand(MtSicsServerOperatingMode.ServiceModeAndLarsConnectedMode);

            // Handlers are attached only after the sets exist; Dispose detaches each of these
            // five.
            _application.OperationStateChanged += ApplicationOnOperationStateChanged;
            _application.BlockStateChanged += ApplicationOnBlockStateChanged;
            _application.GuiUserChanged += ApplicationGuiUserChanged;
            _serviceModeController.IsLarsConnectedChanged += ServiceModeControllerOnIsLarsConnectedChanged;
            _standbyService.Standby += StandbyServiceOnStandby;

            // Computes and applies the first operating mode. If the constructor does not run in
            // the worker's context, this step is queued instead.
            SetDefaultOperatingMode(defaultMode);
        }

        /// <summary>
        /// Declares the weighing commands as dependent on one another in the given mode. S, SI, SU
        /// and SIU each get all six repeating variants, and each variant gets the other five; for
        /// SIR that is SIRU, SNR, SNRU, SR and SRU.
        /// </summary>
        private void SetupDependentCommands(
            MtSicsServerOperatingMode operationMode)
        {
            var sicsCommandDescriptors = new[]
                                         {
                                             SIRAction.CommandDescriptor,
                                             SIRUAction.CommandDescriptor,
                                             SNRAction.CommandDescriptor,
                                             SNRUAction.CommandDescriptor,
                                             SRAction.CommandDescriptor,
                                             SRUAction.CommandDescriptor
                                         };

            _commandSetSwitch.SetupCommandDependencies(operationMode, SIAction.CommandDescriptor, sicsCommandDescriptors);
            _commandSetSwitch.SetupCommandDependencies(operationMode, SIUAction.CommandDescriptor, sicsCommandDescriptors);
            _commandSetSwitch.SetupCommandDependencies(operationMode, SAction.CommandDescriptor, sicsCommandDescriptors);
            _commandSetSwitch.SetupCommandDependencies(operationMode, SUAction.CommandDescriptor, sicsCommandDescriptors);
            foreach (var sicsCommandDescriptor in sicsCommandDescriptors)
            {
                // Except drops the command itself, so no command is listed as its own dependency.
                var sicsCommandDependenciesDescriptors = sicsCommandDescriptors.Except(new[] { sicsCommandDescriptor }).ToArray();

                _commandSetSwitch.SetupCommandDependencies(operationMode, sicsCommandDescriptor, sicsCommandDependenciesDescriptors);
            }
        }

        /// <summary>
        /// Same pattern for the SM commands. SM0 gets SM1, SM2 and SM3, and each of those gets the
        /// other two, so SM2 gets SM1 and SM3. SM4 takes no part.
        /// </summary>
        private void SetupSmDependentCommand(
            MtSicsServerOperatingMode operationMode)
        {
            var sicsCommandDescriptors = new[]
                                         {
                                             SM1Action.CommandDescriptor,
                                             SM2Action.CommandDescriptor,
                                             SM3Action.CommandDescriptor
                                         };

            _commandSetSwitch.SetupCommandDependencies(operationMode, SM0Action.CommandDescriptor, sicsCommandDescriptors);
            foreach (var sicsCommandDescriptor in sicsCommandDescriptors)
            {
                var sicsCommandDependenciesDescriptors = sicsCommandDescriptors.Except(new[] { sicsCommandDescriptor }).ToArray();

                _commandSetSwitch.SetupCommandDependencies(operationMode, sicsCommandDescriptor, sicsCommandDependenciesDescriptors);
            }
        }

        /// <summary>
        /// Callable from any thread. Outside the worker's context it re-queues itself with the same
        /// argument and returns.
        /// </summary>
        public void SetDefaultOperatingMode(MtSicsServerOperatingMode defaultMode)
        {
            if (!_worker.CheckAccess())
            {
                _worker.DoTask(() => SetDefaultOperatingMode(defaultMode));
                return;
            }

            _defaultMode = defaultMode;
            // An LFT-configured balance cannot default to the not-LFT customer set, so a request
            // for NotLftCustomerMode is stored as LftCustomerMode. Other modes are stored as
            // given.
            if (_isLegalForTradeConfigured && defaultMode == MtSicsServerOperatingMode.NotLftCustomerMode)
            {
                _defaultMode = MtSicsServerOperatingMode.LftCustomerMode;
            }

            UpdateOperatingMode();
        }

        /// <summary>
        /// After Dispose, _sicsServer is null. The guard keeps a call that was queued before
        /// Dispose from using it.
        /// </summary>
        public void LockCommandCategories()
        {
            if (_disposed)
            {
                return;
            }

            _sicsServer.LockCommandCategory("XA");
            _sicsServer.LockCommandCategory("XM");
            _sicsServer.LockCommandCategory("XP");
            _sicsServer.LockCommandCategory("XU");
        }

        /// <summary>
        /// Entering User or Service operation re-locks the command categories. The mode update is
        /// queued in every case, and an I4 is queued when the previous state was
        /// CompleteRestartDlcInStandaloneState.
        /// </summary>
        private void ApplicationOnOperationStateChanged(object sender, OperationStateChangedEventArgs e)
        {
            if (e.CurrentState == OperationState.User || e.CurrentState == OperationState.Service)
            {
                _worker.DoTask(LockCommandCategories);
            }

            _worker.DoTask(UpdateOperatingMode);

            if (e.PreviousState == OperationState.CompleteRestartDlcInStandaloneState)
            {
                _worker.DoTask(SendI4);
            }
        }

        /// <summary>
        /// Runs on the worker. It compares the last seen block state with the current one, so I4
        /// goes out once per change into Unblocked and not on every event while unblocked.
        /// </summary>
        private void ApplicationOnBlockStateChanged(object sender, EventArgs e)
        {
            _worker.DoTask(
                () =>
                {
                    UpdateOperatingMode();

                    if ((_oldBlockState != BlockState.Unblocked) && (_application.BlockState == BlockState.Unblocked))
                    {
                        SendI4();
                    }

                    // Updated after the check, so the next event compares against this value.
                    _oldBlockState = _application.BlockState;
                });
        }

        /// <summary>
        /// Sends I4 when the permission service reports a local login that was absent at the
        /// previous GUI user change.
        /// </summary>
        private void ApplicationGuiUserChanged(object sender, EventArgs e)
        {
            _worker.DoTask(
                () =>
                {
                    UpdateOperatingMode();

                    if (!_oldIsLocallyLoggedIn && _permissionService.IsLocallyLoggedIn)
                    {
                        SendI4();
                    }

                    _oldIsLocallyLoggedIn = _permissionService.IsLocallyLoggedIn;
                });
        }

        /// <summary>
        /// Sends the I4 answer (the terminal serial number) to the client unasked, so that it sees the balance is
        /// ready again.
        /// </summary>
        public void SendI4()
        {
            // Dispose may set the field to null at any time, so one local copy is checked and then
            // used.
            var sicsServer = _sicsServer;
            if (sicsServer != null)
            {
                // I4Action builds the reply and passes it to the server's TrySendCommandToClient.
                I4Action.SendAcceptResponse(sicsServer.TrySendCommandToClient);
            }
        }

        /// <summary>
        /// Raised from the worker after the operating mode has been updated for a LARS connection
        /// change, with the controller's sender and arguments.
        /// </summary>
        public event EventHandler<IsLarsConnectedChangedEventArgs> IsLarsConnectedChanged;

        /// <summary>
        /// Reads the controller's state directly, not a cached copy.
        /// </summary>
        public bool IsLarsConnected
        {
            get { return _serviceModeController.IsLarsConnected; }
        }

        /// <summary>
        /// Handles both connect and disconnect. On disconnect it clears this server's LARS role,
        /// stops the inactivity timer, stops listening to received commands and, if the LARS
        /// strategy is active, restores the no-forward strategy. It then recomputes the mode,
        /// forwards the event and, if required, sends I4 last.
        /// </summary>
        private void ServiceModeControllerOnIsLarsConnectedChanged(
            object sender,
            IsLarsConnectedChangedEventArgs e)
        {
            _worker.DoTask(
                () =>
                {
                    if (_disposed)
                    {
                        return;
                    }

                    var doSendI4 = false;
                    if (!e.IsLarsConnected)
                    {
                        // Only a server that did not hold the connection announces itself with I4.
                        // If this server held it, _isLarsConnectionServer is true and doSendI4
                        // becomes false.
                        doSendI4 = !_isLarsConnectionServer;
                        _isLarsConnectionServer = false;
                        // A value of -1 for due time and period disarms the timer.
                        _larsInactivityTimer.Change(-1, -1);
                        if (_clientPort != null)
                        {
                            _clientPort.CommandReceived -= UpdateLarsInactivityTimeout;
                        }

                        // Reference comparison. Reading LarsForwardingStrategy builds the strategy
                        // and registers its interceptors on first access, and that holds here too.
                        if (_sicsServer.ForwardingStrategy == LarsForwardingStrategy)
                        {
                            _sicsServer.ForwardingStrategy = _forwardingNoCommandsStrategy;
                        }
                    }

                    // Runs on connect as well. There the new mode depends on whether
                    // _isLarsConnectionServer was already set by StartLarsConnectedMode.
                    UpdateOperatingMode();
                    // Copied to a local, so a subscriber removed between the check and the call
                    // cannot cause a null invocation.
                    var isLarsConnectedChanged = IsLarsConnectedChanged;
                    if (isLarsConnectedChanged != null)
                    {
                        isLarsConnectedChanged(sender, e);
                    }

                    if (doSendI4)
                    {
                        SendI4();
                    }
                });
        }

        /// <summary>
        /// Standby switches the mode to PowerOff or LarsListening. Leaving standby recomputes the
        /// mode and then sends I4.
        /// </summary>
        private void StandbyServiceOnStandby(object sender, StandbyEventArgs e)
        {
            _worker.DoTask(
                () =>
                {
                    UpdateOperatingMode();

                    if (!e.IsStandbyActive)
                    {
                        SendI4();
                    }
                });
        }

        /// <summary>
        /// System.Threading.Timer calls back on a thread-pool thread, so the work is moved to the
        /// worker. StopLarsConnectedMode only asks the controller; the flag, timer and strategy are
        /// reset in ServiceModeControllerOnIsLarsConnectedChanged when the controller reports the
        /// disconnection.
        /// </summary>
        private void OnLarsInactivityTimer(object state)
        {
            _worker.DoTask(
                () =>
                {
                    Log.Warn("No activity detected from LARS for 120 minutes.");
                    StopLarsConnectedMode();
                });
        }

        /// <summary>
        /// Re-arms the one-shot timer for 120 minutes with period -1, so each received command
        /// restarts the countdown. The command is not read, which lets the approval handler pass
        /// null to start the first countdown. The guard covers Dispose, which sets the timer to
        /// null.
        /// </summary>
        private void UpdateLarsInactivityTimeout(SicsCommand command)
        {
            if (_disposed)
            {
                return;
            }

            _larsInactivityTimer.Change(LarsInactivityTimeout, -1);
        }

        /// <summary>
        /// Computes the mode from these inputs, in priority order: a Disabled default, standby,
        /// whether LARS is connected, login and block state, whether this server holds the
        /// connection, service operation, and the LFT setting. It switches only when the result
        /// differs from the current mode.
        /// </summary>
        private void UpdateOperatingMode()
        {
            if (_disposed)
            {
                return;
            }

            // Every branch below overwrites this value.
            var newMode = MtSicsServerOperatingMode.Disabled;
            if (_defaultMode == MtSicsServerOperatingMode.Disabled)
            {
                newMode = MtSicsServerOperatingMode.Disabled;
            }
            else if (_standbyService.IsStandbyActive)
            {
                // In standby, a LarsListening default is kept and any other default gives
                // PowerOff.
                newMode = _defaultMode == MtSicsServerOperatingMode.LarsListening
                              ? _defaultMode
                              : MtSicsServerOperatingMode.PowerOff;
            }
            else if (!_serviceModeController.IsLarsConnected)
            {
                // Without a LARS connection, a missing local login or any block state other than
                // Unblocked falls back to LarsListening.
                if (!_permissionService.IsLocallyLoggedIn ||
                    _application.BlockState != BlockState.Unblocked)
                {
                    newMode = MtSicsServerOperatingMode.LarsListening;
                }
                else if (_application.OperationState == OperationState.Service && _defaultMode == MtSicsServerOperatingMode.LftCustomerMode)
                {
                    newMode = MtSicsServerOperatingMode.NotLftCustomerMode;
                }
                else
                {
                    newMode = _defaultMode;
                }
            }
            else if (!_isLarsConnectionServer)
            {
                newMode = MtSicsServerOperatingMode.Disabled;
            }
            else if (_application.OperationState == OperationState.Service)
            {
                newMode = MtSicsServerOperatingMode.ServiceModeAndLarsConnectedMode;
            }
            else if (_isLegalForTradeConfigured)
            {
                newMode = MtSicsServerOperatingMode.LftLarsConnectedMode;
            }
            else
            {
                newMode = MtSicsServerOperatingMode.NotLftLarsConnectedMode;
            }

            // Compares with Equals against the switch's current mode, so repeated events with
            // unchanged state change nothing.
            if (!newMode.Equals(_commandSetSwitch.OperatingMode))
            {
                // Called before the new mode is written, so it sees the mode being left.
                StopHooveringIfRequired();

                Log.InfoFormat("SICS server {0}: switching operating mode - {1} -> {2}",
                    _serverDescription, _commandSetSwitch.OperatingMode, newMode);
                // Before switching, requests cancellation of the current cancelable commands under
                // the @ command descriptor, with an empty continuation.
                new CancelableCommandList(
                    AtSignAction.CommandDescriptor,
                    _commandSetSwitch.CancelableCommands.ToArray()).
                    RequestCancelAndContinueWith(() => { });
                _commandSetSwitch.OperatingMode = newMode;
                // The unknown-command response depends on the new mode, so it is refreshed right
                // after the switch.
                _sicsServer.UnknownCommandResponse = UnknownCommandResponse;
            }
        }

        /// <summary>
        /// Stops hoovering only when the mode being left is one of the three LARS-connected modes
        /// and LARS is no longer connected. A move between LARS-connected modes while still
        /// connected, such as into ServiceModeAndLarsConnectedMode on entering service operation,
        /// leaves hoovering running.
        /// </summary>
        private void StopHooveringIfRequired()
        {
            switch (_commandSetSwitch.OperatingMode)
            {
                case MtSicsServerOperatingMode.LftLarsConnectedMode:
                case MtSicsServerOperatingMode.NotLftLarsConnectedMode:
                case MtSicsServerOperatingMode.ServiceModeAndLarsConnectedMode:
                    if (!_serviceModeController.IsLarsConnected)
                    {
                        _hooveringService.StopHoovering();
                    }
                    break;
            }
        }

        /// <summary>
        /// In Disabled, PowerOff and LarsListening the response is EL when the default mode is a
        /// customer mode, and null otherwise. Every other mode answers ES. For example, a
        /// LarsListening default in standby keeps the LarsListening mode and gives null.
        /// </summary>
        private string UnknownCommandResponse
        {
            get
            {
                switch (_commandSetSwitch.OperatingMode)
                {
                    case MtSicsServerOperatingMode.Disabled:
                    case MtSicsServerOperatingMode.PowerOff:
                    case MtSicsServerOperatingMode.LarsListening:
                        {
                            return (_defaultMode == MtSicsServerOperatingMode.LftCustomerMode ||
                                    _defaultMode == MtSicsServerOperatingMode.NotLftCustomerMode)
                                       ? "EL"
                                       : null;
                        }

                    default:
                        {
                            return "ES";
                        }
                }
            }
        }

        /// <summary>
        /// True when either the left or the right inner door is available.
        /// </summary>
        private bool HasInnerDoors()
        {
            return
                _doorService.AvailableDoors.Contains(DoorIdentifier.DoorInnerLeft) ||
                _doorService.AvailableDoors.Contains(DoorIdentifier.DoorInnerRight);
        }

        /// <summary>
        /// Compares enum values, so the result depends on the values of MtSicsServerOperatingMode.
        /// Every mode with a value greater than LarsListening counts as enabled.
        /// </summary>
        private bool IsSendCustomerCommandsEnabled()
        {
            return _commandSetSwitch.OperatingMode > MtSicsServerOperatingMode.LarsListening;
        }

        /// <summary>
        /// The customer commands, allowed also on a balance that is legal for trade: identification (I0 to I14),
        /// date and time, weighing settings (M01 to M29), weighing (S, SI, SR, SIR, SU, SIU, SIRU, SRU, SNR, SNRU,
        /// SM0 to SM4, ST), tare and zero (T, TA, TAC, Z), display (D, DW), keys (K), SmartTrac and method
        /// settings (A10, A36, A37), adjustment (C0, C1, C3, M19), volume and beep (M11, M12), M23, the routine test
        /// TST3 and, when the balance has doors, WS and M37 (M40 with inner doors). The non-LFT customer set and the
        /// LARS-connected sets build on it.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        private void SetupLftCustomerModeCommandSet()
        {
            // Required services are resolved with GetInstance. The four resolved with
            // TryGetInstance below are optional and their result flag is ignored, so the actions
            // receive whatever the out parameter holds when none is registered.
            var commandSet = _commandSetSwitch.GetCommandSet(MtSicsServerOperatingMode.LftCustomerMode);
            ILoadcell loadcell = ServiceLocator.Default.GetInstance<ILoadcell>();
            ILoadcellSettings loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            IWeighingService weighingService = ServiceLocator.Default.GetInstance<IWeighingService>();
            ILockTransactionScopeFactory transactionScopeFactory = ServiceLocator.Default.GetInstance<ILockTransactionScopeFactory>();
            IAuditTrailService auditTrailService = ServiceLocator.Default.GetInstance<IAuditTrailService>();
            var dateTimeAccess = ServiceLocator.Default.GetInstance<IDateTimeAccess>();
            var peripheralManager = ServiceLocator.Default.GetInstance<PRIRONOR.DaVinci.Devices.Peripherals.IPeripheralManager>();
            var deviceConfigurationService = ServiceLocator.Default.GetInstance<IDeviceConfigurationService>();
            ISampleChangerService sampleChangerService;
            ServiceLocator.Default.TryGetInstance(out sampleChangerService);
            PRIRONOR.DaVinci.Base.ResourceManagement.IResourceManager<Antistatic.IAntistaticService> antistaticService;
            ServiceLocator.Default.TryGetInstance(out antistaticService);
            IDateTimeMonitor dateAndTimeMonitor;
            ServiceLocator.Default.TryGetInstance(out dateAndTimeMonitor);
            IDateTimeService dateTimeService;
            ServiceLocator.Default.TryGetInstance(out dateTimeService);

            // I0 uses the generic CommandListAction over the server. I0 is also one of the names
            // CreateLarsCommandForwardingStrategy keeps out of the LARS forward list.
            _commandSetSwitch.AddCommandAction(commandSet, new CommandListAction(_sicsServer, new SicsCommandDescriptor("I0", 0), string.Empty));
            _commandSetSwitch.AddCommandAction(commandSet, new I3Action());
            // Stored in _i4CommandAction as well as added to the set.
            _i4CommandAction = new I4Action();
            _commandSetSwitch.AddCommandAction(commandSet, _i4CommandAction);
            _commandSetSwitch.AddCommandAction(commandSet, new I5Action());
            _commandSetSwitch.AddCommandAction(commandSet, new I10Action(transactionScopeFactory, _permissionService, auditTrailService));
            _commandSetSwitch.AddCommandAction(commandSet, new I11Action());
            _commandSetSwitch.AddCommandAction(commandSet, new I14Action(sampleChangerService, antistaticService, peripheralManager, deviceConfigurationService));
            _commandSetSwitch.AddCommandAction(commandSet, new DatAction(dateTimeService, dateAndTimeMonitor, dateTimeAccess, auditTrailService, _permissionService));
            _commandSetSwitch.AddCommandAction(commandSet, new DatiAction(dateTimeService, dateAndTimeMonitor, dateTimeAccess, auditTrailService, _permissionService));
            _commandSetSwitch.AddCommandAction(commandSet, new TimAction(dateTimeService, dateAndTimeMonitor, dateTimeAccess, auditTrailService, _permissionService));
            _commandSetSwitch.AddCommandAction(commandSet, new M01Action(loadcellSettings, _application));
            _commandSetSwitch.AddCommandAction(commandSet, new M02Action(loadcellSettings, _application));
            _commandSetSwitch.AddCommandAction(commandSet, new M03Action(loadcellSettings, _application));
            _commandSetSwitch.AddCommandAction(commandSet, new M21Action(loadcell, loadcellSettings, _weighingTaskApplicationFacade, _permissionService, _weighingMethodService));
            _commandSetSwitch.AddCommandAction(commandSet, new M29Action(loadcellSettings, _application));
            // S, SR and SNR use a host result strategy and SU a main result strategy. Each action
            // gets its own strategy instance.
            _commandSetSwitch.AddCommandAction(commandSet, new SAction(new EnvironmentAwareHostResultStrategy(_remoteWeighingService), _remoteWeighingService, loadcellSettings));
            _commandSetSwitch.AddCommandAction(commandSet, new SIAction(_remoteWeighingService));
            _commandSetSwitch.AddCommandAction(commandSet, new SRAction(new EnvironmentAwareHostResultStrategy(_remoteWeighingService), _remoteWeighingService, loadcellSettings, loadcell));
            _commandSetSwitch.AddCommandAction(commandSet, new SIRAction(_remoteWeighingService));
            _commandSetSwitch.AddCommandAction(commandSet, new SUAction(new EnvironmentAwareMainResultStrategy(_remoteWeighingService), _remoteWeighingService, loadcellSettings));
            _commandSetSwitch.AddCommandAction(commandSet, new SIUAction(_remoteWeighingService));
            // T and TAC use separate instances of the tare strategy, and Z its own zero strategy.
            _commandSetSwitch.AddCommandAction(commandSet, new TAction(new EnvironmentAwareTareStrategy(_weighingTaskApplicationFacade, _remoteWeighingService), _remoteWeighingService, weighingService));
            _commandSetSwitch.AddCommandAction(commandSet, new TAAction(_weighingTaskApplicationFacade, _remoteWeighingService));
            _commandSetSwitch.AddCommandAction(commandSet, new TACAction(new EnvironmentAwareTareStrategy(_weighingTaskApplicationFacade, _remoteWeighingService)));
            _commandSetSwitch.AddCommandAction(commandSet, new ZAction(new EnvironmentAwareZeroStrategy(_weighingTaskApplicationFacade, _remoteWeighingService), _remoteWeighingService, weighingService));

            // WS and M37 are offered only when a door exists, M40 only with an inner door.
            if (_doorService.AvailableDoors.Any())
            {
                _commandSetSwitch.AddCommandAction(commandSet, new WsAction(_doorService));
                _commandSetSwitch.AddCommandAction(commandSet, new M37Action());
            }

            if (HasInnerDoors())
            {
                _commandSetSwitch.AddCommandAction(commandSet, new M40Action());
            }

            // One MtSicsAdjustmentConfiguration is shared by C0, C1, C3 and M19.
            var display = ServiceLocator.Default.GetInstance<IDisplay>();
            var adjustmentService = ServiceLocator.Default.GetInstance<IAdjustmentService>();
            var adjustmentLauncher = ServiceLocator.Default.GetInstance<IAdjustmentLauncher>();
            var mtSicsAdjustmentConfiguration = new MtSicsAdjustmentConfiguration(ServiceLocator.Default.GetInstance<IAdjustmentSettings>());
            _commandSetSwitch.AddCommandAction(commandSet, new DAction(display));
            _commandSetSwitch.AddCommandAction(commandSet, new DWAction(display));
            // The key configurator is resolved by the name KeyConfiguratorStandalone.
            _commandSetSwitch.AddCommandAction(commandSet, new KAction(ServiceLocator.Default.GetInstance<IKeyConfigurator>("KeyConfiguratorStandalone"), ServiceLocator.Default.GetInstance<IKeyEventHandlerService>(), _standbyService));
            _commandSetSwitch.AddCommandAction(commandSet, new A10Action());
            _commandSetSwitch.AddCommandAction(commandSet, new A36Action(_weighingMethodService, _weighingTaskApplicationFacade, _permissionService));
            _commandSetSwitch.AddCommandAction(commandSet, new A37Action(_weighingMethodService, _weighingTaskApplicationFacade, _permissionService));
            _commandSetSwitch.AddCommandAction(commandSet, new C0Action(adjustmentService, mtSicsAdjustmentConfiguration, loadcellSettings));
            _commandSetSwitch.AddCommandAction(commandSet, new C1Action(adjustmentLauncher, adjustmentService, mtSicsAdjustmentConfiguration, _application, _serviceModeController, _worker));
            // C3 also receives a C3ActionWithServiceAdjustment built on a new
            // ServiceAdjustmentLauncher with AdjustmentMethod.UserInternalCal.
            _commandSetSwitch.AddCommandAction(commandSet, new C3Action(adjustmentLauncher, adjustmentService, mtSicsAdjustmentConfiguration, _application, _serviceModeController, new C3ActionWithServiceAdjustment(new ServiceAdjustmentLauncher(), AdjustmentMethod.UserInternalCal), _worker));
            _commandSetSwitch.AddCommandAction(commandSet, new M11Action());
            _commandSetSwitch.AddCommandAction(commandSet, new M12Action(ServiceLocator.Default.GetInstance<ITerminalSpeaker>()));
            _commandSetSwitch.AddCommandAction(commandSet, new M19Action(loadcellSettings, transactionScopeFactory, mtSicsAdjustmentConfiguration));
            _commandSetSwitch.AddCommandAction(commandSet, new M23Action(loadcell));
            _commandSetSwitch.AddCommandAction(commandSet, new SIRUAction(_remoteWeighingService));
            _commandSetSwitch.AddCommandAction(commandSet, new SRUAction(_remoteWeighingService, loadcellSettings, loadcell));
            _commandSetSwitch.AddCommandAction(commandSet, new SNRAction(new EnvironmentAwareHostResultStrategy(_remoteWeighingService), _remoteWeighingService, loadcellSettings, loadcell));
            _commandSetSwitch.AddCommandAction(commandSet, new SNRUAction(_remoteWeighingService, loadcellSettings, loadcell));
            _commandSetSwitch.AddCommandAction(commandSet, new SM0Action(_weighingTaskApplicationFacade));
            _commandSetSwitch.AddCommandAction(commandSet, new SM1Action(_remoteWeighingService, _weighingTaskApplicationFacade));
            _commandSetSwitch.AddCommandAction(commandSet, new SM2Action(_weighingTaskApplicationFacade));
            _commandSetSwitch.AddCommandAction(commandSet, new SM3Action(_weighingTaskApplicationFacade));
            _commandSetSwitch.AddCommandAction(commandSet, new SM4Action(_weighingTaskApplicationFacade));
            // ST pushes results to the client unasked, only while a customer or LARS-connected set is active.
            _commandSetSwitch.AddCommandAction(commandSet, new STAction(_weighingTaskApplicationFacade, ServiceLocator.Default.GetInstance<ICommunicationSettings>(), _sicsServer.TrySendCommandToClient, IsSendCustomerCommandsEnabled));
            _commandSetSwitch.AddCommandAction(commandSet, new TST3Action(_routineTestApplicationFacade, _weighingService, loadcellSettings, _timerFactory));
        }

        /// <summary>
        /// The not-LFT customer set adds only TI and ZI. The rest comes from the LFT customer set,
        /// which the constructor adds into it.
        /// </summary>
        private void SetupNotLftCustomerModeCommandSet()
        {
            var commandSet = _commandSetSwitch.GetCommandSet(MtSicsServerOperatingMode.NotLftCustomerMode);
            _commandSetSwitch.AddCommandAction(commandSet, new TIAction(new EnvironmentAwareTareStrategy(_weighingTaskApplicationFacade, _remoteWeighingService)));
            _commandSetSwitch.AddCommandAction(commandSet, new ZIAction(new EnvironmentAwareZeroStrategy(_weighingTaskApplicationFacade, _remoteWeighingService)));
        }

        /// <summary>
        /// PwrAction and AtSignAction take the cancelable commands known at this point as an array.
        /// The @ request interceptor is registered on the server rather than on the PowerOff set,
        /// and AtSignAction gets this server object.
        /// </summary>
        private void SetupPowerOffCommandSet()
        {
            var commandSet = _commandSetSwitch.GetCommandSet(MtSicsServerOperatingMode.PowerOff);
            var pwrAction = new PwrAction();
            pwrAction.RegisterDependentCommands(_commandSetSwitch.CancelableCommands.ToArray());
            _commandSetSwitch.AddCommandAction(commandSet, pwrAction);
            var atSignAction = new AtSignAction(this, _standbyService, _commandSetSwitch.CancelableCommands.ToArray());
            _commandSetSwitch.AddCommandAction(commandSet, atSignAction);
            _sicsServer.AddRequestCommandInterceptor(new AtSignRequestCommandInterceptor(_sicsServer, atSignAction, _application));
        }

        /// <summary>
        /// Setting throws ObjectDisposedException after Dispose. A new value is passed to the SICS
        /// server, and assigning the same port does nothing. Start and stop of listening are logged
        /// only on a change from null and a change to null.
        /// </summary>
        public IWritableSicsPort ClientPort
        {
            get { return _clientPort; }

            set
            {
                if (_disposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                if (_clientPort != value)
                {
                    if (_clientPort == null && value != null)
                    {
                        Log.InfoFormat("SICS server {0}: start listening", _serverDescription);
                    }

                    _clientPort = value;
                    _sicsServer.ClientPort = _clientPort;
                    if (_clientPort == null)
                    {
                        Log.InfoFormat("SICS server {0}: stopped listening", _serverDescription);
                    }
                }
            }
        }

        /// <summary>
        /// Built on the first read and kept in the field. Building it registers interceptors on the
        /// server, so this happens once.
        /// </summary>
        private ICommandForwardingStrategy LarsForwardingStrategy
        {
            get { return _larsCommandForwardingStrategy ?? (_larsCommandForwardingStrategy = CreateLarsCommandForwardingStrategy()); }
        }

        /// <summary>
        /// Builds the strategy used while this server holds a LARS connection. As a side effect it
        /// adds three request interceptors and four response interceptors to the server.
        /// </summary>
        private ICommandForwardingStrategy CreateLarsCommandForwardingStrategy()
        {
            // These five names stay out of the list taken from the ServiceModeAndLarsConnected
            // set: I0, C, @, XM0000 and XP0000.
            var fallbackCommandActionNames = new[]
                                             {
                                                 "I0",
                                                 CAction.CommandDescriptor.CommandName,
                                                 AtSignAction.CommandDescriptor.CommandName,
                                                 XM0000Action.XM0000Descriptor.CommandName,
                                                 XP0000Action.XP0000Descriptor.CommandName
                                             };

            var dlcSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            // The same XP0304 response interceptor is handed to the XP0304 request interceptor and
            // also registered as a response interceptor.
            var xp0304ResponseInterceptor = new XP0304ResponseCommandInterceptor(dlcSettings);

            _sicsServer.AddRequestCommandInterceptor(
                new XP0000RequestCommandInterceptor(_sicsServer));
            // The XM0000 request interceptor is also kept in a field, which Dispose clears.
            _xm0000RequestCommandInterceptor =
                new XM0000RequestCommandInterceptor(_sicsServer);
            _sicsServer.AddRequestCommandInterceptor(
                _xm0000RequestCommandInterceptor);
            _sicsServer.AddRequestCommandInterceptor(
                new XP0304RequestCommandInterceptor(_sicsServer, xp0304ResponseInterceptor));

            _sicsServer.AddResponseCommandInterceptor(
                new I0ResponseCommandInterceptor(_sicsServer));
            _sicsServer.AddResponseCommandInterceptor(
                new XM0000ResponseCommandInterceptor(_sicsServer));
            _sicsServer.AddResponseCommandInterceptor(
                new XP0000ResponseCommandInterceptor(_sicsServer));
            _sicsServer.AddResponseCommandInterceptor(
                xp0304ResponseInterceptor);

            // The name sequence is the 22 fixed names followed by every name of the
            // ServiceModeAndLarsConnected set except the five fallback names. Concat and Where are
            // deferred, so the set's names are read when the sequence is enumerated. A name in
            // both parts, such as XP0700, occurs twice.
            return new ForwardAllCommandsStrategy(
                _forwardingNotAllowedCommandNames.Concat(
                    _commandSetSwitch.GetCommandSet(MtSicsServerOperatingMode.ServiceModeAndLarsConnectedMode).
                        CommandNames.
                        Where(commandName => !fallbackCommandActionNames.Contains(commandName))));
        }

        /// <summary>
        /// LarsListening holds only XM1070, which gets this server. Its lock exception passes null
        /// as the category, while the LARS-connected sets pass the category name.
        /// </summary>
        private void SetupLarsListeningCommandSet()
        {
            var commandSet = _commandSetSwitch.GetCommandSet(MtSicsServerOperatingMode.LarsListening);
            var xm1070Action = new XM1070Action(this);
            _commandSetSwitch.AddCommandAction(commandSet, xm1070Action);

            commandSet.AddLockException(xm1070Action.Descriptor.CommandName, null);
        }

        /// <summary>
        /// Fills the LFT LARS-connected set. Most services are required here, including the sample
        /// changer service that the customer set resolves only optionally; the tolerance profile
        /// service stays optional. Several commands are added only when the hardware or services
        /// allow them.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        private void SetupLftLarsConnectedCommandSet()
        {
            var commandSet = _commandSetSwitch.GetCommandSet(MtSicsServerOperatingMode.LftLarsConnectedMode);
            var levelingMonitor = ServiceLocator.Default.GetInstance<ILevelingMonitor>();
            var dlcSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            var functionalTestService = ServiceLocator.Default.GetInstance<IFunctionalTestService>();
            var transactionFactory = ServiceLocator.Default.GetInstance<ILockTransactionScopeFactory>();
            IToleranceProfileService toleranceProfileService;
            ServiceLocator.Default.TryGetInstance(out toleranceProfileService);

            _commandSetSwitch.AddCommandAction(commandSet, new I28Action(levelingMonitor));
            _commandSetSwitch.AddCommandAction(commandSet, new I85Action());
            IDateTimeService dateTimeService;
            ServiceLocator.Default.TryGetInstance(out dateTimeService);
            IDateTimeMonitor dateTimeMonitor;
            ServiceLocator.Default.TryGetInstance(out dateTimeMonitor);
            var auditTrailService = ServiceLocator.Default.GetInstance<IAuditTrailService>();
            var dateTimeAccess = ServiceLocator.Default.GetInstance<IDateTimeAccess>();
            var deviceConfigurationService = ServiceLocator.Default.GetInstance<IDeviceConfigurationService>();
            var dosingModuleService = ServiceLocator.Default.GetInstance<IDosingModuleService>();
            // This method resolves the service-mode controller again through ServiceLocator, and
            // RM49 gets that instance rather than the injected field.
            var serviceModeController = ServiceLocator.Default.GetInstance<IServiceModeController>();
            var positionControlService = ServiceLocator.Default.GetInstance<IPositionControlService>();
            var dosingProcessFactory = ServiceLocator.Default.GetInstance<IDosingProcessFactory>();
            var powderDosingHeadDataService = ServiceLocator.Default.GetInstance<IPowderDosingHeadDataService>();
            var powderDosingTestHeadDataService = ServiceLocator.Default.GetInstance<IPowderDosingTestHeadDataService>();
            var liquidDosingHeadDataService = ServiceLocator.Default.GetInstance<ILiquidDosingHeadDataService>();
            var minWeighTestHeadDataService = ServiceLocator.Default.GetInstance<IMinWeighTestHeadDataService>();
            var serviceHeadDataService = ServiceLocator.Default.GetInstance<IServiceHeadDataService>();
            var dosingLiftService = ServiceLocator.Default.GetInstance<IDosingLiftService>();
            var sampleChangerService = ServiceLocator.Default.GetInstance<ISampleChangerService>();
            var antistaticService = ServiceLocator.Default.GetInstance<IResourceManager<IAntistaticService>>();
            // XM0059 receives the read-only side of the antistatic resource manager.
            var antistaticServiceReadOnly = antistaticService.ReadOnlyResource;
            _commandSetSwitch.AddCommandAction(
                commandSet,
                new DatiAction(
                    dateTimeService,
                    dateTimeMonitor,
                    dateTimeAccess,
                    auditTrailService,
                    _permissionService));
            _commandSetSwitch.AddCommandAction(commandSet, new M14Action());
            _commandSetSwitch.AddCommandAction(commandSet, new M80Action());

            _commandSetSwitch.AddCommandAction(commandSet, new RM49Action(serviceModeController, dosingModuleService));
            _commandSetSwitch.AddCommandAction(commandSet, new XA0000Action(_sicsServer));
            _commandSetSwitch.AddCommandAction(commandSet, new XA0001Action());
            _commandSetSwitch.AddCommandAction(commandSet, new XA0002Action());
            _commandSetSwitch.AddCommandAction(commandSet, new XA1000Action());
            _commandSetSwitch.AddCommandAction(commandSet, new XA1001Action());
            _commandSetSwitch.AddCommandAction(commandSet, new XA1002Action());
            _commandSetSwitch.AddCommandAction(commandSet, new XA1003Action());
            _commandSetSwitch.AddCommandAction(commandSet, new XA1004Action());
            _commandSetSwitch.AddCommandAction(commandSet, new XA1006Action());
            _commandSetSwitch.AddCommandAction(commandSet, new XA1008Action());

            _commandSetSwitch.AddCommandAction(commandSet, new XU0000Action(_sicsServer));
            _commandSetSwitch.AddCommandAction(commandSet, new XU0004Action());
            _commandSetSwitch.AddCommandAction(commandSet, new XU0005Action());
            _commandSetSwitch.AddCommandAction(commandSet, new XU0006Action());
            _commandSetSwitch.AddCommandAction(commandSet, new XU0014Action(_worker, functionalTestService));
            _commandSetSwitch.AddCommandAction(commandSet, new XU0015Action(_worker, functionalTestService));
            _commandSetSwitch.AddCommandAction(commandSet, new XU0016Action(_worker, functionalTestService));
            _commandSetSwitch.AddCommandAction(commandSet, new XU0017Action(_worker, functionalTestService));
            _commandSetSwitch.AddCommandAction(commandSet, new XU0019Action(_worker, functionalTestService));
            _commandSetSwitch.AddCommandAction(commandSet, new XU1000Action());
            _commandSetSwitch.AddCommandAction(commandSet, new XU1005Action());
            _commandSetSwitch.AddCommandAction(commandSet, new XU1009Action());

            _commandSetSwitch.AddCommandAction(commandSet, new XM0000Action(_sicsServer));
            // XM0001 and XM0002 get a lambda, so they read ClientPort when they run rather than
            // the port at set-up time. XM0002 also gets the worker registered as OutputWorker.
            _commandSetSwitch.AddCommandAction(commandSet, new XM0001Action(_hooveringService, () => ClientPort));
            _commandSetSwitch.AddCommandAction(commandSet, new XM0002Action(() => ClientPort, ServiceLocator.Default.GetInstance<IWorker>("OutputWorker")));
            _commandSetSwitch.AddCommandAction(commandSet, new XM0006Action());
            _commandSetSwitch.AddCommandAction(commandSet, new XM0029Action());
            _commandSetSwitch.AddCommandAction(commandSet, new XM0030Action());
            // XM0041 and XM1092 are added only when position-control devices exist. Both names are
            // also on the fixed list in _forwardingNotAllowedCommandNames.
            if (positionControlService.AvailableDevices.Any())
            {
                _commandSetSwitch.AddCommandAction(commandSet, new XM0041Action(positionControlService));
            }

            // By dosing module type: XM0052, XM0058 and XM0059 are added only for MicroPowder, and
            // XM0057 for every type except MicroLiquid.
            if (dosingModuleService.ModuleType == DosingModuleType.MicroPowder)
            {
                _commandSetSwitch.AddCommandAction(commandSet, new XM0052Action(dosingModuleService));
            }

            // XM0055 is added only when a sample changer is available.
            if (sampleChangerService.IsSampleChangerAvailable)
            {
                _commandSetSwitch.AddCommandAction(commandSet, new XM0055Action(sampleChangerService));
            }

            if (dosingModuleService.ModuleType != DosingModuleType.MicroLiquid)
            {
                _commandSetSwitch.AddCommandAction(commandSet, new XM0057Action(powderDosingHeadDataService, powderDosingTestHeadDataService, liquidDosingHeadDataService, minWeighTestHeadDataService, serviceHeadDataService));
            }

            if (dosingModuleService.ModuleType == DosingModuleType.MicroPowder)
            {
                _commandSetSwitch.AddCommandAction(commandSet, new XM0058Action(dosingModuleService, dosingLiftService, _worker));
            }

            if (dosingModuleService.ModuleType == DosingModuleType.MicroPowder)
            {
                _commandSetSwitch.AddCommandAction(commandSet, new XM0059Action(dosingProcessFactory, powderDosingTestHeadDataService, antistaticServiceReadOnly));
            }

            _commandSetSwitch.AddCommandAction(commandSet, new XM1001Action());
            _commandSetSwitch.AddCommandAction(commandSet, new XM1002Action());
            _commandSetSwitch.AddCommandAction(commandSet, new XM1003Action());
            _commandSetSwitch.AddCommandAction(commandSet, new XM1015Action());
            if (positionControlService.AvailableDevices.Any())
            {
                _commandSetSwitch.AddCommandAction(commandSet, new XM1092Action(positionControlService));
            }

            // XM1101 and XM1104 are added only when device configuration devices exist.
            if (deviceConfigurationService.AvailableDevices.Any())
            {
                _commandSetSwitch.AddCommandAction(commandSet, new XM1101Action(deviceConfigurationService));
                _commandSetSwitch.AddCommandAction(commandSet, new XM1104Action(deviceConfigurationService, transactionFactory, auditTrailService));
            }

            // The six tolerance-profile commands XM1071 to XM1076 are added only when
            // TryGetInstance found the service.
            if (toleranceProfileService != null)
            {
                _commandSetSwitch.AddCommandAction(commandSet, new XM1071Action(dlcSettings, toleranceProfileService));
                _commandSetSwitch.AddCommandAction(commandSet, new XM1072Action(toleranceProfileService));
                _commandSetSwitch.AddCommandAction(commandSet, new XM1073Action(transactionFactory, dlcSettings, toleranceProfileService));
                _commandSetSwitch.AddCommandAction(commandSet, new XM1074Action(toleranceProfileService));
                _commandSetSwitch.AddCommandAction(commandSet, new XM1075Action(dlcSettings, toleranceProfileService));
                _commandSetSwitch.AddCommandAction(commandSet, new XM1076Action(toleranceProfileService));
            }

            _commandSetSwitch.AddCommandAction(commandSet, new XM1084Action(dlcSettings));

            // XM0000, XA0000 and XU0000 are exempted from the lock that LockCommandCategories
            // places on their own categories.
            commandSet.AddLockException("XM0000", "XM");
            commandSet.AddLockException("XA0000", "XA");
            commandSet.AddLockException("XU0000", "XU");
        }

        /// <summary>
        /// The not-LFT LARS-connected set adds XP service commands. XP0400 gets the reset service
        /// and the serial RPC device named DlcDevice, and XP0600 gets SendI4 as a delegate.
        /// </summary>
        private void SetupNotLftLarsConnectedCommandSet()
        {
            var commandSet = _commandSetSwitch.GetCommandSet(MtSicsServerOperatingMode.NotLftLarsConnectedMode);
            var resetService = ServiceLocator.Default.GetInstance<IResetService>();
            var serialRpcDevice = ServiceLocator.Default.GetInstance<ISerialRpcDevice>("DlcDevice");
            _commandSetSwitch.AddCommandAction(commandSet, new XP0375Action());
            _commandSetSwitch.AddCommandAction(commandSet, new XP0379Action());
            _commandSetSwitch.AddCommandAction(commandSet, new XP0384Action());
            _commandSetSwitch.AddCommandAction(commandSet, new XP0385Action());
            _commandSetSwitch.AddCommandAction(commandSet, new XP0400Action(resetService, serialRpcDevice));
            _commandSetSwitch.AddCommandAction(commandSet, new XP0600Action(SendI4));
            // Each adjustment command gets its own ServiceAdjustmentLauncher. XP0624, XP0626 and
            // XP0628 also get true and the loadcell settings.
            _commandSetSwitch.AddCommandAction(commandSet, new XP0622Action(new ServiceAdjustmentLauncher()));
            _commandSetSwitch.AddCommandAction(commandSet, new XP0623Action(new ServiceAdjustmentLauncher()));
            var dlcSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            _commandSetSwitch.AddCommandAction(commandSet, new XP0624Action(new ServiceAdjustmentLauncher(), true, dlcSettings));
            _commandSetSwitch.AddCommandAction(commandSet, new XP0626Action(new ServiceAdjustmentLauncher(), true, dlcSettings));
            _commandSetSwitch.AddCommandAction(commandSet, new XP0628Action(new ServiceAdjustmentLauncher(), true, dlcSettings));
            _commandSetSwitch.AddCommandAction(commandSet, new XP2300Action());

            // XP0000 is exempted from the XP category lock.
            commandSet.AddLockException("XP0000", "XP");
        }

        private void SetupServiceModeAndLarsConnectedCommandSet()
        {
            // Commands for service operation while this server holds LARS; XP0700, XP0701 and
            // XP0704 also appear in _forwardingNotAllowedCommandNames.
            var commandSet = _commandSetSwitch.GetCommandSet(MtSicsServerOperatingMode.ServiceModeAndLarsConnectedMode);
            var dlcSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            _commandSetSwitch.AddCommandAction(commandSet, new XP0700Action(dlcSettings));
            _commandSetSwitch.AddCommandAction(commandSet, new XP0701Action(dlcSettings));
            var alibiMemoryService = ServiceLocator.Default.GetInstance<IAlibiMemoryService>();
            // XP0704 is added only when the alibi memory service reports hardware support; a null
            // answer counts as not supported.
            if (alibiMemoryService.IsSupportedByHardware ?? false)
            {
                _commandSetSwitch.AddCommandAction(commandSet, new XP0704Action(alibiMemoryService, _application));
            }
        }

        /// <summary>
        /// Starts a request for a LARS connection owned by this server. A second request is refused
        /// with InternalError while the forwarding strategy is not the idle one or a callback is
        /// still pending. A null callback is allowed.
        /// </summary>
        public void StartLarsConnectedMode(Action<ModeChangeApprovalResult> onModeChangeApprovalResult)
        {
            if (_sicsServer.ForwardingStrategy != _forwardingNoCommandsStrategy ||
                _startLarsConnectionOnModeChangeAction != null)
            {
                Log.Error("Another LARS connection request is pending!");
                if (onModeChangeApprovalResult != null)
                {
                    onModeChangeApprovalResult(ModeChangeApprovalResult.InternalError);
                }

                return;
            }

            _startLarsConnectionOnModeChangeAction = onModeChangeApprovalResult;
            // The flag is set before approval. The approval handler finds it still set unless a
            // disconnect cleared it in the meantime.
            _isLarsConnectionServer = true;

            var serviceModeController = ServiceLocator.Default.GetInstance<IServiceModeController>();
            // Subscribes before starting, so a notification raised during StartLarsConnectedMode
            // is still received.
            serviceModeController.ModeChangeApprovalResultNotification += OnModeChangeApprovalResultNotification;
            serviceModeController.StartLarsConnectedMode();
        }

        /// <summary>
        /// Reacts to the first StartLarsConnection notification only and unsubscribes at once. On
        /// the worker, an approval for a server that still holds the flag switches to LARS
        /// forwarding, listens to received commands and starts the inactivity countdown. Any other
        /// outcome drops the flag.
        /// </summary>
        private void OnModeChangeApprovalResultNotification(
            object sender,
            ModeChangeApprovalEventArgs modeChangeApprovalEventArgs)
        {
            if (modeChangeApprovalEventArgs.ModeChangeOperation != ModeChangeOperation.StartLarsConnection)
            {
                return;
            }

            var serviceModeController = ServiceLocator.Default.GetInstance<IServiceModeController>();
            serviceModeController.ModeChangeApprovalResultNotification -=
                OnModeChangeApprovalResultNotification;
            // The result is copied out of the event arguments before the work is queued.
            var modeChangeApprovalResult = modeChangeApprovalEventArgs.ModeChangeApprovalResult;

            _worker.DoTask(
                () =>
                {
                    if (_disposed)
                    {
                        return;
                    }

                    // An approval that arrives after the flag was cleared, for example by a
                    // disconnect, is handled like a refusal, though the callback still receives
                    // Approved.
                    if ((modeChangeApprovalResult == ModeChangeApprovalResult.Approved) && _isLarsConnectionServer)
                    {
                        _sicsServer.ForwardingStrategy = LarsForwardingStrategy;
                        _clientPort.CommandReceived += UpdateLarsInactivityTimeout;
                        // null stands for no command here; the method only re-arms the timer.
                        UpdateLarsInactivityTimeout(null);
                    }
                    else
                    {
                        _isLarsConnectionServer = false;
                    }

                    // The callback is invoked once and then cleared, which removes the pending
                    // mark that StartLarsConnectedMode checks.
                    if (_startLarsConnectionOnModeChangeAction != null)
                    {
                        _startLarsConnectionOnModeChangeAction(modeChangeApprovalResult);
                        _startLarsConnectionOnModeChangeAction = null;
                    }
                });
        }

        /// <summary>
        /// Resolves the controller through ServiceLocator rather than the injected field, as
        /// StartLarsConnectedMode does. Local state is reset once the disconnection is reported.
        /// </summary>
        public void StopLarsConnectedMode()
        {
            ServiceLocator.Default.GetInstance<IServiceModeController>().StopLarsConnectedMode();
        }

        /// <summary>
        /// Runs the disposing path and suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// A second call returns at once. With disposing false it returns without marking the
        /// object disposed. _disposed is set first, so tasks and handlers still queued on the
        /// worker return early.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (!disposing)
            {
                return;
            }

            _disposed = true;
            _xm0000RequestCommandInterceptor = null;
            // If this server held the LARS connection, the connection is stopped and hoovering
            // ended.
            if (_isLarsConnectionServer)
            {
                _serviceModeController.StopLarsConnectedMode();
                _hooveringService.StopHoovering();
            }

            if (_larsInactivityTimer != null)
            {
                _larsInactivityTimer.Dispose();
                _larsInactivityTimer = null;
            }

            // The server is unregistered before it is disposed.
            if (_sicsServer != null)
            {
                _unregisterSicsServerAction(_sicsServer);
                _sicsServer.Dispose();
                _sicsServer = null;
            }

            if (_commandSetSwitch != null)
            {
                _commandSetSwitch.Dispose();
                _commandSetSwitch = null;
            }

            // Stops received commands from re-arming the timer. The port is only released here,
            // not disposed.
            if (_clientPort != null)
            {
                _clientPort.CommandReceived -= UpdateLarsInactivityTimeout;
                _clientPort = null;
            }

            if (_standbyService != null)
            {
                _standbyService.Standby -= StandbyServiceOnStandby;
                _standbyService = null;
            }

            // Detaching the application events ends the mode updates they queue.
            if (_application != null)
            {
                _application.OperationStateChanged -= ApplicationOnOperationStateChanged;
                _application.BlockStateChanged -= ApplicationOnBlockStateChanged;
                _application.GuiUserChanged -= ApplicationGuiUserChanged;
                _application = null;
            }

            if (_serviceModeController != null)
            {
                _serviceModeController.IsLarsConnectedChanged -= ServiceModeControllerOnIsLarsConnectedChanged;
                _serviceModeController = null;
            }
        }
    }
}
