namespace PRIRONOR.DaVinci.BusinessLogic.ProductionTerminal
{
    using System;

    using System.Collections.Generic;

    using System.Diagnostics.CodeAnalysis;

    using System.Linq;

    using PRIRONOR.DaVinci.Base.Helpers;

    using PRIRONOR.DaVinci.Base.Ioc;

    using PRIRONOR.DaVinci.BusinessLogic.Reset;

    using PRIRONOR.DaVinci.BusinessLogic.Communication;

    using PRIRONOR.DaVinci.BusinessLogic.Loadcell;

    using PRIRONOR.DaVinci.BusinessLogic.Antistatic;

    using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer;

    using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions;

    using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions.Adjustment;

    using DaVinci.BusinessLogic.MtSicsServer.CommandInterceptors;

    using PRIRONOR.DaVinci.BusinessLogic.ProductionTerminal.CommandActions;

    using PRIRONOR.DaVinci.Devices.SerialRpcDevice;

    using PRIRONOR.DaVinci.Base.ResourceManagement;

    using PRIRONOR.DaVinci.Devices.Loadcell;

    using PRIRONOR.DaVinci.Devices.Door;

    using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;

    using PRIRONOR.DaVinci.Devices.Engineering;

    using PRIRONOR.Spectra.BaseFramework;

    using PRIRONOR.Spectra.Communication.Serial;

    using PRIRONOR.Spectra.MtSics.Core;

    using PRIRONOR.Spectra.MtSics.Server;

    using PRIRONOR.Spectra.MtSics.Server.Command;
    using KAction = PRIRONOR.DaVinci.BusinessLogic.ProductionTerminal.CommandActions.KAction;

    /// <summary>

    /// The <see cref="ProductionSicsServer"/> class.

    /// </summary>

    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class ProductionSicsServer : IDisposable

