/*
 * Hosts the LabX RPC server connection and keeps it in step with the communication settings.
 * Create registers a LabXIntegrationService and builds a TCP or USB connection according to the
 * configured LabX mode, or none when LabX is disabled. It also subscribes to communication-setting
 * changes, registers itself under its creator key and registers a dosing-head disconnect listener.
 * When the LabX mode or service port changes, the existing connection is disposed and a new one is
 * built from the current settings. Activate and Deactivate start and stop whichever connection is
 * registered at that moment.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    using System;
    using System.ComponentModel;
    using log4net;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Communication;
    using PRIRONOR.DaVinci.Base.FileSystem;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.BusinessLogic.Application;
    using PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger;
    using PRIRONOR.DaVinci.BusinessLogic.LabXIntegration;
    using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
    using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX;
    using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DosingService;
    using PRIRONOR.DaVinci.BusinessLogic.Network;
    using PRIRONOR.DaVinci.BusinessLogic.Settings;
    using PRIRONOR.DaVinci.Devices.Loadcell;
    using PRIRONOR.DaVinci.LabXContracts;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Ioc;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using PRIRONOR.Spectra.Communication.Serial;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.OperatingSystemInterface;

    /// <summary>
    /// Creator and activator of the LabXServer.
    /// </summary>
    [CreatorRegistration(typeof(ICreatorAndActivator), Key = CreatorKey)]
    [CreatorRegistration(typeof(ILabXIntegrationService))]
    public class LabXServerCreatorAndActivator : CreatorAndActivatorBase, ICreatorAndActivator
    {
        private const string CreatorKey = "LabXServerCreator";
        private static readonly ILog Log = LogManager.GetLogger(typeof(LabXServerCreatorAndActivator));
        private readonly IocContainer _container;

        /// <summary>
        /// Kept in a field so Dispose can tell whether Create registered the integration service.
        /// </summary>
        private LabXIntegrationService _labXIntegrationService;
        /// <summary>
        /// Created once on first use and shared by every connection built afterwards, including
        /// replacements after a settings change. It is disposed only in Dispose.
        /// </summary>
        private SampleChangerInitializedConnectionCondition _sampleChangerInitializedConnectionCondition;

        /// <summary>
        /// Initializes a new instance of the <see cref="LabXServerCreatorAndActivator" /> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <exception cref="ArgumentNullException"><paramref name="container" /> is <c>null</c>.</exception>
        public LabXServerCreatorAndActivator(IocContainer container)
        {
            _container = ParameterHelper.ThrowIfNull(container, nameof(container));
        }

        /// <summary>
        /// Creates the instance of the LabXServer.
        /// </summary>
        public void Create()
        {
            Log.Debug("Creating LabX server");

            ILoadcellSettings loadcellSettings = _container.GetInstance<ILoadcellSettings>();
            IDaVinciWeighingService weighingService = _container.GetInstance<IDaVinciWeighingService>();

            _labXIntegrationService = new LabXIntegrationService(loadcellSettings, weighingService);
            _container.RegisterStaticInstance<ILabXIntegrationService>(_labXIntegrationService);

            RegisterLabXConnection(SystemSettings.Communication.LabXMode);
            // The handler is attached to an event on a static settings object. Dispose removes it,
            // because a handler on a static object's event keeps this instance reachable.
            SystemSettings.Communication.PropertyChanged += SystemSettingsCommunicationChanged;

            // Makes this creator resolvable from the container as an ICreatorAndActivator under
            // CreatorKey; Dispose removes that entry.
            _container.RegisterStaticInstance<ICreatorAndActivator>(this, CreatorKey);

            LabXDosingHeadDisconnectListener labXDosingHeadDisconnectListener = new LabXDosingHeadDisconnectListener();
            _container.RegisterStaticInstance<ILabXDosingHeadDisconnectListener>(labXDosingHeadDisconnectListener);
        }

        /// <summary>
        /// Disposes of this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Activates the LabXServer.
        /// </summary>
        public void Activate(PRIRONOR.DaVinci.Base.Threading.AsyncCallback callback)
        {
            ExecuteSyncActivate(Activate, callback);
        }

        private void Activate()
        {
            Log.Debug("Activating LabX server");

            ILabXServerConnection labXServerConnection;
            // With LabX disabled no connection is registered, so this activation does nothing.
            if (_container.TryGetInstance(out labXServerConnection))
            {
                labXServerConnection.Start();
            }
        }

        /// <summary>
        /// Deactivates the LabXServer.
        /// </summary>
        public void Deactivate()
        {
            Log.Debug("Deactivating LabX server");

            ILabXServerConnection labXServerConnection;
            if (_container.TryGetInstance(out labXServerConnection))
            {
                IDaVinciApplication daVinciApplication = _container.GetInstance<IDaVinciApplication>();

                // When the application is in LabX operation state over a connected link, the state
                // is set back to User before the connection is stopped.
                if (daVinciApplication.OperationState == OperationState.LabX && labXServerConnection.ConnectionState == LabXConnectionState.Connected)
                {
                    daVinciApplication.OperationState = OperationState.User;
                }

                labXServerConnection.Stop();
            }
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                Log.Debug("Disposing LabX server");

                // The connection is removed and disposed first, then the self-registration and the
                // settings subscription.
                UnregisterLabXConnection();
                _container.UnregisterEntry<ICreatorAndActivator>(CreatorKey);
                SystemSettings.Communication.PropertyChanged -= SystemSettingsCommunicationChanged;
                if (_sampleChangerInitializedConnectionCondition != null)
                {
                    _sampleChangerInitializedConnectionCondition.Dispose();
                    _sampleChangerInitializedConnectionCondition = null;
                }

                // Only the container entry is removed; the integration service object is not
                // disposed here.
                if (_labXIntegrationService != null)
                {
                    _container.UnregisterEntries<ILabXIntegrationService>();
                    _labXIntegrationService = null;
                }
            }
        }

        private void SystemSettingsCommunicationChanged(object sender, PropertyChangedEventArgs args)
        {
            // Other communication properties are ignored. For example, switching the mode from
            // Network to Usb unregisters and disposes the TCP connection, then builds and
            // registers a USB connection.
            if (args.PropertyName == "LabXMode" || args.PropertyName == "LabXServicePort")
            {
                UnregisterLabXConnection();
                RegisterLabXConnection(SystemSettings.Communication.LabXMode);
            }
        }

        private void RegisterLabXConnection(LabXMode labXMode)
        {
            ILabXServerConnection labXServerConnection = null;

            IWorker communicationDriverWorker = _container.GetInstance<IWorker>("CommunicationDriverWorker");
            ServerSideSicsRpcPort serverSideSicsRpcPort = _container.GetInstance<ServerSideSicsRpcPort>();
            SystemSerialPort systemSerialPort = _container.GetInstance<SystemSerialPort>();

            IFileSystem fileSystem = _container.GetInstance<IFileSystem>();

            // The TCP server reads the port from the settings each time it is built, so a changed
            // LabXServicePort takes effect through the rebuild in
            // SystemSettingsCommunicationChanged.
            if (labXMode == LabXMode.Network)
            {
                Log.InfoFormat("LabX enabled. Listening on TCP port {0}.", SystemSettings.Communication.LabXServicePort);
                INetworkAdapter networkAdapter = _container.GetInstance<Network.INetworkService>().EthernetAdapter;

                LabXRpcServerTcp labXRpcServerTcp = new LabXRpcServerTcp(
                    _container,
                    communicationDriverWorker, fileSystem,
                    SystemSettings.Communication.LabXServicePort,
                    networkAdapter,
                    new InternetWrapper());

                // Only the TCP server is activated during registration; the USB server is only
                // constructed.
                labXRpcServerTcp.Activate();

                labXServerConnection = labXRpcServerTcp;
            }
            else if (labXMode == LabXMode.Usb)
            {
                Log.Info("LabX enabled. Listening on USB device port.");

                // The USB server uses the server-side SICS RPC port and the port name of the
                // system serial port.
                labXServerConnection = new LabXRpcServerUsb(_container, communicationDriverWorker, fileSystem, serverSideSicsRpcPort, systemSerialPort.PortName);
            }
            else
            {
                Log.Info("LabX disabled.");
            }

            // In disabled mode nothing is registered, so the later TryGetInstance calls in
            // Activate, Deactivate and UnregisterLabXConnection find no connection.
            if (labXServerConnection != null)
            {
                AddConnectionCondition(labXServerConnection);
                _container.RegisterStaticInstance<ILabXServerConnection>(labXServerConnection);
            }
        }

        /// <summary>
        /// The cast to LabXRpcServerBase requires each connection passed in to derive from that
        /// class; both the TCP and USB servers built in RegisterLabXConnection reach this call.
        /// </summary>
        private void AddConnectionCondition(ILabXServerConnection labXServer)
        {
            if (_sampleChangerInitializedConnectionCondition == null)
            {
                ISampleChangerInitializer sampleChangerInitializer = _container.GetInstance<ISampleChangerInitializer>();
                _sampleChangerInitializedConnectionCondition = new SampleChangerInitializedConnectionCondition(sampleChangerInitializer);
            }

            ((LabXRpcServerBase)labXServer).AddConnectionCondition(_sampleChangerInitializedConnectionCondition);
        }

        private void UnregisterLabXConnection()
        {
            ILabXServerConnection labXServerConnection;
            if (_container.TryGetInstance(out labXServerConnection))
            {
                // Unregistered before disposal so the container never hands out the disposed
                // connection.
                _container.UnregisterEntries<ILabXServerConnection>();
                labXServerConnection.Dispose();
                Log.Info("Stopped listening");
            }
        }
    }
}
