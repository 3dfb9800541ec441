/*
 * Wraps an operating-system Bluetooth adapter and exposes scanning, pairing, connecting and
 * disconnecting remote devices over virtual COM ports, plus the local name and an on/off setting
 * that are both written to the audit trail. USB notifications for the dongle set IsPlugged and
 * start a polling timer, and adapter state events set IsActive, which starts a scan each time it
 * becomes true. Every adapter operation runs through StartAndFinishActionInIdleState, which takes
 * one lock and uses two reset events to wait for the adapter to be idle before and after the
 * action. Pairing, scanning and COM-port disconnect handling are queued on a blockable worker,
 * while Connect, Disconnect and Unpair block the caller. StartActivating must run before any
 * events arrive, and Deactivate, which Dispose also calls, removes the same handlers again.
 */
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.Communication.Serial;
using PRIRONOR.Spectra.OperatingSystemInterface;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.IO.Ports;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.Bluetooth
{
    /// <summary>
    /// Represents all interactions possible with a Bluetooth Adapter.
    /// </summary>
    public sealed class DaVinciBluetoothAdapter : IDaVinciBluetoothAdapter, IDisposable
    {
        #region Fields

        /// <summary>
        /// Maximum number of seconds for discovery mode
        /// </summary>
        private const int ScanTimeoutSeconds = 8;

        /// <summary>
        /// The maximum number of seconds after which the adapter is supposed to be idle after a synchronized synchronous method was triggered
        /// </summary>
        private const int StateChangeTimeoutSeconds = 15;

        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(DaVinciBluetoothAdapter));

        /// <summary>
        /// Adapter from the system control service that all radio, discovery, pairing and COM-port
        /// calls go to; its AdapterState drives the two signals below.
        /// </summary>
        private readonly IBluetoothAdapter _bluetoothAdapter;

        private readonly IDeviceNotificationService _deviceNotificationService;

        /// <summary>
        /// Queue that StartPairing, StartScanForDevices and OnComPortChanged hand work to, so those
        /// callers return at once instead of sitting through the idle-state waits.
        /// </summary>
        private readonly IWorker _blockableBusinessWorker;

        /// <summary>
        /// Set by UpdateSignals whenever the adapter reports Idle and cleared only in
        /// ResetAndUpdateSignals; WaitIdleStateSignal blocks on it for up to 15 seconds.
        /// </summary>
        private readonly ManualResetEvent _idleStateSignal;

        /// <summary>
        /// Counterpart of the idle signal, set when the adapter reports any state other than Idle;
        /// waiting on it confirms that a started operation such as discovery or pairing has really
        /// begun.
        /// </summary>
        private readonly ManualResetEvent _nonIdleStateSignal;

        /// <summary>
        /// Length of time the 100 ms polling timer keeps trying to bring the adapter up after a
        /// plug-in before giving up.
        /// </summary>
        private readonly TimeSpan _activatonAfterStartupOrDonglePlugInTimeout = TimeSpan.FromSeconds(30);

        /// <summary>
        /// Maps each COM port number opened by Connect to its device. It is read and changed only
        /// inside StartAndFinishActionInIdleState, so _stateChangeLock serializes all access to it.
        /// </summary>
        private readonly Dictionary<uint, DaVinciBluetoothRemoteDevice> _openedBluetoothPortsMap = new Dictionary<uint, DaVinciBluetoothRemoteDevice>();

        /// <summary>
        /// Guards _scanResultCallbacks, which StartScanForDevices and FireScanFinished touch from
        /// different threads.
        /// </summary>
        private readonly object _scanResultCallbackLock = new object();

        //lower level lock, used to sync activation and deactivation which may arrive from different worker threads
        private readonly object _activationLock = new object();

        //high level lock, used to sync synchronous methods, which require the adapter to be in idle state
        private readonly object _stateChangeLock = new object();

        private readonly ICommunicationSettings _communicationSettings;

        private readonly IAuditTrailService _auditTrailService;

        /// <summary>
        /// Makes a second Dispose call a logged no-op.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// After construction this is written only by the IsActive setter, under _activationLock.
        /// </summary>
        private bool _isActive;
        
        /// <summary>
        /// Presence of the dongle. It starts from IsAdapterConnected and is then updated only by
        /// OnDeviceChanged.
        /// </summary>
        private bool _isPlugged;

        /// <summary>
        /// Polling timer created on each dongle attach event; its callback disposes it once the
        /// adapter is active or the 30 second window has passed.
        /// </summary>
        private Timer _acivatingAfterStartupOrDonglePlugInTimer;

        /// <summary>
        /// Compared with the 30 second timeout on each timer tick.
        /// </summary>
        private DateTime _activationAfterStartupOrDonglePlugInStartTime;

        /// <summary>
        /// Multicast delegate of callbacks waiting for the current scan; null means no scan with a
        /// callback is pending.
        /// </summary>
        private Action<BluetoothActionFinishedEventArgs> _scanResultCallbacks;

        #endregion

        #region Events

        /// <summary>
        /// Event indicating the status of the device was changed.
        /// </summary>
        public event EventHandler DeviceStatusChanged;

        /// <summary>
        /// Event indicating the communication with the remote Bluetooth device was terminated.
        /// </summary>
        public event EventHandler<BluetoothRemoteDeviceEventArgs> RemoteDeviceDisconnected;

        /// <summary>
        /// Event indicating that a Bluetooth scan was finished.
        /// </summary>
        public event EventHandler<BluetoothActionFinishedEventArgs> ScanFinished;

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether the adapter is ready to be used.
        /// </summary>
        /// <value>true if the adapter is ready to be used, false otherwise</value>
        public bool IsActive
        {
            get { return _isActive; }
            // Compare-and-set under the lock, so only the thread that actually changes the value
            // goes on to start a scan and raise the event, and both happen outside the lock.
            private set
            {
                // same approach as in OnDeviceChanged
                lock (_activationLock)
                {
                    if (_isActive == value)
                    {
                        return;
                    }

                    _isActive = value;
                }

                // Only a change to true starts a scan, which has no callback and is queued on the
                // worker; DeviceStatusChanged fires on both transitions.
                if (_isActive)
                {
                    //the adapter is pretty much idle at that point, trigger a scan to update the list of already known remote devices
                    Log.Debug("Activating - now the Bluetooth infrastructure is ready to be used, triggering a scan");
                    StartScanForDevices();
                }

                FireAdapterStatusChangedEvent();
            }
        }

        /// <summary>
        /// Gets or sets the local Bluetooth name.
        /// </summary>
        public string Name
        {
            // The name comes from the stored settings, not from the adapter, so it can be read
            // while the dongle is unplugged.
            get { return _communicationSettings.BluetoothId; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new InvalidOperationException("Bluetooth adapter name cannot be null or empty.");
                }

                SetName(value);
            }
        }

        /// <summary>
        /// Goes straight to SetName, so unlike the Name setter it does not reject a null or empty
        /// name.
        /// </summary>
        public void ImportName(string name)
        {
            SetName(name);
        }

        /// <summary>
        /// Does nothing when the name is unchanged. Otherwise it stores the name in settings,
        /// pushes it to the adapter and records the old and new values in the audit trail, e.g. "A"
        /// to "B" writes one entry, while "A" to "A" writes none.
        /// </summary>
        private void SetName(string name)
        {
            var before = _communicationSettings.BluetoothId;
            if (before != name)
            {
                // A null stored id is logged as an empty string.
                Log.InfoFormat(CultureInfo.InvariantCulture, "Change bluetooth id from {0} to {1}",
                    string.IsNullOrEmpty(_communicationSettings.BluetoothId) ? string.Empty : _communicationSettings.BluetoothId,
                    name);
                _communicationSettings.BluetoothId = name;
                _bluetoothAdapter.Name = name;
                AddAuditTrailEntryForBluetoothId(before, name);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the adapter is connected to the equipment.
        /// </summary>
        /// <value>true if the adapter is connected, false otherwise</value>
        public bool IsPlugged 
        {
            get { return _isPlugged; }
            // Raises DeviceStatusChanged only when the value really changes; unlike IsActive it
            // takes no lock.
            private set 
            {
                if(_isPlugged == value)
                {
                    return;
                }
                _isPlugged = value;
                FireAdapterStatusChangedEvent();
            }
        }

        /// <summary>
        /// True when the dongle is unplugged or the adapter is inactive. The public operations then
        /// return early, report an empty result or throw, and both wait helpers skip their waits.
        /// </summary>
        private bool IsAdapterDisabled
        {
            get { return !IsPlugged || !IsActive; }
        }

        /// <summary>
        /// Public entry point; the adapter starts inactive and becomes active only through the
        /// state handlers after StartActivating.
        /// </summary>
        public DaVinciBluetoothAdapter(ICommunicationSettings communicationSettings, IDeviceNotificationService deviceNotificationService, IAuditTrailService auditTrailService) : this(false, communicationSettings, deviceNotificationService, auditTrailService)
        {
        }

        /// <summary>
        /// Internal constructor exposing the possibility to prevent automatic activation. It can be used by test code.
        /// <param name="isActive">Indicating whether the adapter initially is active or not</param>
        /// <param name="communicationSettings">Instance which holds all the communication settings</param>
        /// <param name="deviceNotificationService">Instance which enables device change notification functionality</param>
        /// </summary>
        internal DaVinciBluetoothAdapter(bool isActive, ICommunicationSettings communicationSettings, IDeviceNotificationService deviceNotificationService, IAuditTrailService auditTrailService)
        {
            // Audit trail and settings are required. The notification service is optional and
            // falls back to a new DeviceNotificationService, while the worker and the OS adapter
            // come from service locators.
            _auditTrailService = ParameterHelper.ThrowIfNull(auditTrailService, "auditTrailService");
            _communicationSettings = ParameterHelper.ThrowIfNull(communicationSettings, "communicationSettings");
            _deviceNotificationService = deviceNotificationService;

            _blockableBusinessWorker = ServiceLocator.Default.GetInstance<IWorker>("BlockableBusinessWorker");

            _bluetoothAdapter = OperatingSystemServicesLocator.Current.GetInstance<ISystemControlService>().BluetoothAdapter;
            _isPlugged = _bluetoothAdapter.IsAdapterConnected;

            _isActive = isActive;
            
            // Exactly one of the two signals starts out set, matching the adapter state at
            // construction.
            _idleStateSignal = new ManualResetEvent(_bluetoothAdapter.AdapterState == BluetoothAdapterState.Idle);
            _nonIdleStateSignal = new ManualResetEvent(_bluetoothAdapter.AdapterState != BluetoothAdapterState.Idle);

            if (_deviceNotificationService == null)
            {
                _deviceNotificationService = new DeviceNotificationService();
            }
        }

        #endregion

        /// <summary>
        /// Restores the local name first, then subscribes to adapter state, COM-port and USB device
        /// events and starts listening for Bluetooth dongles. Activation itself happens later, when
        /// the timer or OnStateChanged finds the adapter running.
        /// </summary>
        public void StartActivating(string defaultBluetoothId)
        {
            Log.Debug("StartActivating");
            RestoreBluetoothId(defaultBluetoothId);
            _bluetoothAdapter.AdapterStateChanged += OnStateChanged;
            _bluetoothAdapter.ComPortChanged += OnComPortChanged;
            _deviceNotificationService.UsbDeviceChanged += OnDeviceChanged;            
            _deviceNotificationService.StartListener(new[] { DeviceClass.UsbBluetoothAdapter });
        }

        /// <summary>
        /// Deactivates the Bluetooth Adapter
        /// </summary>
        public void Deactivate()
        {
            Log.Debug("Deactivate");
            // Turns the radio off and clears IsActive, which raises DeviceStatusChanged, before
            // removing the handlers in the reverse order of StartActivating; IsPlugged keeps its
            // value.
            _bluetoothAdapter.RadioMode = BluetoothRadioMode.Off;
            IsActive = false;

            _deviceNotificationService.StopListener();
            _deviceNotificationService.UsbDeviceChanged -= OnDeviceChanged;
            _bluetoothAdapter.ComPortChanged -= OnComPortChanged;
            _bluetoothAdapter.AdapterStateChanged -= OnStateChanged;
        }

        /// <summary>
        /// Raised by the adapter on its own thread; the handling is moved to the worker because it
        /// waits for the idle state.
        /// </summary>
        private void OnComPortChanged(object sender, BluetoothComPortChangedEventArgs e)
        {
            _blockableBusinessWorker.DoTask(()=>
            {
                OnComPortChangedOnBlockableBusinessWorker(e);
            });
        }
        /// <summary>
        /// Only disconnections are handled. The map lookup and removal run inside the idle-state
        /// lock, and RemoteDeviceDisconnected is raised after that lock is released.
        /// </summary>
        private void OnComPortChangedOnBlockableBusinessWorker(BluetoothComPortChangedEventArgs e)
        {
            if (e.Connected)
            {
                return;
            }

            Log.InfoFormat("Device got disconnected on port: {0}", e.Port);
            DaVinciBluetoothRemoteDevice disconnectedDevice = null;

            EventHandler<BluetoothRemoteDeviceEventArgs> handler = null;

            StartAndFinishActionInIdleState(() =>
            {
                // A port that Connect did not record, for example one reused through
                // ConnectionAlreadyOpen, is only logged, so handler stays null and no event is
                // raised.
                if (_openedBluetoothPortsMap.ContainsKey(e.Port) == false)
                {
                    Log.DebugFormat("An unknown device has disconnected from port: {0}", e.Port);
                    return;
                }
                disconnectedDevice = _openedBluetoothPortsMap[e.Port];
                Log.DebugFormat("Disconnecting device detected. Serial number: {0}",
                    disconnectedDevice.SerialNumber);
                _openedBluetoothPortsMap.Remove(e.Port);
                // The handler is captured here and invoked after StartAndFinishActionInIdleState
                // has returned.
                handler = RemoteDeviceDisconnected;
            });

            if (handler != null)
            {
                handler(this, new BluetoothRemoteDeviceEventArgs(disconnectedDevice));
            }
        }

        /// <summary>
        /// Builds a fresh merged list from the three adapter collections on every read; this
        /// property takes no lock itself.
        /// </summary>
        private List<BluetoothScanResultItem> DiscoveredDevicesSnapshot
        {
            get
            {
                var devices = ConvertToScanResultItems(
                    _bluetoothAdapter.ConnectedDevices,
                    _bluetoothAdapter.DiscoveredDevices,
                    _bluetoothAdapter.PairedDevices);

                return devices;
            }
        }

        /// <summary>
        /// Returns an empty collection when the adapter is disabled. Otherwise the snapshot is
        /// taken inside StartAndFinishActionInIdleState, so it is read only after the adapter has
        /// gone idle.
        /// </summary>
        public ReadOnlyCollection<BluetoothScanResultItem> DiscoveredDevices
        {
            get
            {
                if (IsAdapterDisabled)
                {
                    return new ReadOnlyCollection<BluetoothScanResultItem>(new List<BluetoothScanResultItem>());
                }

                Log.Debug("Get discovered devices");
                ReadOnlyCollection<BluetoothScanResultItem> result = null;
                StartAndFinishActionInIdleState(() =>
                    {
                        result = new ReadOnlyCollection<BluetoothScanResultItem>(DiscoveredDevicesSnapshot);
                    });
                return result;
            }
        }

        /// <summary>
        /// Raises the ScanFinished event first, then takes the pending callbacks under the lock and
        /// clears them. Each callback therefore runs once, and a callback registered afterwards
        /// starts a new scan.
        /// </summary>
        private void FireScanFinished(BluetoothActionFinishedEventArgs eventArgs)
        {
            Log.Debug("Scan finished");

            var handler = ScanFinished;

            if (handler != null)
            {
                handler(this, eventArgs);
            }

            Action<BluetoothActionFinishedEventArgs> scanResultCallbacks;

            lock (_scanResultCallbackLock)
            {
                scanResultCallbacks = _scanResultCallbacks;
                _scanResultCallbacks = null;
            }

            if (scanResultCallbacks != null)
            {
                scanResultCallbacks(eventArgs);
            }
        }

        /// <summary>
        /// A stored id is preferred. If sanitizing leaves it unchanged, it is pushed to the adapter
        /// directly with no audit entry; otherwise the sanitized form goes through the Name setter,
        /// which stores and audits it. The default id is used only when nothing is stored, and
        /// nothing happens when both are empty.
        /// </summary>
        private void RestoreBluetoothId(string defaultBluetoothId)
        {
            var currentBluetoothId = _communicationSettings.BluetoothId;

            //Try to set the last used BT id, if saved
            if (!string.IsNullOrEmpty(currentBluetoothId))
            {
                var sanitizedBluetoothId = ValidationHelper.ReplaceInvalidBluetoothNameCharacters(currentBluetoothId);
                var equals = currentBluetoothId.Equals(sanitizedBluetoothId);
                if (equals)
                {
                    _bluetoothAdapter.Name = _communicationSettings.BluetoothId;
                }
                else
                {
                    Name = sanitizedBluetoothId;
                }

                return;
            }

            //No BT Id set by the user so far, use the default one passed by the constructor
            if (!string.IsNullOrEmpty(defaultBluetoothId))
            {
                var sanitizedBluetoothId = ValidationHelper.ReplaceInvalidBluetoothNameCharacters(defaultBluetoothId);
                Name = sanitizedBluetoothId;
            }
        }

        /// <summary>
        /// Concatenates connected, discovered and paired devices in that order and removes
        /// duplicates through the equality of BluetoothScanResultItem, so the first occurrence,
        /// taken from the connected list, is kept.
        /// </summary>
        private static List<BluetoothScanResultItem> ConvertToScanResultItems(
            ReadOnlyCollection<BluetoothRemoteDevice> connectedSpectraDevices,
            ReadOnlyCollection<BluetoothRemoteDevice> discoveredSpectraDevices,
            ReadOnlyCollection<BluetoothRemoteDevice> pairedSpectraDevices)
        {
            var connectedDevices = connectedSpectraDevices.Select(device => new BluetoothScanResultItem(DaVinciBluetoothRemoteDevice.Create(device))).ToList();
            var discoveredDevices = discoveredSpectraDevices.Select(device => new BluetoothScanResultItem(DaVinciBluetoothRemoteDevice.Create(device))).ToList();
            var pariedDevices = pairedSpectraDevices.Select(device => new BluetoothScanResultItem(DaVinciBluetoothRemoteDevice.Create(device))).ToList();

            var devices = connectedDevices.ToList();
            devices.AddRange(discoveredDevices);
            devices.AddRange(pariedDevices);
            devices = devices.Distinct().ToList();

            // Flags are derived from membership in each list. For example, a device found only in
            // the paired list gets IsAvailable false, IsConnected false and IsPaired true, and a
            // device that is both connected and paired gets all three true.
            devices.ForEach(d =>
                {
                    d.IsAvailable = connectedDevices.Contains(d) || discoveredDevices.Contains(d);
                    d.IsConnected = connectedDevices.Contains(d);
                    d.IsPaired = pariedDevices.Contains(d);
                });
            return devices;
        }

        /// <summary>
        /// Starts pairing process with the specified Bluetooth device.
        /// </summary>
        /// <param name="discoveredDevice">Device with which pairing will be done</param>
        /// <param name="pin">Pin used for pairing</param>
        /// <param name="callback">Callback which will be triggered with the result of the remote device</param>
        public void StartPairing(DaVinciBluetoothRemoteDevice discoveredDevice, string pin, Action<BluetoothActionFinishedEventArgs> callback)
        {
            Log.Debug("Start pairing");
            _blockableBusinessWorker.DoTask(() => PairOnBusinessWorker(discoveredDevice, pin, callback));
        }

        private void PairOnBusinessWorker(DaVinciBluetoothRemoteDevice discoveredDevice, string pin, Action<BluetoothActionFinishedEventArgs> callback)
        {
            Log.Debug("Pairing");
            ParameterHelper.ThrowIfNull(callback, "Pairing result callback must not be null.");

            // A disabled adapter reports the same empty result as a successful pairing.
            if (IsAdapterDisabled)
            {
                Log.Debug("Ignore pairing request, adapter is disabled");
                callback(new BluetoothActionFinishedEventArgs());
                return;
            }
            
            try
            {
                // This converted device is used only for log and error messages; the pairing call
                // converts the device again.
                var spectraDevice = discoveredDevice.ToBluetoothRemoteDevice();

                var result = BluetoothReturnCode.Success;
                // A running discovery keeps the adapter in the Discovering state, which the idle
                // wait below would otherwise have to sit through.
                CancelScan();
                StartAndFinishActionInIdleState(() =>
                    {
                        result = _bluetoothAdapter.PairDevice(discoveredDevice.ToBluetoothRemoteDevice(), pin);
                        // PairDevice only starts pairing. Waiting for the PairingDevices
                        // (non-idle) signal makes sure the surrounding idle wait covers the
                        // pairing itself. A rejected request never leaves idle, so its error is
                        // reported without that wait.
                        if (result == BluetoothReturnCode.Success)
                        {
                            WaitNonIdleStateSignal(BluetoothAdapterState.Pairing);
                        }
                    });
                // Checked outside the lambda, after the final idle wait. AuthenticationError
                // becomes an InvalidOperationException and any other code becomes an IOException,
                // and both reach the callback below.
                if (result != BluetoothReturnCode.Success)
                {
                    throw CreatePairingException(result, spectraDevice);
                }

                Log.InfoFormat("Successfully paired Bluetooth device: {0}", ToString(spectraDevice));
                callback(new BluetoothActionFinishedEventArgs());
            }
            catch (InvalidOperationException exception)
            {
                callback(new BluetoothActionFinishedEventArgs(exception));
            }
            catch (IOException exception)
            {
                callback(new BluetoothActionFinishedEventArgs(exception));
            }
        }
        
        /// <summary>
        /// Unpairs the specified Bluetooth device.
        /// </summary>
        /// <param name="discoveredDevice">Device to unpair</param>
        /// <exception cref="System.InvalidOperationException">if the specified device was not paired or was connected</exception>
        public void Unpair(DaVinciBluetoothRemoteDevice discoveredDevice)
        {
            CancelScan();
            StartAndFinishActionInIdleState(() =>
            {
                BluetoothReturnCode result = _bluetoothAdapter.RemovePairedDevice(discoveredDevice.ToBluetoothRemoteDevice());
                if (result != BluetoothReturnCode.Success)
                {
                    throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, "Error dunring unpairing Bluetooth device. Result: {0}", result));
                }
            });
        }

        /// <summary>
        /// Makes connection to the specfied remote device by opening a virtual serial communication COM port.
        /// </summary>
        /// <param name="remoteDevice">Device with which connection will be made</param>
        /// <returns>The virtual serial port through which the communication with the remote device can happen</returns>
        public IVirtualSerialPort Connect(DaVinciBluetoothRemoteDevice remoteDevice)
        {
            var spectraDevice = remoteDevice.ToBluetoothRemoteDevice();
            Log.InfoFormat("Connect to {0}", ToString(spectraDevice));

            if (IsAdapterDisabled)
            {
                throw new InvalidOperationException("Error during connection. Bluetooth adapter is off.");
            }

            IVirtualSerialPort resultPort = null;

            CancelScan();
            StartAndFinishActionInIdleState(() =>
                {
                    // The unsigned counter stops cleanly: after i is 1 it becomes 0, which fails
                    // the i >= 1 test.
                    for (uint i = 9; i >= 1; --i)
                    {
                        //61152: Added a lower bound limit to the COM Port to avoid the 2.4 GHz Bluetooth hardware and 
                        //       the communication liabrary' port enumeration to conflict with each other.
                        if (_openedBluetoothPortsMap.ContainsKey(i) == true)
                        {
                            continue;
                        }
                        var result = _bluetoothAdapter.OpenComPort(spectraDevice, i);
                        if (result == BluetoothReturnCode.Success)
                        {
                            Log.DebugFormat("Opening COM port {0}", i);
                            resultPort = CreateVirtualSerialPort(i);
                            _openedBluetoothPortsMap.Add(i, remoteDevice);
                            return;
                        }

                        // When the device already has an open connection, its existing port is
                        // reused without a new map entry. Any other failure code moves on to the
                        // next lower port.
                        if (result == BluetoothReturnCode.ConnectionAlreadyOpen)
                        {
                            var comPort = _bluetoothAdapter.GetComPortNumber(spectraDevice);
                            Log.DebugFormat("Using already opened COM port {0}", comPort);
                            resultPort = CreateVirtualSerialPort(comPort);
                            return;
                        }
                    }

                    //no port available, disconnect
                    var handler = RemoteDeviceDisconnected;
                    if (handler != null)
                    {
                        handler(this, new BluetoothRemoteDeviceEventArgs(remoteDevice));
                    }

                    throw new IOException(String.Format(CultureInfo.InvariantCulture,
                        "No COM port could be opened for Bluetooth device. {0}", ToString(spectraDevice)));
                });

            return resultPort;
        }

        /// <summary>
        /// The address is formatted in upper-case hexadecimal after the "0x" prefix.
        /// </summary>
        private static string ToString(BluetoothRemoteDevice remoteDevice)
        {
            return String.Format(CultureInfo.InvariantCulture,
                "Remote Bluetooth device: {0} (0x{1}).", remoteDevice.Name,
                remoteDevice.Address.ToString("X", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Disconnects the connection to the specifed remote device.
        /// </summary>
        /// <param name="remoteDevice">Device to disconnect</param>
        public void Disconnect(DaVinciBluetoothRemoteDevice remoteDevice)
        {
            if (IsAdapterDisabled)
            {
                return;
            }
            var spectraDevice = remoteDevice.ToBluetoothRemoteDevice();
            Log.InfoFormat("Disconnect from {0}", ToString(spectraDevice));

            CancelScan();
            StartAndFinishActionInIdleState(() =>
            {
                // The port number is fetched before CloseComPort, while the connection still
                // exists, and is used afterwards to drop the map entry.
                var port = _bluetoothAdapter.GetComPortNumber(spectraDevice);
                BluetoothReturnCode result = _bluetoothAdapter.CloseComPort(spectraDevice);
                if (result != BluetoothReturnCode.Success)
                {
                    throw new IOException(String.Format(CultureInfo.InvariantCulture,
                    "Bluetooth connection could not be closed: {0}. {1}", result,
                    ToString(spectraDevice)));
                }

                //For unknown reasons, BluetoothReturnCode can be "Success" and the port is still in _openedBluetoothPortsMap
                if (_openedBluetoothPortsMap.ContainsKey(port))
                {
                    _openedBluetoothPortsMap.Remove(port);
                }
                else
                {
                    //In that case, only log a warning
                    Log.WarnFormat("Port was not found in the internal Bluetooth port list during disconnection: COM{0}", port);
                }
            });
        }

        /// <summary>
        /// Cancels an ongoing Bluetooth scan, if any.
        /// </summary>
        public void CancelScan()
        {
            Log.Debug("Cancel scan if any running.");
            _bluetoothAdapter.AbortDiscoveryMode();
        }

        #region IDisposable Members

        /// <summary>
        /// Pending scan callbacks are dropped before deactivating, so they are never invoked. Once
        /// the signals are disposed, any later wait is caught by SignalDisposeSafeCall and only
        /// logged.
        /// </summary>
        public void Dispose()
        {
            Log.Debug("Dispose");

            if (_isDisposed)
            {
                Log.Debug("Ignore dispose as already disposed");
                return;
            }

            _scanResultCallbacks = null;
            Deactivate();
            _deviceNotificationService.Dispose();
            if(_acivatingAfterStartupOrDonglePlugInTimer != null)
            {
                _acivatingAfterStartupOrDonglePlugInTimer.Dispose();
            }

            _idleStateSignal.Dispose();
            _nonIdleStateSignal.Dispose();
            _isDisposed = true;

            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// Requires the radio to be on and the state to be neither NotReady nor Unknown; for
        /// example, Discoverable with Idle gives true, while Off gives false in any state.
        /// </summary>
        private bool IsSpectraAdapterActive
        {
            get
            {
                return _bluetoothAdapter.RadioMode != BluetoothRadioMode.Off &&
                    _bluetoothAdapter.AdapterState != BluetoothAdapterState.NotReady &&
                    _bluetoothAdapter.AdapterState != BluetoothAdapterState.Unknown;
            }
        }

        /// <summary>
        /// Only sets a signal and never clears one. After the states Idle and then Discovering,
        /// both signals are set until ResetAndUpdateSignals runs, which is why the idle-state
        /// wrapper resets before it waits.
        /// </summary>
        private void UpdateSignals()
        {
            SignalDisposeSafeCall(() =>
            {
                if (_bluetoothAdapter.AdapterState == BluetoothAdapterState.Idle)
                {
                    _idleStateSignal.Set();
                }
                else
                {
                    _nonIdleStateSignal.Set();
                }
            });
        }

        /// <summary>
        /// Clears both signals and then sets the one matching the current state, so a wait sees
        /// only the present state and not a stale earlier one.
        /// </summary>
        private void ResetAndUpdateSignals()
        {
            SignalDisposeSafeCall(() =>
                {
                    _idleStateSignal.Reset();
                    _nonIdleStateSignal.Reset();
                });
            UpdateSignals();
        }

        /// <summary>
        /// Ignores every device except the USB Bluetooth dongle driver. An attach sets IsPlugged
        /// and starts the activation poll, while a detach only clears IsPlugged and updates the
        /// signals, leaving IsActive unchanged.
        /// </summary>
        private void OnDeviceChanged(object sender, UsbDeviceChangedEventArgs e)
        {
            //Only the Bluetooth USB dongle is of interest here.
            if (e.Name != "bthusb" 
                || e.DeviceClass != DeviceClass.UsbBluetoothAdapter)
            {
                return;
            }

            IsPlugged = e.Attached;
            
            if(IsPlugged)
            {
                Log.DebugFormat("OnDeviceChanged - Adapter plugged. State: {0}, RadioMode: {1}, BT enabled: {2}", 
                    _bluetoothAdapter.AdapterState, 
                    _bluetoothAdapter.RadioMode, 
                    SystemSettings.Communication.IsBluetoothEnabled);

                // Ticks every 100 ms, starting 100 ms after the attach.
                _acivatingAfterStartupOrDonglePlugInTimer = new Timer(OnActivatingAfterStartupOrDonglePlugInTimerCallback, null, TimeSpan.FromMilliseconds(100), TimeSpan.FromMilliseconds(100));
                _activationAfterStartupOrDonglePlugInStartTime = DateTime.Now;
            }

            UpdateSignals();
        }

        /// <summary>
        /// Each tick writes the radio mode from the system setting. When the adapter reports
        /// active, the signals and IsActive are updated and the timer is disposed. With Bluetooth
        /// disabled the radio stays off, so the timer runs the full 30 seconds and stops without
        /// logging an error.
        /// </summary>
        private void OnActivatingAfterStartupOrDonglePlugInTimerCallback(object state)
        {
            _bluetoothAdapter.RadioMode = SystemSettings.Communication.IsBluetoothEnabled ? BluetoothRadioMode.Discoverable : BluetoothRadioMode.Off;
            if (IsSpectraAdapterActive)
            {
                Log.Debug("ActivatingTimerCallback - Bluetooth adapter is active and can be used");
                UpdateSignalsAndProperties();
                _acivatingAfterStartupOrDonglePlugInTimer.Dispose();
            }

            if(DateTime.Now - _activationAfterStartupOrDonglePlugInStartTime > _activatonAfterStartupOrDonglePlugInTimeout)
            {
                if(SystemSettings.Communication.IsBluetoothEnabled)
                {
                    Log.ErrorFormat("ActivatingTimerCallback - the Bluetooth adapter did not become active within {0} second.", (int)_activatonAfterStartupOrDonglePlugInTimeout.TotalSeconds);
                }
                _acivatingAfterStartupOrDonglePlugInTimer.Dispose();
            }
        }

        /// <summary>
        /// Every adapter state change refreshes the signals and IsActive; a change of IsActive to
        /// true then queues a scan.
        /// </summary>
        private void OnStateChanged(object sender, BluetoothAdapterStateChangedEventArgs e)
        {
            Log.Debug("OnStateChanged");
            UpdateSignalsAndProperties();
        }

        /// <summary>
        /// The signals are updated before IsActive, so a waiter sees the new state before
        /// DeviceStatusChanged fires.
        /// </summary>
        private void UpdateSignalsAndProperties()
        {
            Log.DebugFormat("UpdateSignalsAndProperties - spectra adapter state: {0}", _bluetoothAdapter.AdapterState);

            UpdateSignals();
            IsActive = IsSpectraAdapterActive;
        }

        /// <summary>
        /// Starts scanning for nearby Bluetooth devices.
        /// </summary>
        /// <param name="callback">Triggered after the scan finished. BluetoothScanResult might be null if an error occurred.</param>
        public void StartScanForDevices(Action<BluetoothActionFinishedEventArgs> callback)
        {
            Log.Info("Start scan for Bluetooth devices");

            if (callback != null)
            {
                lock (_scanResultCallbackLock)
                {
                    if (_scanResultCallbacks == null)
                    {
                        _scanResultCallbacks += callback;
                    }
                    else
                    {
                        Log.Debug("A scan is already ongoing, no need to trigger a new scan.");

                        _scanResultCallbacks += callback;
                        return;
                    }
                }
            }

            _blockableBusinessWorker.DoTask(ScanForDevicesOnBusinessWorker);
        }

        public void StartScanForDevices()
        {
            StartScanForDevices(null);
        }

        /// <summary>
        /// A disabled adapter reports a finished scan with no error. Otherwise discovery starts for
        /// 8 seconds, the non-idle wait confirms it began, and the final idle wait in the wrapper
        /// lasts until it ends, so ScanFinished fires only after discovery is complete.
        /// </summary>
        private void ScanForDevicesOnBusinessWorker()
        {            
            if (IsAdapterDisabled)
            {
                Log.Debug("Ignoring scan request as adapter is disabled");
                FireScanFinished(new BluetoothActionFinishedEventArgs());
                return;
            }

            try
            {
                StartAndFinishActionInIdleState(() =>
                    {
                        BluetoothReturnCode result = _bluetoothAdapter.StartDiscoveryMode(ScanTimeoutSeconds);

                        if (result != BluetoothReturnCode.Success)
                        {
                            throw new IOException(String.Format(CultureInfo.InvariantCulture, "Error when starting to scan for remote Bluetooth devices: {0}.", result));
                        }
                        WaitNonIdleStateSignal(BluetoothAdapterState.Discovering);
                    });

                // The devices are logged from a new snapshot taken outside the idle-state lock.
                DiscoveredDevicesSnapshot.ForEach(d => Log.DebugFormat("Found device: {0}", d));

                FireScanFinished(new BluetoothActionFinishedEventArgs());
            }
            catch (IOException exception)
            {
                FireScanFinished(new BluetoothActionFinishedEventArgs(exception));
            }
            catch (InvalidOperationException exception)
            {
                FireScanFinished(new BluetoothActionFinishedEventArgs(exception));
            }
        }

        /// <summary>
        /// Serializes all adapter operations. The adapter must be idle within 15 seconds before the
        /// action runs, and the finally block waits again for idle even when the action throws, so
        /// the next caller starts from a settled adapter.
        /// </summary>
        private void StartAndFinishActionInIdleState(Action action)
        {
            // the _stateChangeLock is important to make sure we don't start two actions at the same time
            // otherwise, while an action is running, the adapter could go idle because the action finished,
            // whereas the second action actually did not start yet (because of a thread switch which could happen at different spots)
            lock (_stateChangeLock)
            {
                try
                {                    
                    //in a tread save manner, clear the signals, so we won't fall through by random
                    //trigger state setting in a separate thread verify, the actual state after a change
                    //this way, we will, either deal with a deadlock in the Spectra code within the OS abstraction 
                    //or deal with the timeout, we introduced to handle state changes. Both will indicate, that
                    //we need to fix our design.
                    ResetAndUpdateSignals();
                    WaitIdleStateSignal();
                    Log.Debug("StartAndFinishActionInIdleState start...");

                    action();
                }
                finally
                {
                    ResetAndUpdateSignals();
                    WaitIdleStateSignal();
                    Log.Debug("StartAndFinishActionInIdleState finished.");
                }
            }
        }

        /// <summary>
        /// Skipped entirely when the adapter is disabled. A timeout after 15 000 ms throws with
        /// Idle as the expected state, and a disposed signal is logged and treated as if the wait
        /// had succeeded.
        /// </summary>
        private void WaitIdleStateSignal()
        {
            if (IsAdapterDisabled)
            {
                return;
            }

            SignalDisposeSafeCall(() =>
            {
                var success = _idleStateSignal.WaitOne(StateChangeTimeoutSeconds * 1000, false);
                if (!success)
                {
                    throw CreateBluetoothAdapterStateException(BluetoothAdapterState.Idle, _bluetoothAdapter.AdapterState);
                }
            });
        }

        /// <summary>
        /// The expected state is used only in the timeout message; the wait itself returns on any
        /// non-idle state.
        /// </summary>
        private void WaitNonIdleStateSignal(BluetoothAdapterState expectedState)
        {
            if (IsAdapterDisabled)
            {
                return;
            }

            SignalDisposeSafeCall(() =>
            {
                var success = _nonIdleStateSignal.WaitOne(StateChangeTimeoutSeconds * 1000, false);
                if (!success)
                {
                    throw CreateBluetoothAdapterStateException(expectedState, _bluetoothAdapter.AdapterState);
                }
            });
        }

        /// <summary>
        /// Swallows only ObjectDisposedException, which WaitOne, Set and Reset throw on a disposed
        /// event; the timeout exceptions raised inside the action still propagate.
        /// </summary>
        private static void SignalDisposeSafeCall(Action action)
        {
            try
            {
                action();
            }
            catch (ObjectDisposedException exception)
            {
                Log.WarnFormat("Bluetooth Adapter was disposed while it was in use. Exception: {0}", exception);
            }
        }

        /// <summary>
        /// With the constant at 15, the message reports 15 seconds together with the expected and
        /// current states.
        /// </summary>
        private static Exception CreateBluetoothAdapterStateException(BluetoothAdapterState expectedState, BluetoothAdapterState currentState)
        {
            return new InvalidOperationException(String.Format(CultureInfo.InvariantCulture,
                "Bluetooth adapter was not in the expected state within {0} sec. Expected state: {1}. Current state: {2}",
                StateChangeTimeoutSeconds, expectedState, currentState));
        }

        /// <summary>
        /// Port 7, for example, becomes "COM7" with a 2000 ms write timeout.
        /// </summary>
        private static VirtualSerialPort CreateVirtualSerialPort(uint i)
        {
            return new VirtualSerialPort(new SerialPort("COM" + i) {WriteTimeout = 2000});
        }

        /// <summary>
        /// Invoked synchronously on whichever thread changed the state: the timer, the notification
        /// service, the adapter events or the worker.
        /// </summary>
        private void FireAdapterStatusChangedEvent()
        {
            var handler = DeviceStatusChanged;
            if (handler != null)
            {
                //fire event on whatever thread the adapter's state changed happened. 
                //hit callbacks do their own thread switching, therefore, BT event notification should not arrive in the UI thread anymore
                handler(this, new EventArgs());
            }
        }
        #region property "Connectable"

        /// <summary>
        /// Reads and writes the stored enable flag. A real change switches the radio between
        /// Discoverable and Off and writes one audit entry with the translated old and new values,
        /// while setting the same value does nothing.
        /// </summary>
        public bool Connectable
        {
            get { return _communicationSettings.IsBluetoothEnabled; }
            set
            {
                if (_communicationSettings.IsBluetoothEnabled == value) return;

                var before = ValueTranslator.TranslateActiveInactive(_communicationSettings.IsBluetoothEnabled);
                var after = ValueTranslator.TranslateActiveInactive(value);

                _communicationSettings.IsBluetoothEnabled = value;

                var radioMode = value ? BluetoothRadioMode.Discoverable : BluetoothRadioMode.Off;
                Log.DebugFormat("Set RadioMode: {0}", radioMode);
                _bluetoothAdapter.RadioMode = radioMode;

                AddAuditTrailEntryForBluetoothActivation(before, after);
            }
        }

        /// <summary>
        /// Records the activation change as a Modify entry; the keys in braces are passed to the
        /// audit trail unchanged.
        /// </summary>
        private void AddAuditTrailEntryForBluetoothActivation(string before, string after)
        {
            var messageParameter = new AuditTrailParameter("{SystemSettingsBluetoothViewContentActivation}", before, after);

            var auditTrailEntry = new AuditTrailEntry("{SystemSettingsBluetoothAction}", ActionType.Modify, new[] { messageParameter });
            _auditTrailService.AddEntry(auditTrailEntry);
        }

        /// <summary>
        /// Same entry shape as the activation entry, but for a change of the local Bluetooth id.
        /// </summary>
        private void AddAuditTrailEntryForBluetoothId(string before, string after)
        {
            var messageParameter = new AuditTrailParameter("{SystemSettingsBluetoothViewContentBluetoothIdentification}", before, after);

            var auditTrailEntry = new AuditTrailEntry("{SystemSettingsBluetoothAction}", ActionType.Modify, new[] { messageParameter });
            _auditTrailService.AddEntry(auditTrailEntry);
        }

        #endregion

        /// <summary>
        /// Both exception types are caught by PairOnBusinessWorker and passed to the pairing
        /// callback rather than thrown to the caller.
        /// </summary>
        private static Exception CreatePairingException(BluetoothReturnCode result, BluetoothRemoteDevice spectraDevice)
        {
            if (result == BluetoothReturnCode.AuthenticationError)
            {
                return new InvalidOperationException(String.Format(CultureInfo.InvariantCulture,
                "Authentication error occurred during pairing with device: {0}", ToString(spectraDevice)));
            }

            return new IOException(String.Format(CultureInfo.InvariantCulture,
                            "Error during pairing remote Bluetooth device: {0}. {1}", result, ToString(spectraDevice)));
        }
    }
}
