/*
 * Builds the production mtSICS command front end on top of a forwarding SICS server. For each
 * operating mode it registers a set of local command actions, and each mode decides whether any
 * other command is forwarded or answered as unknown. The constructor locks the XA, XM, XP and XU
 * command categories and fills three command sets (PowerOff, LftMode, NotLftMode). It then layers
 * those sets so each higher mode also holds the lower mode's commands, and starts in Disabled.
 * Changing OperatingMode swaps the forwarding strategy and the unknown-command reply; the default
 * strategy is built once, on first use, together with the interceptors it needs. An XM0000
 * interceptor event starts hoovering on the current client port, Disabled, PowerOff and Dispose
 * stop it, and Dispose hands the server to the unregister callback before disposing it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Communication;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Antistatic;
using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
using PRIRONOR.DaVinci.BusinessLogic.Hoovering;
using PRIRONOR.DaVinci.BusinessLogic.Inactivity;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandInterceptors;
using PRIRONOR.DaVinci.BusinessLogic.Production.CommandActions;
using PRIRONOR.DaVinci.BusinessLogic.Production.FunctionalTests;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.Reset;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.Devices.Door;
using PRIRONOR.DaVinci.Devices.Engineering;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingLift;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.DaVinci.Devices.Peripherals;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;
using PRIRONOR.Spectra.MtSics.Server.Command;

using log4net;
using I3Action = PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions.I3Action;
using I4Action = PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions.I4Action;
using I5Action = PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions.I5Action;
using XM0041Action = PRIRONOR.DaVinci.BusinessLogic.PellaLixServer.CommandActions.XM0041Action;
using XM0050Action = PRIRONOR.DaVinci.BusinessLogic.PellaLixServer.CommandActions.XM0050Action;
using XM0051Action = PRIRONOR.DaVinci.BusinessLogic.PellaLixServer.CommandActions.XM0051Action;

namespace PRIRONOR.DaVinci.BusinessLogic.Production
{
    /// <summary>
    /// This is the mtSICS server for production.
    /// It supports the commands registered per <see cref="ProductionMtSicsServerOperatingMode"/>. All other
    /// commands are forwarded.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification="Setup needs many dependencies but is not complex")]
    public class ProductionMtSicsServer : IProductionMtSicsServer
    {     
        #region Constants
        /// <summary>
        /// Mode whose command set ends up as the superset (PowerOff is merged into LftMode, then
        /// LftMode into NotLftMode), so the S-command dependencies in SetupDependentCommands are
        /// registered against it.
        /// </summary>
        private const ProductionMtSicsServerOperatingMode OperatingModeWithAllCommands =
            ProductionMtSicsServerOperatingMode.NotLftMode;
        #endregion

        #region Fields

        private static readonly ILog Log = LogManager.GetLogger(typeof(ProductionMtSicsServer));

        /// <summary>
        /// The I4 command.
        /// </summary>        
        private static readonly SicsCommand I4Command = new SicsCommand("I4", string.Empty);
        
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification = "I4 is not hungarian notation, it is the command name.")]
        private ISicsCommandAction _i4CommandAction;
        private readonly IHooveringService _hooveringService;
        private readonly IDoorService _doorService;
        private readonly IDaVinciApplication _application;
        /// <summary>
        /// Not readonly because Dispose sets it to null; SendI4 copies it to a local, and
        /// LockCommandCategories and the ClientPort setter check _disposed before using it.
        /// </summary>
        private IForwardingSicsServer _sicsServer;
        /// <summary>
        /// Single shared instance installed on every switch into Disabled or PowerOff.
        /// </summary>
        private readonly ICommandForwardingStrategy _forwardNoCommandsStrategy = new ForwardNoCommandsStrategy();
        private readonly IStandbyService _standbyService;
        private readonly IWorker _worker;
        /// <summary>
        /// Holds one command set per operating mode and the current mode itself; OperatingMode
        /// reads and writes the mode here. Set to null by Dispose.
        /// </summary>
        private SicsCommandSetSwitch<ProductionMtSicsServerOperatingMode> _commandSetSwitch;
        /// <summary>
        /// Cached so the setter can skip redundant assignments, and so the XM0001/XM0002 lambdas
        /// and XmCommandsUnlocked read the latest port.
        /// </summary>
        private IWritableSicsPort _clientPort;
        /// <summary>
        /// Kept only so Dispose can detach XmCommandsUnlocked; it is created together with the
        /// default forwarding strategy, so it stays null if the server never leaves Disabled or
        /// PowerOff.
        /// </summary>
        private XM0000RequestCommandInterceptor _xm0000RequestCommandInterceptor;
        /// <summary>
        /// Names put on the ForwardAllCommandsStrategy exclusion list in
        /// CreateDefaultCommandForwardingStrategy, in addition to the locally handled NotLftMode
        /// commands. WS is listed whether or not WsAction was registered, since the door check in
        /// SetupLftModeCommandSet does not touch this list.
        /// </summary>
        private readonly IEnumerable<string> _forwardingNotAllowedCommandNames =
            new List<string>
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
                    "XM1005",
                    "XM1006",
                    "WS"
                };

        /// <summary>
        /// Built lazily by DefaultCommandForwardingStrategy; null until the first switch into a
        /// mode other than Disabled or PowerOff.
        /// </summary>
        private ICommandForwardingStrategy _defaultCommandForwardingStrategy;
        /// <summary>
        /// Invoked once in Dispose with the server, before the server itself is disposed.
        /// </summary>
        private Action<ISicsServer> _unregisterSicsServerAction;
        /// <summary>
        /// Volatile so the write in Dispose is seen by LockCommandCategories and the ClientPort
        /// setter on any thread without a lock.
        /// </summary>
        private volatile bool _disposed;
        #endregion

        #region Construction
        /// <summary>
        /// Order matters here. The three command sets are filled before CancelableCommands is
        /// snapshotted for CAction and its interceptor, and before the sets are merged. The mode is
        /// set to Disabled only after everything is registered. Every argument goes through
        /// ThrowIfNull, so a missing dependency fails here rather than on the first command.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "hoovering")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification="Setup needs many dependencies but is not complex")]
        public ProductionMtSicsServer(IForwardingSicsServer sicsServer, IHooveringService hooveringService,
            IWorker worker, IDaVinciApplication daVinciApplication, IStandbyService standbyService,
            IDoorService doorService, Action<ISicsServer> unregisterSicsServerAction)
        {
            _sicsServer = sicsServer.ThrowIfNull("sicsServer");
            _hooveringService = hooveringService.ThrowIfNull("hooveringService");
            _worker = worker.ThrowIfNull("worker");
            _application = daVinciApplication.ThrowIfNull("daVinciApplication");
            _standbyService = standbyService.ThrowIfNull("standbyService");
            _doorService = doorService.ThrowIfNull("doorService");
            _unregisterSicsServerAction = unregisterSicsServerAction.ThrowIfNull("unregisterSicsServerAction");

            _commandSetSwitch = new SicsCommandSetSwitch<ProductionMtSicsServerOperatingMode>(sicsServer);
            // Locks the XA, XM, XP and XU categories from the start; the four lock exceptions
            // below are each category's 0000 command, the same four whose actions receive the
            // server itself.
            LockCommandCategories();
            _sicsServer.AddLockException("XA0000");
            _sicsServer.AddLockException("XM0000");
            _sicsServer.AddLockException("XP0000");
            _sicsServer.AddLockException("XU0000");

            // LftMode is filled first: it resolves most services and registers the bulk of the
            // actions, including the ones that depend on installed hardware.
            SetupLftModeCommandSet();
            SetupNotLftModeCommandSet();
            SetupPowerOffModeCommandSet();

            // CAction receives a ToArray snapshot of the cancelable commands as they stand after
            // the three setups above; anything added to CancelableCommands later is not in it.
            _commandSetSwitch.AddCommandAction(
                _commandSetSwitch.GetCommandSet(ProductionMtSicsServerOperatingMode.LftMode),
                new CAction(_commandSetSwitch.CancelableCommands.ToArray()));

            // The C request interceptor gets its own snapshot taken at the same point, so it and
            // CAction start from the same list of descriptors.
            _sicsServer.AddRequestCommandInterceptor(new CRequestCommandInterceptor(_sicsServer, _commandSetSwitch.CancelableCommands.ToArray()));
            
            // Inherite commands from lower command sets
            _commandSetSwitch.AddCommandSet2ToCommandSet1(ProductionMtSicsServerOperatingMode.LftMode, ProductionMtSicsServerOperatingMode.PowerOff);
            // Runs after the PowerOff merge, so NotLftMode also picks up PowerOff's commands
            // through LftMode; TI and ZI, registered only in NotLftMode, do not flow down to
            // LftMode.
            _commandSetSwitch.AddCommandSet2ToCommandSet1(ProductionMtSicsServerOperatingMode.NotLftMode, ProductionMtSicsServerOperatingMode.LftMode);

            // The setter returns early when the switch already reports this mode, so on its own it
            // may not install any forwarding strategy.
            OperatingMode = ProductionMtSicsServerOperatingMode.Disabled;

            // Dependencies are wired on the largest set, NotLftMode.
            SetupDependentCommands(OperatingModeWithAllCommands);
            // This explicit call guarantees a forwarding strategy and unknown-command reply for
            // Disabled even if the setter above did nothing; it installs
            // _forwardNoCommandsStrategy and does not yet build the default strategy.
            SetForwardingStrategyAndUnknownCommandResponse(OperatingMode);
        }

        /// <summary>
        /// Sends the I4 answer (the terminal serial number) to the client unasked.
        /// </summary>
        public void SendI4()
        {
            // Copied to a local because Dispose sets _sicsServer to null; the null check and the
            // send then use the same reference.
            var sicsServer = _sicsServer;
            if (sicsServer != null)
            {
                // Passes the server's TrySendCommandToClient as the send delegate, so the I4
                // answer goes to the client without a request.
                I4Action.SendAcceptResponse(sicsServer.TrySendCommandToClient);
            }
        }

        public void LockCommandCategories()
        {
            // After Dispose, _sicsServer is null, so the call becomes a no-op instead of failing.
            if (_disposed)
            {
                return;
            }
            
            // Locks by two-letter prefix; the matching 0000 lock exceptions are added once in the
            // constructor, not here, so calling this again does not repeat them.
            _sicsServer.LockCommandCategory("XA");
            _sicsServer.LockCommandCategory("XM");
            _sicsServer.LockCommandCategory("XP");
            _sicsServer.LockCommandCategory("XU");
        }

        #endregion

        #region IProductionMtSicsServer Members

        public ProductionMtSicsServerOperatingMode OperatingMode
        {
            // The switch, not this class, stores the current mode.
            get { return _commandSetSwitch.OperatingMode; }
            set
            {
                // Assigning the current mode again is ignored: hoovering is not stopped and the
                // forwarding strategy is not reapplied.
                if (_commandSetSwitch.OperatingMode != value)
                {
                    _commandSetSwitch.OperatingMode = value;
                    Log.Debug("New OperationMode is " + value);
                    switch (value)
                    {
                        // Entering Disabled or PowerOff stops hoovering; no mode change starts it
                        // again, since starting happens only through the XM0000 interceptor's
                        // XMCommandsUnlocked event.
                        case ProductionMtSicsServerOperatingMode.Disabled:
                        case ProductionMtSicsServerOperatingMode.PowerOff:
                            _hooveringService.StopHoovering();
                            break;
                    }
                    // Called after the switch holds the new mode; the first switch into LftMode or
                    // NotLftMode also builds the default strategy and registers its interceptors.
                    SetForwardingStrategyAndUnknownCommandResponse(value);
                }
            }
        }

        private void SetForwardingStrategyAndUnknownCommandResponse(ProductionMtSicsServerOperatingMode operatingMode)
        {
            switch (operatingMode)
            {
                // Disabled and PowerOff forward nothing and answer unknown commands with EL; every
                // other mode uses the default strategy and answers ES. Example: Disabled to
                // LftMode builds the default strategy; a later LftMode to PowerOff and back to
                // LftMode reuses the cached instance.
                case ProductionMtSicsServerOperatingMode.Disabled:
                case ProductionMtSicsServerOperatingMode.PowerOff:
                    _sicsServer.ForwardingStrategy = _forwardNoCommandsStrategy;
                    _sicsServer.UnknownCommandResponse = "EL";
                    break;
                default:
                    // Going through the property rather than the field makes the first use create
                    // and cache the strategy.
                    _sicsServer.ForwardingStrategy = DefaultCommandForwardingStrategy;
                    _sicsServer.UnknownCommandResponse = "ES";
                    break;
            }
        }

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public IWritableSicsPort ClientPort
        {
            get
            {
                return _clientPort;
            }

            set
            {
                // After Dispose a new port is rejected with ObjectDisposedException, while the
                // getter still returns the last value, which Dispose has set to null.
                if (_disposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                // Reference comparison: only a different port object is pushed to the server;
                // setting the same instance twice, or null twice, does nothing.
                if (!ReferenceEquals(_clientPort, value))
                {
                    _clientPort = value;
                    _sicsServer.ClientPort = _clientPort;
                }
            }
        }

        #endregion
        /// <summary>
        /// Resolves its services from ServiceLocator.Default and registers the LftMode actions.
        /// GetInstance is used for required services, while the four TryGetInstance results are
        /// passed on as they are, and only sampleChangerService is null-checked here. Many
        /// registrations depend on the hardware seen at construction time, and this runs only from
        /// the constructor, so hardware that appears later does not add its commands.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification="Setup needs many dependencies but is not complex")]
        private void SetupLftModeCommandSet()
        {
            ILoadcell loadcell = ServiceLocator.Default.GetInstance<ILoadcell>();    
            ILoadcellSettings loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            CommandSet lftCommandSet = _commandSetSwitch.GetCommandSet(ProductionMtSicsServerOperatingMode.LftMode);
            IRemoteWeighingService remoteWeighingService = ServiceLocator.Default.GetInstance<IRemoteWeighingService>();
            IWeighingService weighingService = ServiceLocator.Default.GetInstance<IWeighingService>();
            IFunctionalTestService functionalTestService = ServiceLocator.Default.GetInstance<IFunctionalTestService>();
            ILockTransactionScopeFactory transactionScopeFactory = ServiceLocator.Default.GetInstance<ILockTransactionScopeFactory>();
            IPermissionService permissionService = ServiceLocator.Default.GetInstance<IPermissionService>();
            IAuditTrailService auditTrailService = ServiceLocator.Default.GetInstance<IAuditTrailService>();
            IWeighingTaskApplicationFacade weighingApplication = ServiceLocator.Default.GetInstance<IWeighingTaskApplicationFacade>();
            IDateTimeAccess dateTimeAccess = ServiceLocator.Default.GetInstance<IDateTimeAccess>();
            IResetService resetService = ServiceLocator.Default.GetInstance<IResetService>();
            // Looked up by the name DlcDevice; its Disabled flag gates M21, and it is also passed
            // to XP0400.
            ISerialRpcDevice dosingLiftDevice = ServiceLocator.Default.GetInstance<ISerialRpcDevice>("DlcDevice");
            IWeighingMethodService weighingMethodService = ServiceLocator.Default.GetInstance<IWeighingMethodService>();
            IDosingModuleService dosingModuleService = ServiceLocator.Default.GetInstance<IDosingModuleService>();
            IDosingProcessFactory dosingProcessFactory = ServiceLocator.Default.GetInstance<IDosingProcessFactory>();
            IPowderDosingHeadDataService powderDosingHeadService = ServiceLocator.Default.GetInstance<IPowderDosingHeadDataService>();
            IPowderDosingTestHeadDataService powderDosingTestHeadDataService = ServiceLocator.Default.GetInstance<IPowderDosingTestHeadDataService>();
            ILiquidDosingHeadDataService liquidDosingHeadDataService = ServiceLocator.Default.GetInstance<ILiquidDosingHeadDataService>();
            IMinWeighTestHeadDataService minWeighTestHeadDataService = ServiceLocator.Default.GetInstance<IMinWeighTestHeadDataService>();
            IServiceHeadDataService serviceHeadDataService = ServiceLocator.Default.GetInstance<IServiceHeadDataService>();
            ILiquidControlService liquidControlService = ServiceLocator.Default.GetInstance<ILiquidControlService>();
            IPositionControlService positionControlService = ServiceLocator.Default.GetInstance<IPositionControlService>();
            IPwmControlService pwmControlService = ServiceLocator.Default.GetInstance<IPwmControlService>();
            IRotationalSpeedControlService rotationalSpeedControlService = ServiceLocator.Default.GetInstance<IRotationalSpeedControlService>();
            IDeviceService deviceService = ServiceLocator.Default.GetInstance<IDeviceService>();
            IPeripheralManager peripheralManager = ServiceLocator.Default.GetInstance<IPeripheralManager>();
            IDosingLiftService dosingLiftService = ServiceLocator.Default.GetInstance<IDosingLiftService>();
            IDeviceConfigurationService deviceConfigurationService = ServiceLocator.Default.GetInstance<IDeviceConfigurationService>();
            ISampleChangerService sampleChangerService;
            // Optional services: the TryGetInstance return values are ignored, and the results go
            // straight into I14, Dat, Dati and Tim.
            ServiceLocator.Default.TryGetInstance(out sampleChangerService);
            IResourceManager<IAntistaticService> antistaticService;
            ServiceLocator.Default.TryGetInstance(out antistaticService);
            IDateTimeMonitor dateAndTimeMonitor;
            ServiceLocator.Default.TryGetInstance(out dateAndTimeMonitor);
            IDateTimeService dateTimeService;
            ServiceLocator.Default.TryGetInstance(out dateTimeService);
            
            // I0 lists the server's commands; it is also one of the fallback names left
            // forwardable, and an I0 response interceptor is added with the default strategy.
            _commandSetSwitch.AddCommandAction(
                lftCommandSet,
                new CommandListAction(_sicsServer, new SicsCommandDescriptor("I0", 0), string.Empty));
            _commandSetSwitch.AddCommandAction(lftCommandSet, new I3Action());
            _i4CommandAction = new I4Action();
            _commandSetSwitch.AddCommandAction(lftCommandSet, _i4CommandAction);
            _commandSetSwitch.AddCommandAction(lftCommandSet, new I5Action());
            var i10 = new I10Action(transactionScopeFactory, permissionService, auditTrailService);
            _commandSetSwitch.AddCommandAction(lftCommandSet, i10);
            _commandSetSwitch.AddCommandAction(lftCommandSet, new I11Action());
            _commandSetSwitch.AddCommandAction(lftCommandSet, new I14Action(sampleChangerService, antistaticService, peripheralManager, deviceConfigurationService));
            _commandSetSwitch.AddCommandAction(lftCommandSet, new DatAction(dateTimeService, dateAndTimeMonitor, dateTimeAccess, auditTrailService, permissionService));
            _commandSetSwitch.AddCommandAction(lftCommandSet, new DatiAction(dateTimeService, dateAndTimeMonitor, dateTimeAccess, auditTrailService, permissionService));
            _commandSetSwitch.AddCommandAction(lftCommandSet, new M01Action(loadcellSettings, _application));
            _commandSetSwitch.AddCommandAction(lftCommandSet, new M02Action(loadcellSettings, _application));
            _commandSetSwitch.AddCommandAction(lftCommandSet, new M03Action(loadcellSettings, _application));
            
            // M21 is registered only when the dosing lift device is not disabled.
            if (!dosingLiftDevice.Disabled)
            { 
                _commandSetSwitch.AddCommandAction(lftCommandSet, new M21Action(loadcell, loadcellSettings, weighingApplication, permissionService, weighingMethodService));
            }
            
            _commandSetSwitch.AddCommandAction(lftCommandSet, new M29Action(loadcellSettings, _application));
            _commandSetSwitch.AddCommandAction(lftCommandSet, new M80Action());
            // S uses sStrategy, SR gets its own EnvironmentAwareHostResultStrategy instance rather
            // than sharing it, and SU uses the main-result variant.
            var sStrategy = new EnvironmentAwareHostResultStrategy(remoteWeighingService);
            _commandSetSwitch.AddCommandAction(lftCommandSet, new SAction(sStrategy, remoteWeighingService, loadcellSettings));
            _commandSetSwitch.AddCommandAction(lftCommandSet, new SIAction(remoteWeighingService));
            _commandSetSwitch.AddCommandAction(lftCommandSet, new SRAction(new EnvironmentAwareHostResultStrategy(remoteWeighingService), remoteWeighingService, loadcellSettings, loadcell));
            _commandSetSwitch.AddCommandAction(lftCommandSet, new SIRAction(remoteWeighingService));
            var sUStrategy = new EnvironmentAwareMainResultStrategy(remoteWeighingService);
            _commandSetSwitch.AddCommandAction(lftCommandSet, new SUAction(sUStrategy, remoteWeighingService, loadcellSettings));
            _commandSetSwitch.AddCommandAction(lftCommandSet, new SIUAction(remoteWeighingService));
            // T, TAC, Z and the NotLftMode TI/ZI actions each get a fresh environment-aware
            // strategy built from the same weighing application and remote weighing service.
            _commandSetSwitch.AddCommandAction(lftCommandSet, new TAction(new EnvironmentAwareTareStrategy(weighingApplication, remoteWeighingService), remoteWeighingService, weighingService));
            _commandSetSwitch.AddCommandAction(lftCommandSet, new TAAction(weighingApplication, remoteWeighingService));
            _commandSetSwitch.AddCommandAction(lftCommandSet, new TACAction(new EnvironmentAwareTareStrategy(weighingApplication, remoteWeighingService)));
            _commandSetSwitch.AddCommandAction(lftCommandSet, new TimAction(dateTimeService, dateAndTimeMonitor, dateTimeAccess, auditTrailService, permissionService));

            // WS is handled locally only when at least one door exists; its name is on the
            // forwarding exclusion list either way.
            if (_doorService.AvailableDoors.Any())
            {
                _commandSetSwitch.AddCommandAction(lftCommandSet, new WsAction(_doorService));
            }

            _commandSetSwitch.AddCommandAction(lftCommandSet, new ZAction(new EnvironmentAwareZeroStrategy(weighingApplication, remoteWeighingService), remoteWeighingService, weighingService));


            // MANUFACTURING OPERATION SIMULATION
            // Supported Sics Commands

            _commandSetSwitch.AddCommandAction(lftCommandSet, new XP0375Action());
            _commandSetSwitch.AddCommandAction(lftCommandSet, new XP0379Action());
            _commandSetSwitch.AddCommandAction(lftCommandSet, new XP0384Action());
            _commandSetSwitch.AddCommandAction(lftCommandSet, new XP0385Action());
            _commandSetSwitch.AddCommandAction(lftCommandSet, new XP0400Action(resetService, dosingLiftDevice));
            // XP0000, XA0000, XM0000 and XU0000 receive the server itself; they are the four
            // commands registered as lock exceptions in the constructor.
            _commandSetSwitch.AddCommandAction(lftCommandSet, new XP0000Action(_sicsServer));
            _commandSetSwitch.AddCommandAction(lftCommandSet, new XP0622Action(new ServiceAdjustmentLauncher()));
            _commandSetSwitch.AddCommandAction(lftCommandSet, new XP0623Action(new ServiceAdjustmentLauncher()));
            // XP0624, XP0626 and XP0628 each get their own ServiceAdjustmentLauncher with the same
            // false flag and the loadcell settings.
            _commandSetSwitch.AddCommandAction(lftCommandSet, new XP0624Action(new ServiceAdjustmentLauncher(), false, loadcellSettings));
            _commandSetSwitch.AddCommandAction(lftCommandSet, new XP0626Action(new ServiceAdjustmentLauncher(), false, loadcellSettings));
            _commandSetSwitch.AddCommandAction(lftCommandSet, new XP0628Action(new ServiceAdjustmentLauncher(), false, loadcellSettings));
            _commandSetSwitch.AddCommandAction(lftCommandSet, new XP0700Action(loadcellSettings));
            _commandSetSwitch.AddCommandAction(lftCommandSet, new XP0701Action(loadcellSettings));

            // MONITORING MODE 

            _commandSetSwitch.AddCommandAction(lftCommandSet, new XA0000Action(_sicsServer));
            _commandSetSwitch.AddCommandAction(lftCommandSet, new XA0001Action());
            _commandSetSwitch.AddCommandAction(lftCommandSet, new XA0002Action());
            _commandSetSwitch.AddCommandAction(lftCommandSet, new XA1000Action());
            _commandSetSwitch.AddCommandAction(lftCommandSet, new XA1001Action());
            _commandSetSwitch.AddCommandAction(lftCommandSet, new XA1002Action());
            _commandSetSwitch.AddCommandAction(lftCommandSet, new XA1003Action());
            _commandSetSwitch.AddCommandAction(lftCommandSet, new XA1004Action());
            _commandSetSwitch.AddCommandAction(lftCommandSet, new XA1006Action());
            _commandSetSwitch.AddCommandAction(lftCommandSet, new XA1008Action());

            // SERVICE MODE
            // Supported Sics Commands

            _commandSetSwitch.AddCommandAction(lftCommandSet, new XM0000Action(_sicsServer));
            // XM0001 and XM0002 get a lambda instead of the port, so they read ClientPort when
            // they run; at this point in the constructor no port has been set yet.
            _commandSetSwitch.AddCommandAction(lftCommandSet, new XM0001Action(_hooveringService, () => ClientPort));
            // XM0002 uses the worker registered under the name OutputWorker, not the injected
            // _worker.
            _commandSetSwitch.AddCommandAction(lftCommandSet, new XM0002Action(() => ClientPort, ServiceLocator.Default.GetInstance<IWorker>("OutputWorker")));
            _commandSetSwitch.AddCommandAction(lftCommandSet, new XM0006Action());
            _commandSetSwitch.AddCommandAction(lftCommandSet, new XM0024Action(deviceService));
            _commandSetSwitch.AddCommandAction(lftCommandSet, new XM1001Action());
            _commandSetSwitch.AddCommandAction(lftCommandSet, new XM1002Action());
            _commandSetSwitch.AddCommandAction(lftCommandSet, new XM1003Action());
            _commandSetSwitch.AddCommandAction(lftCommandSet, new XM1015Action());

            // Any position control device gates XM0041 here and XM1092 below; XM1101 and XM1104
            // further require the Window device in particular.
            if (positionControlService.AvailableDevices.Any())
            {
                _commandSetSwitch.AddCommandAction(lftCommandSet, new XM0041Action(positionControlService));
            }

            // If we got a Dosing Module we register additional actions
            if (dosingModuleService.ModuleType != DosingModuleType.NONE)
            {
                // XM0050, XM0051 and XM0056 require a dosing module type other than NONE; the ZZ
                // actions further down are gated by IsAvailable instead, which is a separate
                // check.
                _commandSetSwitch.AddCommandAction(lftCommandSet, new XM0050Action(liquidControlService));
                _commandSetSwitch.AddCommandAction(lftCommandSet, new XM0051Action(liquidControlService));
            }

            if (rotationalSpeedControlService.AvailableDevices.Any())
            {
                _commandSetSwitch.AddCommandAction(lftCommandSet, new XM0053Action(rotationalSpeedControlService));
                _commandSetSwitch.AddCommandAction(lftCommandSet, new XM0054Action(rotationalSpeedControlService));
            }

            // sampleChangerService may be null because it came from TryGetInstance; the && keeps
            // IsSampleChangerAvailable from being read on null.
            if (sampleChangerService != null && sampleChangerService.IsSampleChangerAvailable)
            {
                _commandSetSwitch.AddCommandAction(lftCommandSet, new XM0055Action(sampleChangerService));
            }
            
            if (dosingModuleService.ModuleType != DosingModuleType.NONE)
            {
                _commandSetSwitch.AddCommandAction(lftCommandSet, new XM0056Action(dosingProcessFactory, powderDosingHeadService, 
                    liquidDosingHeadDataService, dosingLiftService));
            }

            // XM0057 is registered unconditionally, unlike XM0056.
            _commandSetSwitch.AddCommandAction(lftCommandSet, new XM0057Action(powderDosingHeadService, 
                powderDosingTestHeadDataService, liquidDosingHeadDataService, minWeighTestHeadDataService, serviceHeadDataService));

            if (pwmControlService.AvailableDevices.Any())
            {
                _commandSetSwitch.AddCommandAction(lftCommandSet, new XM1038Action(pwmControlService));
            }

            if (positionControlService.AvailableDevices.Any())
            {
                _commandSetSwitch.AddCommandAction(lftCommandSet, new XM1092Action(positionControlService));
            }

            // UPDATE MODE

            _commandSetSwitch.AddCommandAction(lftCommandSet, new XU0000Action(_sicsServer));
            _commandSetSwitch.AddCommandAction(lftCommandSet, new XU0004Action());
            _commandSetSwitch.AddCommandAction(lftCommandSet, new XU0005Action());
            _commandSetSwitch.AddCommandAction(lftCommandSet, new XU0006Action());
            // XU0013 to XU0019 share the injected _worker and the functional test service; XU0013
            // also gets the application.
            _commandSetSwitch.AddCommandAction(lftCommandSet, new XU0013Action(_application, _worker, functionalTestService));
            _commandSetSwitch.AddCommandAction(lftCommandSet, new XU0014Action(_worker, functionalTestService));
            _commandSetSwitch.AddCommandAction(lftCommandSet, new XU0015Action(_worker, functionalTestService));
            _commandSetSwitch.AddCommandAction(lftCommandSet, new XU0016Action(_worker, functionalTestService));
            _commandSetSwitch.AddCommandAction(lftCommandSet, new XU0017Action(_worker, functionalTestService));
            _commandSetSwitch.AddCommandAction(lftCommandSet, new XU0019Action(_worker, functionalTestService));
            _commandSetSwitch.AddCommandAction(lftCommandSet, new XU1000Action());
            _commandSetSwitch.AddCommandAction(lftCommandSet, new XU1005Action());
            _commandSetSwitch.AddCommandAction(lftCommandSet, new XU2000Action());
            _commandSetSwitch.AddCommandAction(lftCommandSet, new XU2001Action());
            _commandSetSwitch.AddCommandAction(lftCommandSet, new XU2002Action());

            // ZZ316 also gets _worker, and ZZ318 gets the powder dosing head service instead of
            // the dosing module service.
            if (dosingModuleService.IsAvailable)
            {
                _commandSetSwitch.AddCommandAction(lftCommandSet, new ZZ315Action(dosingModuleService));
                _commandSetSwitch.AddCommandAction(lftCommandSet, new ZZ316Action(_worker, dosingModuleService));
                _commandSetSwitch.AddCommandAction(lftCommandSet, new ZZ317Action(dosingModuleService));
                _commandSetSwitch.AddCommandAction(lftCommandSet, new ZZ318Action(powderDosingHeadService));
                _commandSetSwitch.AddCommandAction(lftCommandSet, new ZZ400Action(dosingModuleService));
                _commandSetSwitch.AddCommandAction(lftCommandSet, new ZZ401Action(dosingModuleService));
            }

            // Contains checks for the Window device specifically, not merely for any position
            // control device.
            if (positionControlService.AvailableDevices.Contains(PositionControlDevice.Window))
            {
                _commandSetSwitch.AddCommandAction(lftCommandSet, new XM1101Action(deviceConfigurationService));
                _commandSetSwitch.AddCommandAction(lftCommandSet, new XM1104Action(deviceConfigurationService, transactionScopeFactory, auditTrailService));
            }
        }

        /// <summary>
        /// TI and ZI exist only in NotLftMode; merging runs only upward, from PowerOff to LftMode
        /// to NotLftMode, so LftMode never receives them.
        /// </summary>
        private void SetupNotLftModeCommandSet()
        {
            CommandSet commandSet = _commandSetSwitch.GetCommandSet(ProductionMtSicsServerOperatingMode.NotLftMode);
            var weighingApplication = ServiceLocator.Default.GetInstance<IWeighingTaskApplicationFacade>();
            var remoteWeighingService = ServiceLocator.Default.GetInstance<IRemoteWeighingService>();
            _commandSetSwitch.AddCommandAction(
                commandSet,
                new TIAction(new EnvironmentAwareTareStrategy(weighingApplication, remoteWeighingService)));
            _commandSetSwitch.AddCommandAction(
                commandSet,
                new ZIAction(new EnvironmentAwareZeroStrategy(weighingApplication, remoteWeighingService)));
        }

        private void SetupPowerOffModeCommandSet()
        {
            // PowerOff is the base set: its PWR and @ actions are merged into LftMode and, through
            // it, into NotLftMode.
            CommandSet commandSet = _commandSetSwitch.GetCommandSet(ProductionMtSicsServerOperatingMode.PowerOff);
            var pwrAction = new PwrAction();
            // Pwr gets the cancelable-command snapshot as it stands now, after the LftMode and
            // NotLftMode setups that the constructor runs earlier.
            pwrAction.RegisterDependentCommands(_commandSetSwitch.CancelableCommands.ToArray());
            _commandSetSwitch.AddCommandAction(commandSet, pwrAction);

            // The @ action receives this instance and the standby service along with its own
            // snapshot; its request interceptor is added to the server immediately, unlike the
            // interceptors tied to the default strategy.
            var atSignAction = new AtSignAction(this, _standbyService, _commandSetSwitch.CancelableCommands.ToArray());
            _commandSetSwitch.AddCommandAction(commandSet, atSignAction);
            _sicsServer.AddRequestCommandInterceptor(new AtSignRequestCommandInterceptor(_sicsServer, atSignAction, _application));
        }

        /// <summary>
        /// Worked example: sStandards is [SIR, SR]. SI, SIU, S and SU each get both as
        /// dependencies. The loop then gives SIR the dependency [SR] and SR the dependency [SIR],
        /// so no command depends on itself. Everything is registered only for the given mode.
        /// </summary>
        private void SetupDependentCommands(ProductionMtSicsServerOperatingMode operationMode)
        {
            var sStandards = new[]
                {
                    SIRAction.CommandDescriptor,
                    SRAction.CommandDescriptor
                };
            _commandSetSwitch.SetupCommandDependencies(operationMode, SIAction.CommandDescriptor, sStandards);
            _commandSetSwitch.SetupCommandDependencies(operationMode, SIUAction.CommandDescriptor, sStandards);
            _commandSetSwitch.SetupCommandDependencies(operationMode, SAction.CommandDescriptor, sStandards);
            _commandSetSwitch.SetupCommandDependencies(operationMode, SUAction.CommandDescriptor, sStandards);
            
            foreach (var sStandard in sStandards)
            {
                // Except compares descriptors with their default equality; with two standards each
                // iteration yields a one-element array.
                var otherSStandards = sStandards.Except(new[] { sStandard }).ToArray();
                _commandSetSwitch.SetupCommandDependencies(operationMode, sStandard, otherSStandards);
            }
        }

        /// <summary>
        /// Creation also registers interceptors on the server, so building the strategy twice would
        /// add them twice; the ?? assignment makes later reads return the cached instance.
        /// </summary>
        private ICommandForwardingStrategy DefaultCommandForwardingStrategy
        {
            get { return _defaultCommandForwardingStrategy ?? (_defaultCommandForwardingStrategy = CreateDefaultCommandForwardingStrategy()); }
        }

        private ICommandForwardingStrategy CreateDefaultCommandForwardingStrategy()
        {
            var loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            // Fallback names: I0, C, @, XM0000 and XP0000 are kept off the exclusion list, so they
            // stay forwardable even though NotLftMode also handles them locally.
            string[] fallbackCommandActionNames = 
                new[]
                    {
                        "I0", 
                        CAction.CommandDescriptor.CommandName,  
                        AtSignAction.CommandDescriptor.CommandName, 
                        XM0000Action.XM0000Descriptor.CommandName, 
                        XP0000Action.XP0000Descriptor.CommandName 
                    };
            // One XP0304 response interceptor instance is shared: it is handed to the XP0304
            // request interceptor and also registered as a response interceptor.
            var xp0304ResponseCommandInterceptor = new XP0304ResponseCommandInterceptor(loadcellSettings);
            _sicsServer.AddRequestCommandInterceptor(new XP0000RequestCommandInterceptor(_sicsServer));
            _xm0000RequestCommandInterceptor = new XM0000RequestCommandInterceptor(_sicsServer);
            // Subscribed before the interceptor is added to the server; Dispose unsubscribes
            // through the stored field.
            _xm0000RequestCommandInterceptor.XMCommandsUnlocked += XmCommandsUnlocked;
            _sicsServer.AddRequestCommandInterceptor(_xm0000RequestCommandInterceptor);
            _sicsServer.AddRequestCommandInterceptor(
                new XP0304RequestCommandInterceptor(_sicsServer, xp0304ResponseCommandInterceptor));
            // These response interceptors match three of the fallback commands that remain
            // forwardable: I0, XM0000 and XP0000.
            _sicsServer.AddResponseCommandInterceptor(new I0ResponseCommandInterceptor(_sicsServer));
            _sicsServer.AddResponseCommandInterceptor(new XM0000ResponseCommandInterceptor(_sicsServer));
            _sicsServer.AddResponseCommandInterceptor(new XP0000ResponseCommandInterceptor(_sicsServer));
            _sicsServer.AddResponseCommandInterceptor(xp0304ResponseCommandInterceptor);
            // Exclusion list = the fixed not-allowed names plus every NotLftMode command name
            // except the fallbacks. Example: S is handled locally and is not a fallback, so it is
            // excluded; I0 is a fallback, so it is not. Concat and Where are deferred LINQ, so the
            // command set's names are read when the strategy enumerates the sequence, not here.
            return
                new ForwardAllCommandsStrategy(
                    _forwardingNotAllowedCommandNames.Concat(
                        _commandSetSwitch.GetCommandSet(ProductionMtSicsServerOperatingMode.NotLftMode).CommandNames.
                            Where(commandName => !fallbackCommandActionNames.Contains(commandName))));
        }

        /// <summary>
        /// Starts hoovering on the port held at that moment, which is null if no client port has
        /// been set, and only logs the outcome; a failed start is not retried.
        /// </summary>
        private void XmCommandsUnlocked(object sender, EventArgs e) 
        {
            if (_hooveringService.StartHoovering(_clientPort))
            {
                Log.Info("Hoover service started.");
            }
            else
            {
                Log.Warn("Start hoover service failed.");
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // A second call does nothing. _disposed is set inside the disposing branch before
            // cleanup begins, so members that check it already stop working while cleanup runs.
            if (!_disposed)
            {
                if (disposing)
                {
                    // Dispose managed resources
                    
                    _disposed = true;

                    if (null != _xm0000RequestCommandInterceptor)
                    {
                        // Detaching the handler keeps the interceptor from starting hoovering
                        // through this instance after disposal.
                        _xm0000RequestCommandInterceptor.XMCommandsUnlocked -= XmCommandsUnlocked;
                        _xm0000RequestCommandInterceptor = null;
                    }

                    if (null != _sicsServer)
                    {
                        // The unregister callback receives the server while it is still
                        // undisposed; the field is then set to null, which SendI4's null check
                        // relies on.
                        _unregisterSicsServerAction(_sicsServer);
                        _sicsServer.Dispose();
                        _sicsServer = null;
                    }

                    if (null != _commandSetSwitch)
                    {
                        // The switch is disposed after the server it was built on.
                        _commandSetSwitch.Dispose();
                        _commandSetSwitch = null;
                    }
                        
                    // Hoovering is stopped even if XmCommandsUnlocked never started it.
                    _hooveringService.StopHoovering();
                    _clientPort = null; // Precautionary measure to unset the property in order to make sure that no callbacks are commited after Dispose
                }

                // No unmanaged resources to dispose
            }
        }
    }
}
