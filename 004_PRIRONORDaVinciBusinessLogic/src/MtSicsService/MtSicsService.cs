/*
 * Runs the SICS servers: a server and a continuous-mode server on the USB device port, plus TCP
 * listener managers for a customer port and for the fixed port 8000. Start creates the USB servers
 * and calls UpdateMode. UpdateMode reads the mode and port from SystemSettings.Communication,
 * rewires the USB port, and rebuilds or refreshes the managers. Settings changes, network adapter
 * changes and a new USB port each queue UpdateMode on the initialization worker, while IP address
 * changes only refresh the listeners of managers that already exist. A one-shot timer clears
 * SendInitialI4 ten seconds after Start and pushes the new value down to both managers.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsService
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Net.Sockets;
    using System.Threading;
    using log4net;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Communication;
    using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer;
    using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.ContinuousMode;
    using PRIRONOR.DaVinci.BusinessLogic.Settings;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using PRIRONOR.Spectra.OperatingSystemInterface;

    public class MtSicsService : IMtSicsService, IDisposable
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(MtSicsService));

        /// <summary>
        /// Milliseconds from Start until OnI4Timeout sets SendInitialI4 to false, so 10000 is 10 s.
        /// </summary>
        private const int InitialI4SendTimeout = 10000;

        /// <summary>
        /// Port for listening for a LARS communication
        /// </summary>
        public const int LarsListeningPort = 8000;

        /// <summary>
        /// Last mode applied by UpdateMode. It is volatile because MtSicsServiceMode may be read on
        /// threads other than the worker that writes it.
        /// </summary>
        private volatile MtSicsMode _mtSicsServiceMode;

        private readonly MtSicsServerFactory _mtSicsServerFactory;
        private readonly ContinuousModeServerFactory _continuousModeServerFactory;

        private readonly IInternet _internet;
        private readonly ISocketFactory _socketFactory;
        private readonly ISicsPortFactory _sicsPortFactory;

        /// <summary>
        /// Created in Start, so these are null until then. UpdateUsbDevice relies on _started to
        /// know they exist.
        /// </summary>
        private IMtSicsServer _usbMtSicsServer;
        private IContinuousModeServer _usbContinuousModeServer;
        /// <summary>
        /// Exists only in Network mode and listens on _networkPort.
        /// </summary>
        private TcpMtSicsServerManager _customerTcpMtSicsServerManager;

        /// <summary>
        /// Listens on LarsListeningPort on every address, and is dropped while the customer manager
        /// holds that same port.
        /// </summary>
        private TcpMtSicsServerManager _larsTcpMtSicsServerManager;

        /// <summary>
        /// True until the initial timer fires. The SendInitialI4 setter copies every change to both
        /// managers.
        /// </summary>
        private volatile bool _sendInitialI4 = true;
        /// <summary>
        /// Nulled once disposed, so OnI4Timeout and Dispose each take a local copy before disposing
        /// it.
        /// </summary>
        private volatile Timer _initialI4Timer;
        private readonly IWorker _initializationWorker;

        private volatile IWritableSicsPort _usbDeviceSicsPort;

        private INetworkAdapter _networkAdapter;

        private bool _started;
        private bool _disposed;
        /// <summary>
        /// Port the current customer manager was built with. UpdateNetwork compares it to the
        /// setting to spot a port change, then overwrites it.
        /// </summary>
        private int _networkPort;
        private IDeviceNotificationService _deviceNotificationService;

        public MtSicsService(IDeviceNotificationService deviceNotificationService, MtSicsServerFactory mtSicsServerFactory,
            ContinuousModeServerFactory continuousModeServerFactory,
            IInternet internet, ISocketFactory socketFactory, ISicsPortFactory sicsPortFactory, IWorker initializationWorker)
        {
            _deviceNotificationService = ParameterHelper.ThrowIfNull(deviceNotificationService, "deviceNotificationService");
            _mtSicsServerFactory = ParameterHelper.ThrowIfNull(mtSicsServerFactory, "mtSicsServerFactory");
            _continuousModeServerFactory = ParameterHelper.ThrowIfNull(continuousModeServerFactory, "continuousModeServerFactory");
            _socketFactory = ParameterHelper.ThrowIfNull(socketFactory, "socketFactory");
            _sicsPortFactory = ParameterHelper.ThrowIfNull(sicsPortFactory, "sicsPortFactory");
            _internet = ParameterHelper.ThrowIfNull(internet, "internet");

            _initializationWorker = ParameterHelper.ThrowIfNull(initializationWorker, "initializationWorker");
            // Created with an infinite due time, so it does not fire until Start arms it as a
            // single shot.
            _initialI4Timer = new Timer(OnI4Timeout, null, Timeout.Infinite, Timeout.Infinite);

            // Both handlers only queue work, and that work changes nothing on the network until
            // Start sets _started.
            SystemSettings.Communication.PropertyChanged += CommunicationOnPropertyChanged;
            _deviceNotificationService.NetworkAdapterChanged += DeviceNotificationsOnNetworkAdapterChanged;
        }

        public bool SendInitialI4
        {
            get { return _sendInitialI4; }
            // Only OnI4Timeout changes this. Managers created later copy the current value in
            // UpdateNetwork, and managers that already exist are updated here.
            private set
            {
                _sendInitialI4 = value;
                if (_larsTcpMtSicsServerManager != null)
                {
                    _larsTcpMtSicsServerManager.SendInitialI4 = SendInitialI4;
                }

                if (_customerTcpMtSicsServerManager != null)
                {
                    _customerTcpMtSicsServerManager.SendInitialI4 = SendInitialI4;
                }
            }
        }

        /// <summary>
        /// Starts the PRIRONOR-SICS service.
        /// </summary>
        public void Start()
        {
            // A second call throws, so the USB servers are created once per instance.
            if (_started)
            {
                throw new InvalidOperationException("Already started");
            }

            _deviceNotificationService.StartListener(new Guid[0]);
            // The USB server starts Disabled, and UpdateMode below sets its real default mode and
            // client port. Its continuous-mode server is created with false, while the
            // per-connection TCP ones get true.
            _usbMtSicsServer = _mtSicsServerFactory("USB Device", MtSicsServerOperatingMode.Disabled);
            _usbContinuousModeServer = _continuousModeServerFactory(false);
            // This must be true before UpdateMode runs. Otherwise UpdateUsbDevice would only
            // detach ports and UpdateNetwork would do nothing.
            _started = true;

            UpdateMode();

            // Arms the single shot: after 10000 ms OnI4Timeout clears SendInitialI4.
            _initialI4Timer.Change(InitialI4SendTimeout, Timeout.Infinite);

            var networkService = OperatingSystemServicesLocator.Current.GetInstance<INetworkService>();
            // Only the adapter named SMSC95001 is watched for IP changes. If none exists, IP
            // changes are not followed, though adapter-change notifications still run UpdateMode.
            _networkAdapter = networkService.NetworkAdapters.FirstOrDefault(adapter => string.Equals(adapter.Name, "SMSC95001"));

            if (_networkAdapter != null)
            {
                _networkAdapter.IpAddressChanged += NetworkAdapterOnIpAddressChanged;
            }
        }

        public IWritableSicsPort UsbDeviceSicsPort
        {
            get { return _usbDeviceSicsPort; }
            // Compares by reference. Setting the same port again queues nothing, and a different
            // port queues UpdateMode, which reattaches both USB servers.
            set
            {
                if (_usbDeviceSicsPort != value)
                {
                    _usbDeviceSicsPort = value;
                    _initializationWorker.DoTask(UpdateMode);
                }
            }
        }

        public MtSicsMode MtSicsServiceMode { get { return _mtSicsServiceMode; } }

        /// <summary>
        /// Runs on the initialization worker, except for the call from Start. Example: the stored
        /// mode is Usb and the setting becomes Network. modeChanged is true, the USB server
        /// switches to SimpleMtSics2DebugInterface, and UpdateNetwork builds the customer manager.
        /// </summary>
        private void UpdateMode()
        {
            // Queued calls can still run after Dispose. This check keeps them away from disposed
            // servers.
            if (_disposed)
            {
                return;
            }

            // Compared before the assignment below, because the old mode is lost afterwards.
            var modeChanged = _mtSicsServiceMode != SystemSettings.Communication.MtSicsMode;
            _mtSicsServiceMode = SystemSettings.Communication.MtSicsMode;
            UpdateUsbDevice(modeChanged);
            UpdateNetwork();
        }

        private void UpdateUsbDevice(bool modeChanged)
        {
            if (_started)
            {
                // In Usb mode the USB server runs as SimpleMtSics2. In any other mode it stays on
                // the port as SimpleMtSics2DebugInterface.
                _usbMtSicsServer.SetDefaultOperatingMode(_mtSicsServiceMode == MtSicsMode.Usb ? MtSicsServerOperatingMode.SimpleMtSics2 : MtSicsServerOperatingMode.SimpleMtSics2DebugInterface);
                // Computed before ClientPort is reassigned, because it compares against the old
                // port. I4 is sent only in Usb mode, and only when the mode has just changed or a
                // different port object is attached. A repeat call with the same port and mode
                // sends nothing.
                var usbMtSicsServerSocketChanged = _mtSicsServiceMode == MtSicsMode.Usb
                    && (modeChanged || !ReferenceEquals(_usbMtSicsServer.ClientPort, _usbDeviceSicsPort));

                _usbMtSicsServer.ClientPort = _usbDeviceSicsPort;

                if (usbMtSicsServerSocketChanged)
                {
                    _usbMtSicsServer.SendI4();
                }

                _usbContinuousModeServer.SetClientPort(_usbDeviceSicsPort);
            }
            else
            {
                // Reached only while _started is false, when the servers may not exist yet.
                if (_usbMtSicsServer != null)
                {
                    _usbMtSicsServer.ClientPort = null;
                }

                if (_usbContinuousModeServer != null)
                {
                    _usbContinuousModeServer.SetClientPort(null);
                }
            }
        }

        private void UpdateNetwork()
        {
            if (_started)
            {
                if (_customerTcpMtSicsServerManager != null)
                {
                    // The customer manager is rebuilt rather than retargeted: leaving Network mode
                    // or changing the port disposes it, which closes its listeners and
                    // connections.
                    if (_mtSicsServiceMode != MtSicsMode.Network || _networkPort != SystemSettings.Communication.MtSicsPort)
                    {
                        _customerTcpMtSicsServerManager.Dispose();
                        _customerTcpMtSicsServerManager = null;
                        Logger.Debug("Customer TcpMtScisServer disconneted.");
                    }
                }

                // Recorded after the comparison above, so the next call can detect the next
                // change.
                _networkPort = SystemSettings.Communication.MtSicsPort;

                if (_mtSicsServiceMode == MtSicsMode.Network)
                {
                    // Both managers would bind port 8000 on the same addresses. So the fixed-port
                    // manager is disposed and the customer manager takes the port.
                    if (_networkPort == LarsListeningPort && _larsTcpMtSicsServerManager != null)
                    {
                        _larsTcpMtSicsServerManager.Dispose();
                        _larsTcpMtSicsServerManager = null;
                    }

                    // Built with the customer port and the continuous-mode factory, so its
                    // connections get a continuous-mode server.
                    if (_customerTcpMtSicsServerManager == null)
                    {
                        _customerTcpMtSicsServerManager = new TcpMtSicsServerManager(_mtSicsServerFactory, _continuousModeServerFactory, _internet, _socketFactory, _sicsPortFactory, MtSicsServerOperatingMode.NotLftCustomerMode, _initializationWorker, _networkPort) { SendInitialI4 = SendInitialI4 };
                        Logger.Debug("Customer TcpMtScisServer initialized.");
                    }

                    // Opens listeners for new IPv4 addresses and closes those of addresses that
                    // are gone. A SocketException here propagates out of UpdateMode, unlike the
                    // fixed-port one below.
                    _customerTcpMtSicsServerManager.UpdateNetwork();
                }

                if (_larsTcpMtSicsServerManager == null)
                {
                    // Recreates the fixed-port manager whenever the customer manager does not hold
                    // port 8000. Example: in Network mode on 8000, switching to Usb disposes the
                    // customer manager above, so this branch recreates the port-8000 manager.
                    if (_customerTcpMtSicsServerManager == null || _networkPort != LarsListeningPort)
                    {
                        // The null continuous-mode factory means fixed-port connections get no
                        // continuous-mode server. SendInitialI4 copies the service's current value,
                        // and the SendInitialI4 setter later overwrites it with the service's own value.
                        _larsTcpMtSicsServerManager = new TcpMtSicsServerManager(_mtSicsServerFactory, null, _internet, _socketFactory, _sicsPortFactory, MtSicsServerOperatingMode.LarsListening, _initializationWorker, LarsListeningPort) { SendInitialI4 = SendInitialI4 };
                    }
                }

                if (_larsTcpMtSicsServerManager != null)
                {
                    // A bind failure on the fixed port is logged and swallowed, so the rest of the
                    // mode update stands.
                    try
                    {
                        _larsTcpMtSicsServerManager.UpdateNetwork();
                    }
                    catch (SocketException ex)
                    {
                        Logger.ErrorFormat(CultureInfo.InvariantCulture, ex.Message);
                    }
                }
            }
        }

        private void DeviceNotificationsOnNetworkAdapterChanged(object sender, NetworkAdapterChangedEventArgs networkAdapterChangedEventArgs)
        {
            // Queued on the initialization worker, like the other UpdateMode triggers after Start.
            _initializationWorker.DoTask(UpdateMode);
        }

        private void NetworkAdapterOnIpAddressChanged(object sender, IpAddressChangedEventArgs ipAddressChangedEventArgs)
        {
            // Only refreshes listener addresses on managers that already exist. It neither creates
            // nor drops managers.
            _initializationWorker.DoTask(() =>
            {
                if (_customerTcpMtSicsServerManager != null)
                {
                    _customerTcpMtSicsServerManager.UpdateNetwork();
                }

                if (_larsTcpMtSicsServerManager != null)
                {
                    _larsTcpMtSicsServerManager.UpdateNetwork();
                }
            });
        }

        private void CommunicationOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // A null or empty property name counts as every property having changed, as
            // INotifyPropertyChanged allows. Other Communication properties are ignored.
            if ("MtSicsPort".Equals(args.PropertyName) || "MtSicsMode".Equals(args.PropertyName) || string.IsNullOrEmpty(args.PropertyName))
            {
                _initializationWorker.DoTask(UpdateMode);
            }
        }

        /// <summary>
        /// Runs on a timer thread. Clearing SendInitialI4 updates both managers, and the timer is
        /// then disposed so it cannot fire again.
        /// </summary>
        private void OnI4Timeout(object state)
        {
            SendInitialI4 = false;
            var t = _initialI4Timer;
            if (t != null)
            {
                t.Dispose();
                _initialI4Timer = null;
            }
        }

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Set first, so that queued UpdateMode calls return early while the parts below
                // are torn down.
                _disposed = true;

                if (_networkAdapter != null)
                {
                    _networkAdapter.IpAddressChanged -= NetworkAdapterOnIpAddressChanged;
                }

                var t = _initialI4Timer;
                if (t != null)
                {
                    t.Dispose();
                    _initialI4Timer = null;
                }

                // Each server, port and manager is nulled after disposal, so later checks in this
                // class see it as gone.
                if (_usbMtSicsServer != null)
                {
                    _usbMtSicsServer.Dispose();
                    _usbMtSicsServer = null;
                }

                if (_usbContinuousModeServer != null)
                {
                    _usbContinuousModeServer.Dispose();
                    _usbContinuousModeServer = null;
                }

                _usbDeviceSicsPort = null;

                if (_customerTcpMtSicsServerManager != null)
                {
                    _customerTcpMtSicsServerManager.Dispose();
                    _customerTcpMtSicsServerManager = null;
                }

                if (_larsTcpMtSicsServerManager != null)
                {
                    _larsTcpMtSicsServerManager.Dispose();
                    _larsTcpMtSicsServerManager = null;
                }

                if (_deviceNotificationService != null)
                {
                    // The listener started in Start is stopped before the notification service
                    // itself is disposed.
                    _deviceNotificationService.StopListener();
                    _deviceNotificationService.Dispose();
                    _deviceNotificationService = null;
                }
            }
        }

        #endregion
    }
}
