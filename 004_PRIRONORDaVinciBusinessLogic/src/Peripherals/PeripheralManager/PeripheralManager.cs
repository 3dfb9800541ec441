namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.PeripheralManager
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.IO.Ports;
    using System.Linq;

    using log4net;

    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Communication;
    using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.ContinuousMode;
    using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Bluetooth;
    using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer;
    using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
    using PRIRONOR.DaVinci.Database;
    using PRIRONOR.DaVinci.Devices.Peripherals;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using PRIRONOR.Spectra.Communication.Serial;
    using PRIRONOR.Spectra.OperatingSystemInterface;

    using ITimerFactory = PRIRONOR.DaVinci.Base.Threading.ITimerFactory;

    /// <summary>
    /// Keeps the configured peripherals (stored in the peripheral database) and connects them when
    /// their USB device is plugged: a configured device is reconnected, a supported new device is
    /// created and offered (SupportedDeviceInfo) until it is registered, an FTDI adapter is
    /// reported for configuration, anything else is reported as unsupported. The DLC and the
    /// production adapter are reported with their port. Plug events are handled on the business
    /// worker; events of new devices wait until ReleaseClientPeripheralCreation.
    /// </summary>
    public class PeripheralManager : IPeripheralManager
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(PeripheralManager));

        private readonly object _lock = new object();
        private readonly IPrinterModelDetector _printerModelDetector;
        private readonly IPermissionService _permissionService;
        private readonly IDaVinciBluetoothAdapter _bluetoothAdapter;
        private readonly ITimerFactory _timerFactory;
        private readonly PeripheralDal _peripheralDal;
        private readonly IWorker _businessWorker;
        private readonly IPeripheralMonitor _monitor;
        private readonly Factory<ISerialPort, EndOfLine, IWritableSicsPort> _writableSicsPortFactory;
        private readonly MtSicsServerFactory _mtSicsServerFactory;
        private readonly Factory<IWritableSicsPort, IContinuousModeServer> _continuousModeServerFactory;
        private readonly List<IPeripheral> _peripherals = new List<IPeripheral>();
        private readonly List<IPeripheral> _newPeripherals = new List<IPeripheral>();
        private readonly List<UsbDeviceChangedEventArgs> _pendingNewDevices = new List<UsbDeviceChangedEventArgs>();
        private IPeripheralDeviceFactory _deviceFactory;
        private bool _isClientPeripheralCreationReleased;
        private bool _isActivated;
        private bool _disposed;

        public PeripheralManager(
            IPrinterModelDetector printerModelDetector,
            IPermissionService permissionService,
            IDaVinciBluetoothAdapter bluetoothAdapter,
            ITimerFactory timerFactory,
            PeripheralDal peripheralDal,
            IWorker businessWorker,
            IPeripheralMonitor monitor,
            Factory<ISerialPort, EndOfLine, IWritableSicsPort> writableSicsPortFactory,
            MtSicsServerFactory mtSicsServerFactory,
            Factory<IWritableSicsPort, IContinuousModeServer> continuousModeServerFactory)
        {
            _printerModelDetector = printerModelDetector.ThrowIfNull("printerModelDetector");
            _permissionService = permissionService.ThrowIfNull("permissionService");
            _bluetoothAdapter = bluetoothAdapter.ThrowIfNull("bluetoothAdapter");
            _timerFactory = timerFactory.ThrowIfNull("timerFactory");
            _peripheralDal = peripheralDal.ThrowIfNull("peripheralDal");
            _businessWorker = businessWorker.ThrowIfNull("businessWorker");
            _monitor = monitor.ThrowIfNull("monitor");
            _writableSicsPortFactory = writableSicsPortFactory.ThrowIfNull("writableSicsPortFactory");
            _mtSicsServerFactory = mtSicsServerFactory.ThrowIfNull("mtSicsServerFactory");
            _continuousModeServerFactory = continuousModeServerFactory.ThrowIfNull("continuousModeServerFactory");
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<PluggedDeviceInfoEventArgs> ConfiguredDevicePluggedInfo;

        public event EventHandler<PluggedDeviceInfoEventArgs> DeviceAdded;

        public event EventHandler<PluggedDeviceInfoEventArgs> DeviceRemoved;

        public event EventHandler<SupportedDeviceUnpluggedEventArgs> SupportedDeviceUnplugged;

        public event EventHandler<SupportedDeviceInfoEventArgs> SupportedDeviceInfo;

        public event EventHandler<UnsupportedDeviceInfoEventArgs> UnsupportedDeviceInfo;

        public event EventHandler<FtdiDevicePluggedEventArgs> FtdiDevicePlugged;

        public event EventHandler<ProductionAdapterDeviceInfoEventArgs> ProductionAdapterDeviceInfo;

        public event EventHandler<DlcInfoEventArgs> DlcInfo;

        public bool IsActivated
        {
            get { return _isActivated; }
        }

        /// <summary>
        /// Gets the configured (registered) peripherals.
        /// </summary>
        public IEnumerable<IPeripheral> Peripherals
        {
            get
            {
                lock (_lock)
                {
                    return _peripherals.ToList();
                }
            }
        }

        /// <summary>
        /// Gets the USB peripherals whose device is attached, configured or new.
        /// </summary>
        public IEnumerable<IPeripheral> ConnectedUsbPeripherals
        {
            get
            {
                lock (_lock)
                {
                    return _peripherals.Concat(_newPeripherals).Where(p => p is IUsbPeripheral && p.IsAttached).ToList();
                }
            }
        }

        public void Initialize(IPeripheralDeviceFactory deviceFactory)
        {
            _deviceFactory = deviceFactory.ThrowIfNull("deviceFactory");
        }

        /// <summary>
        /// Creates the configured peripherals from the database and starts handling plug events.
        /// Initialize must have given the device factory before.
        /// </summary>
        public void Activate()
        {
            if (_deviceFactory == null)
            {
                throw new InvalidOperationException("Initialize must be called before Activate.");
            }

            lock (_lock)
            {
                if (_isActivated)
                {
                    return;
                }

                foreach (var entity in _peripheralDal.PeripheralEntityRepository.ToList())
                {
                    IPeripheral peripheral;
                    try
                    {
                        peripheral = _deviceFactory.CreatePeripheral(entity);
                    }
                    catch (NotImplementedException exception)
                    {
                        // The factories throw for stored types they cannot create.
                        Log.Warn("Stored peripheral " + entity.Name + " is skipped.", exception);
                        continue;
                    }

                    if (peripheral == null)
                    {
                        Log.WarnFormat("Stored peripheral {0} of type {1} is not supported.", entity.Name, entity.PeripheralType);
                        continue;
                    }

                    SetDal(peripheral);
                    _peripherals.Add(peripheral);

                    // A network peripheral (every printer can be one) has no plug event: it is connected when the manager starts.
                    if (peripheral is INetworkPeripheral)
                    {
                        _businessWorker.DoTask(() => peripheral.Reconnect());
                    }
                }

                _monitor.UsbDevicePlugged += OnUsbDevicePlugged;
                _monitor.UsbDeviceUnplugged += OnUsbDeviceUnplugged;
                _isActivated = true;
            }

            OnPropertyChanged("Peripherals");
            OnPropertyChanged("IsActivated");
        }

        public void Deactivate()
        {
            List<IPeripheral> attached;
            lock (_lock)
            {
                if (!_isActivated)
                {
                    return;
                }

                _monitor.UsbDevicePlugged -= OnUsbDevicePlugged;
                _monitor.UsbDeviceUnplugged -= OnUsbDeviceUnplugged;
                _isActivated = false;
                _isClientPeripheralCreationReleased = false;
                _pendingNewDevices.Clear();
                attached = _peripherals.Concat(_newPeripherals).Where(p => p.IsAttached).ToList();
            }

            foreach (var peripheral in attached)
            {
                peripheral.Disconnect();
            }

            OnPropertyChanged("IsActivated");
        }

        /// <summary>
        /// From now on new devices are offered; devices plugged before are offered now.
        /// </summary>
        public void ReleaseClientPeripheralCreation()
        {
            List<UsbDeviceChangedEventArgs> pending;
            lock (_lock)
            {
                _isClientPeripheralCreationReleased = true;
                pending = _pendingNewDevices.ToList();
                _pendingNewDevices.Clear();
            }

            foreach (var args in pending)
            {
                var deviceArgs = args;
                _businessWorker.DoTask(() => OfferNewDevice(deviceArgs, FindNewPeripheral(deviceArgs.Name)));
            }
        }

        public bool HasConfigurePermission()
        {
            return _permissionService.IsPermitted(Operation.ConfigureSystem);
        }

        /// <summary>
        /// Makes the name of the peripheral unique among the known peripherals by appending a
        /// number ("Printer", "Printer 2", ...).
        /// </summary>
        public void GenerateUniqueName(IPeripheral peripheral)
        {
            peripheral.ThrowIfNull("peripheral");
            HashSet<string> names;
            lock (_lock)
            {
                names = new HashSet<string>(
                    _peripherals.Concat(_newPeripherals).Where(p => !ReferenceEquals(p, peripheral)).Select(p => p.Name),
                    StringComparer.OrdinalIgnoreCase);
            }

            string baseName = peripheral.Name ?? string.Empty;
            string name = baseName;
            for (int i = 2; names.Contains(name); i++)
            {
                name = string.Format(CultureInfo.InvariantCulture, "{0} {1}", baseName, i);
            }

            if (name != peripheral.Name)
            {
                peripheral.Name = name;
            }
        }

        public IPeripheral CreateNetworkPrinter(string hostName, int port, PrinterModel model)
        {
            var printer = Printer.CreateNetworkDevice(hostName, port, model);
            SetDal(printer);
            return printer;
        }

        /// <summary>
        /// Adds the peripheral to the configured ones and saves it.
        /// </summary>
        public void RegisterPeripheral(IPeripheral peripheral)
        {
            peripheral.ThrowIfNull("peripheral");
            SetDal(peripheral);
            peripheral.Save();
            lock (_lock)
            {
                _newPeripherals.Remove(peripheral);
                if (!_peripherals.Contains(peripheral))
                {
                    _peripherals.Add(peripheral);
                }
            }

            OnPropertyChanged("Peripherals");
        }

        /// <summary>
        /// Disconnects the peripheral, deletes it from the database and disposes it.
        /// </summary>
        public void UnregisterPeripheral(IPeripheral peripheral)
        {
            peripheral.ThrowIfNull("peripheral");
            bool removed;
            lock (_lock)
            {
                removed = _peripherals.Remove(peripheral) | _newPeripherals.Remove(peripheral);
            }

            if (peripheral.IsAttached)
            {
                peripheral.Disconnect();
            }

            var databasePeripheral = peripheral as Peripheral;
            if (databasePeripheral != null && !databasePeripheral.IsNew)
            {
                SetDal(databasePeripheral);
                databasePeripheral.IsDeleted = true;
                databasePeripheral.Save();
            }

            peripheral.Dispose();
            if (removed)
            {
                OnPropertyChanged("Peripherals");
            }
        }

        /// <summary>
        /// Creates the peripheral that the user chose for a plugged FTDI adapter, registers and
        /// connects it.
        /// </summary>
        public IPeripheral ConfigurePeripheral(UsbDeviceChangedEventArgs args, FtdiDevice device)
        {
            args.ThrowIfNull("args");
            IPeripheral peripheral = device == FtdiDevice.MtSics
                ? MtSicsClient.CreateUsbDevice(args.VendorId, args.ProductId, args.SerialNumber, _writableSicsPortFactory, _mtSicsServerFactory, _continuousModeServerFactory)
                : Printer.CreateFtdiDevice(args.VendorId, args.ProductId, args.SerialNumber, device);
            if (peripheral == null)
            {
                return null;
            }

            peripheral.DeviceName = args.Name;
            peripheral.FriendlyName = args.FriendlyName;
            GenerateUniqueName(peripheral);
            RegisterPeripheral(peripheral);
            peripheral.Reconnect();
            Raise(DeviceAdded, new PluggedDeviceInfoEventArgs(peripheral, peripheral.IsAttached));
            return peripheral;
        }

        public void ExecuteAfterInitialEnumeration(ActionAfterInitialEnumeration action)
        {
            _monitor.ExecuteAfterInitialEnumeration(action);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposing || _disposed)
            {
                return;
            }

            _disposed = true;
            Deactivate();
            List<IPeripheral> peripherals;
            lock (_lock)
            {
                peripherals = _peripherals.Concat(_newPeripherals).ToList();
                _peripherals.Clear();
                _newPeripherals.Clear();
            }

            foreach (var peripheral in peripherals)
            {
                peripheral.Dispose();
            }
        }

        private static bool IsMtDevice(UsbDeviceChangedEventArgs args, UsbProductId productId)
        {
            return args.VendorId == (int)UsbVendorId.PRIRONOR && args.ProductId == (int)productId;
        }

        private void SetDal(IPeripheral peripheral)
        {
            var databasePeripheral = peripheral as Peripheral;
            if (databasePeripheral != null && databasePeripheral.Dal == null)
            {
                databasePeripheral.Dal = _peripheralDal;
            }
        }

        private void OnUsbDevicePlugged(object sender, UsbDeviceChangedEventArgs args)
        {
            _businessWorker.DoTask(() => HandlePlugged(args));
        }

        private void OnUsbDeviceUnplugged(object sender, UsbDeviceChangedEventArgs args)
        {
            _businessWorker.DoTask(() => HandleUnplugged(args));
        }

        private void HandlePlugged(UsbDeviceChangedEventArgs args)
        {
            Log.InfoFormat("USB device plugged: {0} ({1}) {2:X4}:{3:X4} {4}", args.Name, args.FriendlyName, args.VendorId, args.ProductId, args.SerialNumber);
            if (IsMtDevice(args, UsbProductId.Dlc))
            {
                Raise(DlcInfo, new DlcInfoEventArgs(args, true, new VirtualSerialPort(new SerialPort(args.FriendlyName))));
                return;
            }

            if (IsMtDevice(args, UsbProductId.Production))
            {
                Raise(ProductionAdapterDeviceInfo, new ProductionAdapterDeviceInfoEventArgs(args, true, args.FriendlyName));
                return;
            }

            IPeripheral configured;
            lock (_lock)
            {
                configured = _peripherals.FirstOrDefault(p => Matches(p, args));
            }

            if (configured != null)
            {
                configured.DeviceName = args.Name;
                configured.FriendlyName = args.FriendlyName;
                configured.Reconnect();
                Raise(ConfiguredDevicePluggedInfo, new PluggedDeviceInfoEventArgs(configured, true));
                Raise(DeviceAdded, new PluggedDeviceInfoEventArgs(configured, configured.IsAttached));
                return;
            }

            if (args.VendorId == (int)UsbVendorId.Ftdi)
            {
                Raise(FtdiDevicePlugged, new FtdiDevicePluggedEventArgs(args, FtdiDevice.Unknown));
                return;
            }

            // The peripheral is created and connected at once (a client that waits for the initial
            // enumeration finds it); only its events wait for the release.
            IPeripheral peripheral = CreateNewPeripheral(args);
            lock (_lock)
            {
                if (!_isClientPeripheralCreationReleased)
                {
                    _pendingNewDevices.Add(args);
                    return;
                }
            }

            OfferNewDevice(args, peripheral);
        }

        private IPeripheral FindNewPeripheral(string deviceName)
        {
            lock (_lock)
            {
                return _newPeripherals.FirstOrDefault(p => p.DeviceName == deviceName);
            }
        }

        private IPeripheral CreateNewPeripheral(UsbDeviceChangedEventArgs args)
        {
            IPeripheral peripheral = _deviceFactory.CreatePeripheral(args.VendorId, args.ProductId, args.SerialNumber);
            if (peripheral == null && Printer.IsSupported(args.VendorId, args.ProductId))
            {
                peripheral = Printer.CreateUsbDevice(args.VendorId, args.ProductId, args.SerialNumber);
            }

            if (peripheral == null)
            {
                peripheral = BarcodeScanner.BarcodeScanner.CreateUsbDevice(args);
            }

            if (peripheral == null)
            {
                return null;
            }

            SetDal(peripheral);
            peripheral.DeviceName = args.Name;
            peripheral.FriendlyName = args.FriendlyName;
            GenerateUniqueName(peripheral);
            lock (_lock)
            {
                _newPeripherals.Add(peripheral);
            }

            peripheral.Reconnect();
            return peripheral;
        }

        private void OfferNewDevice(UsbDeviceChangedEventArgs args, IPeripheral peripheral)
        {
            if (peripheral == null)
            {
                Raise(UnsupportedDeviceInfo, new UnsupportedDeviceInfoEventArgs(args, true));
                return;
            }

            Raise(SupportedDeviceInfo, new SupportedDeviceInfoEventArgs(peripheral));
            Raise(DeviceAdded, new PluggedDeviceInfoEventArgs(peripheral, peripheral.IsAttached));
        }

        private void HandleUnplugged(UsbDeviceChangedEventArgs args)
        {
            Log.InfoFormat("USB device unplugged: {0} ({1})", args.Name, args.FriendlyName);
            if (IsMtDevice(args, UsbProductId.Dlc))
            {
                Raise(DlcInfo, new DlcInfoEventArgs(args, false, null));
                return;
            }

            if (IsMtDevice(args, UsbProductId.Production))
            {
                Raise(ProductionAdapterDeviceInfo, new ProductionAdapterDeviceInfoEventArgs(args, false, args.FriendlyName));
                return;
            }

            IPeripheral peripheral;
            bool isNew;
            lock (_lock)
            {
                _pendingNewDevices.RemoveAll(pending => pending.Name == args.Name);
                peripheral = _peripherals.FirstOrDefault(p => p.DeviceName == args.Name);
                isNew = peripheral == null;
                if (isNew)
                {
                    peripheral = _newPeripherals.FirstOrDefault(p => p.DeviceName == args.Name);
                    if (peripheral != null)
                    {
                        _newPeripherals.Remove(peripheral);
                    }
                }
            }

            if (peripheral == null)
            {
                Raise(UnsupportedDeviceInfo, new UnsupportedDeviceInfoEventArgs(args, false));
                return;
            }

            peripheral.Disconnect();
            peripheral.DeviceName = null;
            peripheral.FriendlyName = null;
            if (isNew)
            {
                Raise(SupportedDeviceUnplugged, new SupportedDeviceUnpluggedEventArgs(peripheral));
                Raise(DeviceRemoved, new PluggedDeviceInfoEventArgs(peripheral, false));
                peripheral.Dispose();
            }
            else
            {
                Raise(ConfiguredDevicePluggedInfo, new PluggedDeviceInfoEventArgs(peripheral, false));
                Raise(DeviceRemoved, new PluggedDeviceInfoEventArgs(peripheral, false));
            }
        }

        private static bool Matches(IPeripheral peripheral, UsbDeviceChangedEventArgs args)
        {
            var usbPeripheral = peripheral as IUsbPeripheral;
            return usbPeripheral != null
                   && usbPeripheral.VendorId == args.VendorId
                   && usbPeripheral.ProductId == args.ProductId
                   && string.Equals(usbPeripheral.SerialNumber ?? string.Empty, args.SerialNumber ?? string.Empty, StringComparison.Ordinal);
        }

        private void Raise<TEventArgs>(EventHandler<TEventArgs> handler, TEventArgs args) where TEventArgs : EventArgs
        {
            if (handler != null)
            {
                handler(this, args);
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
