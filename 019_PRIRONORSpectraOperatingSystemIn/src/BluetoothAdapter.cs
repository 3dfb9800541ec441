using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using log4net;

namespace PRIRONOR.Spectra.OperatingSystemInterface {
    /// <summary>
    /// The public part of the Bluetooth adapter
    /// </summary>
    public partial class BluetoothAdapter : IBluetoothAdapter, IDisposable {
        // Logging functions
        private static readonly ILog Logger = LogManager.GetLogger(typeof(BluetoothAdapter));
        /// <summary>
        /// Event that is raised when the Bluetooth adapter changes state
        /// </summary>
        private event EventHandler<BluetoothAdapterStateChangedEventArgs> _adapterStateChanged;
        /// <summary>
        /// These accessors are Synchronized, so add and remove lock on this instance and are
        /// serialized with each other.
        /// </summary>
        public event EventHandler<BluetoothAdapterStateChangedEventArgs> AdapterStateChanged {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _adapterStateChanged += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _adapterStateChanged -= value; }
        }
        /// <summary>
        /// Event that is raised when a Bluetooth device connects to, or disconnects from, a Bluetooth VCP
        /// </summary>
        private event EventHandler<BluetoothComPortChangedEventArgs> _comPortChanged;
        public event EventHandler<BluetoothComPortChangedEventArgs> ComPortChanged {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _comPortChanged += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _comPortChanged -= value; }
        }
        /// <summary>
        /// Event that is raised when a discoverable Bluetooth device is found
        /// </summary>
        private event EventHandler<BluetoothDeviceDiscoveredEventArgs> _deviceDiscovered;
        public event EventHandler<BluetoothDeviceDiscoveredEventArgs> DeviceDiscovered {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _deviceDiscovered += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _deviceDiscovered -= value; }
        }
        /// <summary>
        /// lock for state notification
        /// </summary>
        private static readonly Object NotifiedAdapterStateLock = new Object();

        /// <summary>
        /// Static, so configuration is serialized across all adapter instances, not just this one.
        /// </summary>
        private static readonly Object AdapterConfigurationLock = new Object();
        /*********************************************************************
        * private members
        *********************************************************************/
        /// <summary>
        /// Interface to the Bluetooth stack, null if the stack is unavailable
        /// </summary>
        private BluetoothAdapterInternal _internal;
        /// <summary>
        /// State of local Bluetooth adapter
        /// </summary>
        private BluetoothAdapterState _state = BluetoothAdapterState.NotReady;
        /// <summary>
        /// Status of the bluetooth adapter as reported by the Bluetooth stack
        /// </summary>
        private BluetoothHardwareStatus _hardwareStatus;
        /// <summary>
        /// Name of local adapter as reported by the Bluetooth stack
        /// </summary>
        private string _localName = string.Empty;
        /// <summary>
        /// Bluetooth address of local adapter
        /// </summary>
        private ulong _localAddress = 0;
        /// <summary>
        /// Scan enabled mask of the local adapter
        /// </summary>
        private byte _scanEnabledMask = 0;
        /// <summary>
        /// Radio mode of the local adapter
        /// </summary>
        private BTH_RADIO_MODE _radioMode = BTH_RADIO_MODE.BTH_POWER_OFF;
        /// <summary>
        /// Flag to indicate if SSP is supported by the local adapter
        /// </summary>
        private bool _isSSPSupported = false;
        /// <summary>
        /// The current state of the Adapter associated with a paired device
        /// </summary>
        private BluetoothRemoteDevice _pairDevice = null;
        /// <summary>
        /// The pin code used during a Paring operation
        /// </summary>
        private string _pairPinCode = string.Empty;
        /// <summary>
        /// List of discovered remote Bluetooth devices found
        /// </summary>
        private List<BluetoothRemoteDevice> _listDiscoveredDevices;
        /// <summary>
        /// List of paired devices retrieved from the registry
        /// </summary>
        private List<BluetoothRemoteDevice> _listPairedDevices;
        /// <summary>
        /// list of connected devices
        /// </summary>
        private List<BluetoothRemoteDevice> _listConnectedDevices;
        /// <summary>
        /// Used to store the last public adapter state that was notified
        /// </summary>
        private BluetoothAdapterState? _notifiedState = null;
        /// <summary>
        /// ensures that the bt stack is initialised only once
        /// </summary>
        private bool _initialized = false;
        /// <summary>
        /// ensures that the adapter is configured
        /// </summary>
        private bool _configured = false;
        /// <summary>
        /// This flag is used to avoid updating bt state too frequently during configuration.
        /// All state updates are done in rapid succession, so updating the state with every
        /// stack call is unnecessary
        /// </summary>
        private bool _doUpdate = false;
        /*********************************************************************
        * public members
        *********************************************************************/
        /// <summary>
        /// Constructor for the Bluetooth Adapter
        /// </summary>
        public BluetoothAdapter() {
            // Create Discovered device list
            _listDiscoveredDevices = new List<BluetoothRemoteDevice>();
            // Create Paired device list
            _listPairedDevices = new List<BluetoothRemoteDevice>();
            // Create Connected device list
            _listConnectedDevices = new List<BluetoothRemoteDevice>();
            // set logging verbosity of the interface
            BluetoothAdapterInternal.Verbosity = BluetoothAdapterInternal.LogVerbosity.Trace;
            // With no stack, _internal stays null, InitAdapter returns at once, and every
            // operation then reports NotAvailable or does nothing.
            if (BluetoothAdapterInternal.CheckBluetoothAvailable() == true) {
                // Create stack interface
                _internal = new BluetoothAdapterInternal(this);
            } else {
                // stack is unavailable
                _internal = null;
            }

            // prepare bt adapter
            InitAdapter();
        }

        /// <summary>
        /// State of the Bluetooth Adapter
        /// </summary>
        public BluetoothAdapterState AdapterState {
            get { return _state; }
        }
        /// <summary>
        /// Gets or sets the name of the local Bluetooth adapter
        /// </summary>
        public string Name {
            get { return _localName; }
            set {
                // Ignored silently before initialisation. ResumeUpdates rereads the name from the
                // stack, so the cached value ends up as whatever the stack reports.
                if (IsBluetoothStackAvailable() == false) { return; }
                PauseUpdates();
                if (BluetoothAdapterInternal.SetLocalName(value) == BluetoothReturnCode.NoError) {
                    _localName = value;
                }
                ResumeUpdates();
            }
        }
        /// <summary>
        /// Gets the bluetooth address of the local Bluetooth adapter
        /// </summary>
        public ulong LocalAddress {
            get { return _localAddress; }
        }
        /// <summary>
        /// Gets or sets the Radio mode of the local Bluetooth adapter
        /// </summary>
        public BluetoothRadioMode RadioMode {
            get { return (BluetoothRadioMode)_radioMode; }
            set {
                // Checks only the hardware status, not _configured, so this works while the
                // adapter is initialising or shutting down. The cast maps the two enums by numeric
                // value.
                if (IsAdapterAvailable() == false) { return; }
                BTH_RADIO_MODE pVal = (BTH_RADIO_MODE)value;
                // Compared against the cached mode, which UpdateState refreshes, to skip a
                // redundant stack call.
                if (_radioMode != pVal) {
                    PauseUpdates();
                    if (BluetoothAdapterInternal.SetRadioMode(pVal) == BluetoothReturnCode.NoError) {
                        _radioMode = pVal;
                    }
                    ResumeUpdates();
                }
            }
        }
        /// <summary>
        /// Gets a value indicating whether the Bluetooth adapter is currently connected
        /// </summary>
        public bool IsAdapterConnected {
            // Queries the stack on every read and overwrites _hardwareStatus as a side effect.
            get { return IsAdapterAvailable(); }
        }
        /// <summary>
        /// Gets a list of Bluetooth devices discovered by the local Bluetooth adapter
        /// </summary>
        public ReadOnlyCollection<BluetoothRemoteDevice> DiscoveredDevices {
            // The wrapper is a live view, so an in-place Clear or Add on the list shows through
            // it.
            get { return new ReadOnlyCollection<BluetoothRemoteDevice>(_listDiscoveredDevices); }
        }
        /// <summary>
        /// Gets a list of Bluetooth devides that have been paired with the local adapter
        /// </summary>
        public ReadOnlyCollection<BluetoothRemoteDevice> PairedDevices {
            // UpdatePairedDeviceList replaces this list instance, so a view returned earlier keeps
            // showing the old list.
            get { return new ReadOnlyCollection<BluetoothRemoteDevice>(_listPairedDevices); }
        }
        /// <summary>
        /// Gets a list of Bluetooth devides that are connected to the adapter
        /// </summary>
        public ReadOnlyCollection<BluetoothRemoteDevice> ConnectedDevices {
            get { return new ReadOnlyCollection<BluetoothRemoteDevice>(_listConnectedDevices); }
        }
        /// <summary>
        /// Enables/disables the discovery mode of the local Bluetooth adapter
        /// </summary>
        /// <param name="duration"></param>
        public BluetoothReturnCode StartDiscoveryMode(int duration) {
            // Only allowed from Idle. The state becomes Discovering only when OnInquiryStarted
            // arrives, not here, and duration is passed through unchecked.
            if (IsAdapterReady() == false) { return BluetoothReturnCode.NotAvailable; }
            if (AdapterState != BluetoothAdapterState.Idle) { return BluetoothReturnCode.InvalidState; }
            return BluetoothAdapterInternal.StartInquiryAsync(duration);
        }
        /// <summary>
        /// Cancels the discovery mode of the local Bluetooth adapter
        /// </summary>
        public BluetoothReturnCode AbortDiscoveryMode() {
            if (IsAdapterReady() == false) { return BluetoothReturnCode.NotAvailable; }
            if (_state != BluetoothAdapterState.Discovering) { return BluetoothReturnCode.InvalidState; }
            return BluetoothAdapterInternal.CancelInquiry();
        }
        /// <summary>
        /// Pairs a local Bluetooth device with the adapter
        /// </summary>
        public BluetoothReturnCode PairDevice(BluetoothRemoteDevice device, string pin) {
            if (IsAdapterReady() == false) { return BluetoothReturnCode.NotAvailable; }
            if (AdapterState != BluetoothAdapterState.Idle) { return BluetoothReturnCode.InvalidState; }
            // device and pin must be non-null. Paired status is matched by address, not by
            // instance.
            if (IsDevicePaired(device) == true) {
                LogError("PairDevice", "Device already paried");
                return BluetoothReturnCode.RemoteDeviceAlreadyPaired;
            }
            // PIN length must be 1 to 16 characters inclusive. It is checked on the SSP path too,
            // because the stored PIN is sent in OnPairingPinCodeRequest.
            if (pin.Length < 1 || pin.Length > 16) {
                LogError("PairDevice", String.Format(CultureInfo.InvariantCulture, "Invalid pin length {0}", pin.Length));
                return BluetoothReturnCode.InvalidArgument;
            }
            PauseUpdates();
            // In case the device has already been (partially) paired revoke any information
            BluetoothAdapterInternal.RevokeLinkKey(device);
            BluetoothAdapterInternal.RevokePIN(device);
            // Device, PIN and Pairing state are stored before the request so that pairing
            // callbacks from the stack find them.
            _pairPinCode = pin; // Save pin for future use
            _pairDevice = device;
            _state = BluetoothAdapterState.Pairing;
            // Sent directly because updates are paused, and UpdateState would return without
            // notifying.
            SendAdapterStateChangedEvent(); // Notify adapter state change
            BluetoothReturnCode pairError = BluetoothReturnCode.NoError;
            if (_isSSPSupported == true) {
                // If device supports SSP switch to SSP mode for pairing (regardless of user specified pin code)
                pairError = BluetoothAdapterInternal.PairRequestSSP(device);
            } else {
                // Pair request with specific pin code
                pairError = BluetoothAdapterInternal.PairRequestSimple(device, pin);
            }
            // The state stays Pairing here; it returns to Idle only in the pairing callbacks.
            ResumeUpdates();
            return pairError;
        }

        /// <summary>
        /// Removes a known Bluetooth device from the paired list of devices
        /// </summary>
        public BluetoothReturnCode RemovePairedDevice(BluetoothRemoteDevice device) {
            if (IsBluetoothStackAvailable() == false) { return BluetoothReturnCode.NotAvailable; }
            // Needs only an initialised stack, not a configured adapter, but is refused while
            // pairing is in progress.
            if (AdapterState == BluetoothAdapterState.Pairing) { return BluetoothReturnCode.InvalidState; }
            if (IsDevicePaired(device) == false) {
                LogError("RemovePairedDevice", "Device not paried");
                return BluetoothReturnCode.RemoteDeviceNotPaired;
            }
            if (IsDeviceConnected(device) == true) {
                LogError("RemovePairedDevice", "Device is connected");
                return BluetoothReturnCode.RemoteDeviceInUse;
            }
            PauseUpdates();
            // Revoke link key and PIN (Remove persistant storage)
            BluetoothAdapterInternal.RevokeLinkKey(device);
            BluetoothAdapterInternal.RevokePIN(device);
            // List.Remove matches by equality, not by address. ResumeUpdates then reloads the list
            // from the stack.
            _listPairedDevices.Remove(device);
            ResumeUpdates();
            return BluetoothReturnCode.NoError;
        }

        /// <summary>
        /// Opens a connection to the specified COM port
        /// </summary>
        /// <param name="device">Remote device</param>
        /// <param name="port">COM port number</param>
        /// <returns></returns>
        public BluetoothReturnCode OpenComPort(BluetoothRemoteDevice device, uint port) {
            if (IsAdapterReady() == false) { return BluetoothReturnCode.NotAvailable; }
            if (AdapterState != BluetoothAdapterState.Idle) { return BluetoothReturnCode.InvalidState; }
            if (IsDevicePaired(device) == false) {
                LogError("OpenComPort", "Device not paried");
                return BluetoothReturnCode.RemoteDeviceNotPaired;
            }
            if (IsDeviceConnected(device) == true) {
                LogError("OpenComPort", "Device in use");
                return BluetoothReturnCode.RemoteDeviceInUse;
            }
            // Port numbers 1 to 9 inclusive are accepted (COM1 to COM9).
            if (port < 1 || port > 9) {
                LogError("OpenComPort", String.Format(CultureInfo.InvariantCulture, "COM Port out of range: {0}", port));
                return BluetoothReturnCode.InvalidArgument;
            }
            // _internal is non-null here because IsAdapterReady succeeded.
            if (_internal.IsComPortInUse(port) == true) {
                LogError("OpenComPort", String.Format(CultureInfo.InvariantCulture, "COM Port already in use: {0}", port));
                return BluetoothReturnCode.DeviceInUse;
            }
            PauseUpdates();
            BluetoothReturnCode err = _internal.RegisterBluetoothComPort(device, port);
            if (err == BluetoothReturnCode.NoError) {
                // Added only on success. OnComPortConnected may add the same device again, and
                // AddConnectedDevice ignores that duplicate by address.
                AddConnectedDevice(device);
            }
            ResumeUpdates();
            return err;
        }
        /// <summary>
        /// Gets the COM port asociated with a specified device
        /// 
        /// The port number is in the format X (e.g. 1) for port COM1
        /// </summary>
        /// <param name="device">Device to find the COM port for</param>
        /// <returns>COM port number, 0 in case of error</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1305", Justification = "Generates system log string, no translation required")]
        public uint GetComPortNumber(BluetoothRemoteDevice device) {
            // 0 means not ready or not found; valid ports are 1 to 9.
            if (IsAdapterReady() == false) { return 0; }
            return _internal.GetBluetoothComPortNumber(device);
        }
        /// <summary>
        /// Closes the connection of an open COM port
        /// </summary>
        /// <param name="device">Remote Device</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Globalization", "CA1305", Justification = "Generates system log string, no translation required")]
        public BluetoothReturnCode CloseComPort(BluetoothRemoteDevice device) {
            if (IsAdapterReady() == false) { return BluetoothReturnCode.NotAvailable; }
            if (AdapterState != BluetoothAdapterState.Idle) { return BluetoothReturnCode.InvalidState; }
            if (IsDeviceConnected(device) == false) {
                LogError("CloseComPort", "Device not in use");
                return BluetoothReturnCode.RemoteDeviceNotInUse;
            }
            PauseUpdates();
            BluetoothReturnCode err = _internal.DeregisterBluetoothComPort(device);
            // Removed from the connected list even when deregistration fails.
            RemoveConnectedDevice(device);
            ResumeUpdates();
            return err;
        }

        /// <summary>
        /// Stack callbacks from BluetoothAdapterInternal. Those gated on readiness are ignored
        /// until the adapter is configured.
        /// </summary>
        internal void OnInquiryStarted() {
            if (IsAdapterReady() == false) { return; }
            _state = BluetoothAdapterState.Discovering;
            // Cleared in place, so existing DiscoveredDevices views become empty too.
            _listDiscoveredDevices.Clear();
            UpdateState();
        }

        internal void OnDeviceDiscovered(BluetoothRemoteDevice device) {
            if (IsAdapterReady() == false) { return; }
            // No duplicate check, so a device reported twice appears twice.
            _listDiscoveredDevices.Add(device);
            UpdateState();
            if (_deviceDiscovered != null) {
                _deviceDiscovered(this, new BluetoothDeviceDiscoveredEventArgs() { RemoteDevice = device });
            }
        }

        internal void OnInquiryCompleted() {
            if (IsAdapterReady() == false) { return; }
            _state = BluetoothAdapterState.Idle;
            UpdateState();
        }

        /// <summary>
        /// Cancel and completion both return to Idle.
        /// </summary>
        internal void OnInquiryCancel() {
            if (IsAdapterReady() == false) { return; }
            _state = BluetoothAdapterState.Idle;
            UpdateState();
        }

        internal void OnAdapterStateChanged() {
            // The only callback with no readiness check; UpdateState does its own checks.
            UpdateState();
        }

        internal void OnPairingPinCodeRequest() {
            if (IsAdapterReady() == false) { return; }
            // A PIN request when no pairing of ours is in progress resets to Idle and sends no
            // reply.
            if (_state != BluetoothAdapterState.Pairing) {
                _state = BluetoothAdapterState.Idle;
                _pairPinCode = string.Empty;
                return;
            }
            if (_pairDevice == null) {
                _state = BluetoothAdapterState.Idle;
                _pairPinCode = string.Empty;
                return;
            }
            // The stored PIN is sent on the SSP path as well.
            BluetoothAdapterInternal.SendPinCodeReplySSP(_pairDevice, _pairPinCode);
        }

        internal void OnPairingCompleted(BluetoothReturnCode errorReason) {
            if (IsAdapterReady() == false) { return; }
            if (_state != BluetoothAdapterState.Pairing) {
                _state = BluetoothAdapterState.Idle;
                _pairPinCode = string.Empty;
                return;
            }
            // Idle is set before the device check, so a completion always ends the Pairing state.
            _state = BluetoothAdapterState.Idle;
            if (_pairDevice == null) { return; }
            // Added only on success and when not already present. UpdateState then reloads the
            // list from the stack when updates are enabled.
            if ((errorReason == BluetoothReturnCode.NoError) && (IsDevicePaired(_pairDevice) == false)) {
                _listPairedDevices.Add(_pairDevice);
            }
            _pairDevice = null;
            _pairPinCode = string.Empty;
            UpdateState();
        }

        /// <summary>
        /// Matched by address among paired devices. An unknown address leaves the connected list
        /// unchanged, but the event is still raised.
        /// </summary>
        internal void OnComPortConnected(ulong address, uint port) {
            if (IsAdapterAvailable() == false) { return; }
            foreach (BluetoothRemoteDevice device in _listPairedDevices) {
                if (device.Address == address) {
                    AddConnectedDevice(device);
                }
            }
            SendComPortChangedEvent(port, true);
            UpdateState();
        }

        internal void OnComPortDisconnected(ulong address, uint port) {
            if (IsAdapterAvailable() == false) { return; }
            foreach (BluetoothRemoteDevice device in _listPairedDevices) {
                if (device.Address == address) {
                    RemoveConnectedDevice(device);
                }
            }
            SendComPortChangedEvent(port, false);
            UpdateState();
        }
        /// <summary>
        /// Initialize the adapter, and register to recieve notifications from the OS
        /// </summary>
        private void InitAdapter() {
            if (_internal == null) { return; }
            // Runs only once; InitAdapter is called from the constructor.
            if (_initialized == true) { return; }
            BluetoothReturnCode ret = _internal.StartBluetoothNotifications();
            // Failure of either registration counts as failure of initialisation.
            ret = Combine(ret, _internal.RegisterSecurityUI());
            if (ret != BluetoothReturnCode.NoError) {
                LogError("InitAdapter", "Failed to register for notifications");
                DeInitAdapter();
                return;
            }
            _initialized = true;
            // Setting the flag true and then pausing makes ResumeUpdates see false, so exactly one
            // UpdateState runs after configuration.
            _doUpdate = true; // Allow updates now that notifications are running
            PauseUpdates(); // Stop any updates while configuring
            ConfigureAdapter();
            ResumeUpdates(); // Let updates happen now that we are configured
        }

        /// <summary>
        /// DeInitialise adapter and unregister for notifications
        /// </summary>
        private void DeInitAdapter() {
            // Order: COM ports first, then security UI, then notifications. A failed step is
            // logged and the next step still runs.
            if (IsAdapterAvailable() == false) { return; }
            if (_initialized == false) { return; }
            _doUpdate = false; // Stop changes to public state after de-initialisation
            if (_internal.DeregisterAllBluetoothComPorts() != BluetoothReturnCode.NoError) {
                LogError("DeInitAdapter", "Failed to deregister COM ports");
            }
            if (_internal.DeregisterSecurityUI() != BluetoothReturnCode.NoError) {
                LogError("DeInitAdapter", "Failed to deregister security UI");
            }
            if (_internal.StopBluetoothNotifications() != BluetoothReturnCode.NoError) {
                LogError("DeInitAdapter", "Failed to deregister from notifications");
            }
            _initialized = false;
            _configured = false;
        }

        /// <summary>
        /// Forces a configuration reset of the primary HCI device of the local Bluetooth adapter
        /// </summary>
        private void ConfigureAdapter() {
            if (IsAdapterAvailable() == false) { return; }
            lock (AdapterConfigurationLock) {
                if (_configured == true) { return; }
                // If the hardware is not running, _configured stays false, and a later UpdateState
                // retries once it is.
                BluetoothReturnCode err = BluetoothAdapterInternal.GetHardwareStatus(out _hardwareStatus);
                if (err != BluetoothReturnCode.NoError) {
                    LogError("ConfigureAdapter", "Failed to get hardware status");
                    return;
                }
                if (_hardwareStatus != BluetoothHardwareStatus.HCI_HARDWARE_RUNNING) {
                    return;
                }
                byte mask = 3;
                // obtain, then reset radio modes
                BTH_RADIO_MODE radioMode = 0;
                // The mode read here is written back after the scan mask, so the radio keeps its
                // current mode.
                err = BluetoothAdapterInternal.GetRadioMode(out radioMode);
                err = Combine(err, BluetoothAdapterInternal.SetScanEnabledMask(mask));
				err = Combine(err, BluetoothAdapterInternal.SetRadioMode(radioMode));
                err = Combine(err, BluetoothAdapterInternal.ClearInquiryFilter());
                err = Combine(err, BluetoothAdapterInternal.InitSSP());
                err = Combine(err, BluetoothAdapterInternal.SetAuthenticationEnabled(true));
                // Recorded even when the configuration below fails.
                _isSSPSupported = BluetoothAdapterInternal.IsSPPSupported();
                // Any failure leaves _configured false and the state unchanged, so UpdateState
                // retries later.
                if (err != BluetoothReturnCode.NoError) {
                    LogError("ConfigureAdapter", "Failed to set configuration");
                    return;
                }
                _state = BluetoothAdapterState.Idle;
                _configured = true;
            }
        }

        /// <summary>
        /// Stop updates of the bt state
        /// </summary>
        private void PauseUpdates() {
            // A single flag, not a counter. Any ResumeUpdates re-enables updates even inside an
            // outer pause, and a Resume without a Pause does nothing.
            _doUpdate = false;
        }

        /// <summary>
        /// Allow updates of the bt state again and update it
        /// </summary>
        private void ResumeUpdates() {
            if (_doUpdate == false) {
                _doUpdate = true;
                UpdateState();
            }
        }

        /// <summary>
        /// Update state of stack and adapter
        /// </summary>
        private void UpdateState() {
            
            // Order: stack state, paired list, then adapter state. A failed step aborts without
            // raising an event.
            if (_doUpdate == false) { return; }
            if (IsBluetoothStackAvailable() == false) { return; }
            // stack update is required for the remaining updates
            if (!UpdateBluetoothStackState()) { return; }
            // paired list is required for configuring the stack
            if (!UpdatePairedDeviceList()) { return; }
            // Update adapter state
            if (_hardwareStatus == BluetoothHardwareStatus.HCI_HARDWARE_RUNNING) {
                if (!UpdateAdapterState()) { return; }
                // Reconfigure the stack if required
                if (_configured == false) {
                    ConfigureAdapter();
                }
            } else {
                // Adapter is unavailable
                _state = BluetoothAdapterState.NotReady;
                _localAddress = 0;
                // remove connected devices if the adapter has been reset
                if (_configured == true) {
                    _configured = false;
                    RemoveConnectedDevices();
                }
            }
            // Inform upper layers of state change
            SendAdapterStateChangedEvent();
        }
        /// <summary>
        /// Update the state from the bluetooth stack
        /// </summary>
        /// <returns>true if all state was updated successfully, false otherwise</returns>
        private bool UpdateBluetoothStackState() {
            // The out fields are assigned by each call even when a later call fails, so cached
            // values can change on a failed update.
            BluetoothReturnCode err = BluetoothAdapterInternal.GetHardwareStatus(out _hardwareStatus);
			err = Combine(err, BluetoothAdapterInternal.GetRadioMode(out _radioMode));
            // name may still be available while the radio is functioning
            err = Combine(err, BluetoothAdapterInternal.GetLocalName(out _localName));
            if (err != BluetoothReturnCode.NoError) {
                LogError("UpdateBluetoothStackState", "Failed to get status from bluetooth stack");
                return false;
            } 
            return true;
        }
        /// <summary>
        /// update stored information about paried devices
        /// </summary>
        /// <returns>true if the information was updated successfully, false otherwise</returns>
        private bool UpdatePairedDeviceList() {
            BluetoothReturnCode err = BluetoothReturnCode.NoError;
            // A new list instance replaces the old one on every update.
            _listPairedDevices = BluetoothAdapterInternal.GetPairedDeviceList(out err);
            if (err != BluetoothReturnCode.NoError) {
                LogError("UpdatePairedDeviceList", "Failed to get list of paired devices from registry");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Update state of adapter
        /// </summary>
        /// <returns>true if information is available, false otherwise</returns>
        private bool UpdateAdapterState() {
            BluetoothReturnCode err = BluetoothAdapterInternal.GetLocalAddress(out _localAddress);
            err = Combine(err, BluetoothAdapterInternal.GetScanEnabledMask(out _scanEnabledMask));
            if (err != BluetoothReturnCode.NoError) {
                LogError("UpdateAdapterState", "Failed to get status from adapter");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Sends a BluetoothAdapterStateChanged message to subscribers that the adapter has
        /// changed state (monitoring)
        /// </summary>
        private void SendAdapterStateChangedEvent() {
            // Compare and record happen under the lock. The handler runs outside it, so a handler
            // can call back in without blocking on this lock.
            EventHandler<BluetoothAdapterStateChangedEventArgs> temp = null;
            BluetoothAdapterStateChangedEventArgs args = null;
            lock (NotifiedAdapterStateLock) {
                // The first call always notifies because nothing has been recorded yet.
                if (_notifiedState.HasValue == false || _notifiedState != AdapterState) {
                    // Start construction of event if there is an event to send
                    args = new BluetoothAdapterStateChangedEventArgs() { AdapterState = AdapterState };
                    temp = _adapterStateChanged;
                    // Update notified state regardless of whether there are subscribers
                    _notifiedState = AdapterState;
                }
            }
            // Notify changes to subscribers outside of the lock, using the local event copies taken under the lock
            if ((temp != null) && (args != null)) {
                temp(this, args);
            }
        }
        /// <summary>
        /// Sends a BluetoothComPortChanged message to subscribers that a com port on the adapter
        /// has been connected or disconnected to or from a Bluetooth device
        /// </summary>
        /// <param name="port">port that changed state</param>
        /// <param name="connected">new state of port (true if connected to a bt device)</param>
        private void SendComPortChangedEvent(uint port, bool connected) {
            BluetoothComPortChangedEventArgs eventData = new BluetoothComPortChangedEventArgs { Port = port, Connected = connected };
            // Edge case will cause unsubscribe and event fire attempt concurrently
            EventHandler<BluetoothComPortChangedEventArgs> handler = _comPortChanged;
            if (handler != null) {
                handler(this, eventData);
            }
        }

        /// <summary>
        /// Check that the bluetooth stack is ready to perform adapter tasks
        /// </summary>
        /// <returns>Adapter is ready for use</returns>
        private bool IsAdapterReady() {
            // Does not query the hardware; it relies on _configured, which UpdateState clears when
            // the hardware stops.
            return IsBluetoothStackAvailable() && _configured;
        }

        /// <summary>
        /// Check that the bluetooth stack is initialising, running,
        /// or shutting down
        /// </summary>
        /// <returns></returns>
        private bool IsAdapterAvailable() {
            if (IsBluetoothStackAvailable() == false) { return false; }
            // Overwrites _hardwareStatus. Initialising and shutdown count as available, not only
            // running.
            BluetoothReturnCode err = BluetoothAdapterInternal.GetHardwareStatus(out _hardwareStatus);
            if (err != BluetoothReturnCode.NoError) { return false; }
            return _hardwareStatus == BluetoothHardwareStatus.HCI_HARDWARE_INITIALIZING ||
                _hardwareStatus == BluetoothHardwareStatus.HCI_HARDWARE_SHUTDOWN ||
                _hardwareStatus == BluetoothHardwareStatus.HCI_HARDWARE_RUNNING;
        }

        /// <summary>
        /// Check initialization state
        /// </summary>
        private bool IsBluetoothStackAvailable() {
            if (_initialized == false || _internal == null) { return false; }
            return true;
        }
        /// <summary>
        /// checks that the device is located in the paried device list
        /// </summary>
        /// <param name="device">remote device</param>
        /// <returns>true if device is paired, false otherwise</returns>
        private bool IsDevicePaired(BluetoothRemoteDevice device) {
            foreach (BluetoothRemoteDevice paired in _listPairedDevices) {
                // Matched by address, so a different instance with the same address counts as
                // paired. device must be non-null.
                if (paired.Address == device.Address) { return true; }
            }
            return false;
        }
        private void AddConnectedDevice(BluetoothRemoteDevice device) {
            foreach (BluetoothRemoteDevice connected in _listConnectedDevices) {
                if (connected.Address == device.Address) { return; }
            }
            _listConnectedDevices.Add(device);
        }
        private void RemoveConnectedDevice(BluetoothRemoteDevice device) {
            // Collected first, because removing from a List inside its own foreach throws
            // InvalidOperationException.
            List<BluetoothRemoteDevice> removeList = new List<BluetoothRemoteDevice>();
            foreach (BluetoothRemoteDevice connected in _listConnectedDevices) {
                if (connected.Address == device.Address) {
                    removeList.Add(connected);
                }
            }
            foreach (BluetoothRemoteDevice removed in removeList) {
                _listConnectedDevices.Remove(removed);
            }
        }
        private void RemoveConnectedDevices() {
            // Only reached from UpdateState, after the stack availability check, so _internal is
            // non-null.
            BluetoothReturnCode err = _internal.DeregisterAllBluetoothComPorts();
            if (err != BluetoothReturnCode.NoError) {
                LogError("RemoveConnectedDevices", "Failed to deregister all com ports");
            }
            _listConnectedDevices.Clear();
        }
        /// <summary>
        /// checks that the device is located in the connected device list
        /// </summary>
        /// <param name="device">remote device</param>
        /// <returns>true if device is connected, false otherwise</returns>
        private bool IsDeviceConnected(BluetoothRemoteDevice device) {
            foreach (BluetoothRemoteDevice paired in _listConnectedDevices) {
                if (paired.Address == device.Address) { return true; }
            }
            return false;
        }
        /// <summary>
        /// Log a message
        /// </summary>
        /// <param name="method"></param>
        /// <param name="error"></param>
        [SuppressMessage("Microsoft.Usage", "CA1801", Justification = "Debug output, parameter is requried")]
        private static void LogError(string method, string error) {
            // Example: "Device in use in OpenComPort".
            Logger.Error(String.Format(CultureInfo.InvariantCulture, "{0} in {1}", error, method));
        }

        private static BluetoothReturnCode Combine(BluetoothReturnCode returCodePrevious, BluetoothReturnCode returnCodeCurrent) {
            return BluetoothAdapterInternal.Combine(returCodePrevious, returnCodeCurrent);
        }

    }
    // class
}
// namespace