    {
        #region Static Fields



        // Note: I4 not registered is okay, since this is only used as response of I4 requests and never sent from the host/client.

        private static readonly SicsCommand I4Command = new SicsCommand("I4", string.Empty);




        // ReSharper disable once FieldNameNotMatchingTypeName

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "The exposed interface only contains getters.")]

        public static readonly ISerialPortConfig ProductionSerialConfig =

            new SerialPortConfig { Baudrate = 9600, DataBits = 8, StopBits = System.IO.Ports.StopBits.One, Parity = System.IO.Ports.Parity.None, Handshake = System.IO.Ports.Handshake.XOnXOff, NewLine = "\r\n" };

        #endregion

        #region Fields
        private readonly List<IDisposable> _disposables = new List<IDisposable>();

        /// <summary>
        /// Filled only through AddCommandAction; copied to arrays for CAction and the C
        /// interceptor.
        /// </summary>
        private readonly List<ICancelableSicsCommandAction> _cancelableCommands = new List<ICancelableSicsCommandAction>();

        // Note: This will screw up the round-trip forwarding calculation, so these commands must be forwarded over a round-trip-controlled server.

        // Note: SDT8 might be allowed to forward later, but for us, we'll treat it as disabled/not-allowed to do this.

        private readonly IEnumerable<string> _forwardingNotAllowedCommandNames = new List<string> { "COM", "R01", "ROUTE", "I2", "M34", "XP3100", "XP3102", "XP3103", "XP3104", "XP3108", "XP3109", "WS" };




        /// <summary>
        /// Not readonly because Dispose sets it to null.
        /// </summary>
        private IForwardingSicsServer _sicsServer;
        private readonly Action<ISicsServer> _unregisterSicsServerAction;

        // ReSharper disable once NotAccessedField.Local
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification = "I4 is not hungarian notation, it is the command name.")]
        private readonly I4Action _i4CommandAction;

        private bool _disposed;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ProductionSicsServer"/> class.
        /// </summary>

        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        public ProductionSicsServer(IForwardingSicsServer sicsServer, IAis ais, IDoorService doorService, Action<ISicsServer> unregisterSicsServerAction, IDeviceService deviceService)
        {
            // All arguments are checked before any server call, so a null argument leaves the
            // server unchanged.
            ParameterHelper.ThrowIfNull(sicsServer, "sicsServer");

            ParameterHelper.ThrowIfNull(ais, "ais");

            this._sicsServer = sicsServer;

            // Checked here because AvailableDoors is read further down.
            ParameterHelper.ThrowIfNull(doorService, "doorService");

            this._unregisterSicsServerAction = unregisterSicsServerAction.ThrowIfNull("unregisterSicsServerAction");

            // Only checked; the service itself is used later by XM0024Action.
            deviceService.ThrowIfNull("deviceService");

            // Lock terminal SICS categories
            _sicsServer.LockCommandCategory("XA");
            // Locking whole categories blocks every XA, XM, XP and XU command until
            // UnlockCommandCategory is called.
            _sicsServer.LockCommandCategory("XM");
            _sicsServer.LockCommandCategory("XP");
            _sicsServer.LockCommandCategory("XU");

            // Exceptions
            _sicsServer.AddLockException("XA0000");
            // The x0000 command of each locked category stays usable while the rest of its
            // category is locked.
            _sicsServer.AddLockException("XM0000");
            _sicsServer.AddLockException("XP0000");
            _sicsServer.AddLockException("XU0000");




            // The XM0000 and XP0000 commands get both a request and a response interceptor.
            this._sicsServer.AddRequestCommandInterceptor(new XM0000RequestCommandInterceptor(_sicsServer));

            this._sicsServer.AddRequestCommandInterceptor(new XP0000RequestCommandInterceptor(_sicsServer));



            // I0 gets only a response interceptor.
            this._sicsServer.AddResponseCommandInterceptor(new I0ResponseCommandInterceptor(_sicsServer));

            this._sicsServer.AddResponseCommandInterceptor(new XM0000ResponseCommandInterceptor(_sicsServer));

            this._sicsServer.AddResponseCommandInterceptor(new XP0000ResponseCommandInterceptor(_sicsServer));




            // Make sure the following actions are INDEPENDENT of Engineering Mode to ensure they function properly no matter which mode is used!

            // ISO SICS

            // Note: We are compliant with SICS version 3.10 (even though R01 only offers up to version 3.03).

            var actions =

                new ISicsCommandAction[]

                    {

                     new CommandListAction(this._sicsServer, new SicsCommandDescriptor("I0", 0), string.Empty), // Note: This does NOT have a handler, but registers for callbacks.


                     new XP0000Action(_sicsServer),

                     new XM0000Action(_sicsServer),                    
                     };




            // These first actions stay in the array because their descriptors are excluded from
            // the list built further down.
            foreach (var action in actions)

            {

                AddCommandAction(action);

            }




            var loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();

            var loadcell = ServiceLocator.Default.GetInstance<ILoadcell>();

            var remoteWeighingService = ServiceLocator.Default.GetInstance<IBasicRemoteWeighingService>();

            var weighingService = ServiceLocator.Default.GetInstance<IWeighingService>();

            ISampleChangerService sampleChangerService;

            // The TryGetInstance result is not checked, so I14Action must cope with whatever value
            // is left here, as it must with its two null arguments.
            ServiceLocator.Default.TryGetInstance(out sampleChangerService);




            // Note: Sets only zero of balance!

            // Make sure an antistatic service is installed before adding it.

            IResourceManager<IAntistaticService> antistaticResourceManager;

            // Optional as well; passed to I14Action unchecked.
            ServiceLocator.Default.TryGetInstance(out antistaticResourceManager);

            _i4CommandAction = new I4Action();

            AddCommandAction(_i4CommandAction); // Note: This is the auto-printing command, so we cannot merge it (execute after "=).

            AddCommandAction(new I14Action(sampleChangerService, antistaticResourceManager, null, null));




            // Note: This set of commands and responses must match the commands and responses that are reported in the ResourceAccessSettings (they are used to check who is allowed to access the response of the command).

            var sAction =

                new SAction(

                    new HostResultStrategy(remoteWeighingService),

                    remoteWeighingService,

                    loadcellSettings);




            // Note: P command aborts the dynamic command anyway.

            var siAction =

                new SIAction(remoteWeighingService);

            // Note: Use default comparison engines, different to R02.

            var srAction =

                new SRAction(

                    new HostResultStrategy(remoteWeighingService),

                    remoteWeighingService,

                    loadcellSettings,

                    loadcell);




            var siRAction =

                new SIRAction(remoteWeighingService);




            var suAction =

                new SUAction(

                    new MainResultStrategy(remoteWeighingService),

                    remoteWeighingService,

                    loadcellSettings);




            var siuAction =

                new SIUAction(remoteWeighingService);

            // NOTE: Must be merged first!

            AddCommandAction(sAction);

            AddCommandAction(siAction);

            AddCommandAction(srAction);

            AddCommandAction(siRAction);

            AddCommandAction(suAction);

            AddCommandAction(siuAction);

            // Dependents are wired only after all six actions exist, since each refers to the
            // others. SI and SIU list all four of S, SR, SIR and SU, while neither SI nor SIU is
            // registered as anyone's dependent.
            sAction.RegisterDependentCommands(srAction, siRAction, suAction);

            siAction.RegisterDependentCommands(sAction, srAction, siRAction, suAction);

            srAction.RegisterDependentCommands(sAction, siRAction, suAction);

            siRAction.RegisterDependentCommands(sAction, srAction, suAction);

            suAction.RegisterDependentCommands(sAction, srAction, siRAction);

            siuAction.RegisterDependentCommands(sAction, srAction, siRAction, suAction);




            // ReSharper disable once PossibleNullReferenceException - If there are ANY doors supported, the door handling is used.

            if (doorService.AvailableDoors.Any())

            {

                // WS is registered only when at least one door exists, but its name is always in
                // the not-forwarded list.
                AddCommandAction(new WsAction(doorService));

            }




            // Note: Use default comparison engines, different to R02.

            var zAction =

                new ZAction(

                    new ZeroStrategy(remoteWeighingService),

                    remoteWeighingService,

                    weighingService);




            var ziAction =

                new ZIAction(new ZeroStrategy(remoteWeighingService));




            var tAction =

                new TAction(

                    new TareStrategy(remoteWeighingService),

                    remoteWeighingService,

                    weighingService);




            var tiAction =

                new TIAction(new TareStrategy(remoteWeighingService));




            AddCommandAction(zAction);

            AddCommandAction(ziAction);

            AddCommandAction(tAction);

            AddCommandAction(tiAction);




            // Note: In R02, these commands were not available until the balance was referenced (similar to "3").

            AddCommandAction(new KAction(ais));




            var resetService = ServiceLocator.Default.GetInstance<IResetService>();




            // The key must match the name under which the device was registered with the service
            // locator.
            var slaveDevice = ServiceLocator.Default.GetInstance<ISerialRpcDevice>("DlcDevice");

            AddCommandAction(new XP0400Action(resetService, slaveDevice));




            var productionAdjustmentService = ServiceLocator.Default.GetInstance<IProductionAdjustmentService>();

            // Each adjustment action gets its own launcher; all launchers share the single
            // production adjustment service.
            AddCommandAction(new XP0622Action((IServiceAdjustmentLauncher)new ProductionAdjustmentLauncher(productionAdjustmentService)));

            AddCommandAction(new XP0623Action(new ProductionAdjustmentLauncher(productionAdjustmentService)));

            AddCommandAction(new XP0624Action(new ProductionAdjustmentLauncher(productionAdjustmentService), false, loadcellSettings));

            AddCommandAction(new XP0626Action(new ProductionAdjustmentLauncher(productionAdjustmentService), false, loadcellSettings));

            AddCommandAction(new XP0628Action(new ProductionAdjustmentLauncher(productionAdjustmentService), false, loadcellSettings));




            AddCommandAction(new XP0700Action(loadcellSettings));

            AddCommandAction(new XP0701Action(loadcellSettings));

            AddCommandAction(new XP2300Action());

            AddCommandAction(new XP0375Action());




            AddCommandAction(new XM0024Action(deviceService));

            AddCommandAction(new XM2003Action());




            AddCommandAction(new XA0000Action(_sicsServer));

            AddCommandAction(new XU0000Action(_sicsServer));

            AddCommandAction(new XU0010Action(ais));

            AddCommandAction(new XU0011Action(ais));




            // HandledCommands is copied here, so this must follow every AddCommandAction whose
            // command should be in the list; CAction, added below, is not in it. Only the I0,
            // XP0000 and XM0000 descriptors from the first batch are left out.
            var forwardingCommandNames = _sicsServer.HandledCommands.Except(actions.Select(x => x.Descriptor)).Select(x => x.CommandName).ToList();

            // The names that must not be forwarded go into the same list as the locally handled
            // names, and it is this combined list the forwarding strategy receives.
            forwardingCommandNames.AddRange(_forwardingNotAllowedCommandNames);
            forwardingCommandNames.Add(PwrAction.PwrDescriptor.CommandName);
            forwardingCommandNames.Add(AtSignAction.CommandDescriptor.CommandName);

            // Forward all commands from VM to PRIRONOR Terminal (e.g. I3, I10, I11)

            this._sicsServer.ForwardingStrategy = new ForwardAllCommandsStrategy(forwardingCommandNames);




            // CAction gets a snapshot of the cancelable actions, so it must be built after all of
            // them are registered; an action added later cannot be cancelled through it.
            AddCommandAction(new CAction(_cancelableCommands.ToArray()));




            // Note: Abortable commands cannot be aborted by "C" command until the round-trip request is received.

            this._sicsServer.AddRequestCommandInterceptor(new CRequestCommandInterceptor(_sicsServer, _cancelableCommands.ToArray()));
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the client port name.
        /// </summary>

        public string ClientPortName { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Attaches the client port of the production adapter and starts serving it. With
        /// <paramref name="sendI4"/> the I4 answer (terminal serial number) is sent unasked, so the
        /// production PC learns which terminal it is connected to.
        /// </summary>
        /// <remarks>Written from its caller (DaVinciProductionBusinessLogic.StartSicsServer), as the counterpart of Stop.</remarks>
        /// <param name="sicsPort">The SICS port on the adapter's serial port.</param>
        /// <param name="portName">The adapter's port name (e.g. "COM3"), reported by ClientPortName.</param>
        /// <param name="sendI4">Whether to send the I4 answer right away.</param>
        public void Start(ISicsPort sicsPort, string portName, bool sendI4)
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }

            ParameterHelper.ThrowIfNull(sicsPort, "sicsPort");

            _sicsServer.ClientPort = sicsPort;
            ClientPortName = portName;

            if (sendI4)
            {
                I4Action.SendAcceptResponse(sicsPort.SendCommand);
            }
        }

        /// <summary>
        /// Stops this instance.
        /// </summary>

        public void Stop()
        {
            if (_disposed)
            {
                // After Dispose the server field is null, so Stop must not reach it.
                throw new ObjectDisposedException(this.GetType().Name);
            }

            ClientPortName = string.Empty;

            // Clearing the port detaches the client; the server itself stays alive until Dispose.
            _sicsServer.ClientPort = null;
        }




        /// <summary>
        /// Sends a SICS command.
        /// </summary>

        /// <param name="command">
        /// The command to send to the client device.
        /// </param>

        public void SendSicsCommand(SicsCommand command)
        {
            _sicsServer.ClientPort.SendCommand(command.CommandName, command.CommandArguments);
        }

        /// <summary>
        /// Every registration goes through here so that disposable actions are released in Dispose
        /// and cancelable ones reach CAction and the C interceptor.
        /// </summary>
        private void AddCommandAction(ISicsCommandAction action)
        {

            _sicsServer.AddCommandAction(action);



            (action as IDisposable).WhenNotNull(x => _disposables.Add(x));

            (action as ICancelableSicsCommandAction).WhenNotNull(x => _cancelableCommands.Add(x));
        }




        /// <summary>
        /// Unlocks the command category.
        /// </summary>

        /// <param name="category">
        /// The command category.
        /// </param>

        public void UnlockCommandCategory(string category)
        {
            _sicsServer.UnlockCommandCategory(category);
        }

        /// <summary>
        /// Determines whether the specified command category is locked.
        /// </summary>

        /// <param name="category">
        /// The command category.
        /// </param>

        /// <returns><c>True</c> if locked, otherwise <c>false</c>.</returns>

        public bool IsCommandCategoryLocked(string category)
        {
            return _sicsServer.IsCommandCategoryLocked(category);
        }

        #endregion

        #region Dispose Pattern

        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>

        /// <param name="disposing">
        /// True to release both managed and unmanaged resources; false to release only unmanaged resources.
        /// </param>

        protected virtual void Dispose(bool disposing)
        {
            // With disposing false nothing is released and _disposed stays false.
            if (!_disposed)
            {
                if (disposing)
                {
                    // Dispose managed resources.
                    _disposed = true;

                    // Actions are disposed before the server they are registered with.
                    foreach (var disposable in _disposables)
                    {
                        disposable.Dispose();
                    }

                    // Cleared so a repeated call cannot dispose the actions twice.
                    _disposables.Clear();




                    // The server is unregistered before it is disposed, and the field is cleared
                    // afterwards so the instance holds no reference to it.
                    _unregisterSicsServerAction(_sicsServer);

                    _sicsServer.Dispose();
                    _sicsServer = null;
                }
            }
        }
        #endregion
    }
}
