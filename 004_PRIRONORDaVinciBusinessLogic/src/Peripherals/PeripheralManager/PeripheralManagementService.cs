using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.Engineering;
using PRIRONOR.DaVinci.Devices.Peripherals;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.BaseFramework.Transactions;
using PRIRONOR.Spectra.OperatingSystemInterface;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.PeripheralManager
{
    /// <summary>
    /// Bridges the peripheral manager to clients: forwards plug and unplug reports, watches
    /// updateable devices until their firmware status is known, drives one firmware update at a
    /// time and registers sample changer peripherals with the device configuration. All access to
    /// the peripheral manager and the shared state goes through _lock.
    /// </summary>
    public class PeripheralManagementService : IPeripheralManagementService, IActivatableService, IDisposable
    {
        private readonly object _lock = new object();
        /// <summary>
        /// One one-shot timer for each updateable device still initializing.
        /// </summary>
        private readonly IDictionary<IUpdateableDevice, Timer>
            _updateablePeripheralTimers;
        private readonly int _peripheralInitializingTimeout;
        private readonly IWorker _businessWorker;
        private readonly ILockTransactionScopeFactory _transactionFactory;
        private readonly IAuditTrailService _auditTrailService;
        private readonly IDeviceConfigurationService _deviceConfigurationService;
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private IPeripheralManager _peripheralManager;
        /// <summary>
        /// At most one device is updated at a time. Null when no update is running.
        /// </summary>
        private IUpdateableDevice _deviceUnderUpdate;
        private SoftwareUpdateProcessStatus _softwareUpdateProcessStatus;

        /// <summary>
        /// Peripherals added to the device configuration by this service, so they can be removed
        /// again on Deactivate.
        /// </summary>
        private List<IPeripheral> _registeredPeripherals;

        public PeripheralManagementService(IPeripheralManager peripheralManager, int peripheralInitializingTimeout,
            IWorker businessWorker, ILockTransactionScopeFactory transactionFactory, IAuditTrailService auditTrailService,
            IDeviceConfigurationService deviceConfigurationService)
        {
            _peripheralManager = ParameterHelper.ThrowIfNull(peripheralManager, "peripheralManager");
            _updateablePeripheralTimers = new Dictionary<IUpdateableDevice, Timer>();
            _peripheralInitializingTimeout = peripheralInitializingTimeout;
            _softwareUpdateProcessStatus = SoftwareUpdateProcessStatus.NoUpdateStarted;
            _businessWorker = ParameterHelper.ThrowIfNull(businessWorker, "businessWorker");
            _transactionFactory = ParameterHelper.ThrowIfNull(transactionFactory, "transactionFactory");
            _auditTrailService = ParameterHelper.ThrowIfNull(auditTrailService, "auditTrailService");
            _deviceConfigurationService = ParameterHelper.ThrowIfNull(deviceConfigurationService, "deviceConfigurationService");

            _registeredPeripherals = new List<IPeripheral>();
        }

        #region IPeripheralManagementService Members
        public event EventHandler<SupportedDeviceInfoEventArgs> SupportedDeviceInfo;

        public event EventHandler<FtdiDevicePluggedEventArgs> FtdiDevicePlugged;

        public event EventHandler<DetachDeviceInfoEventArgs> DetachedDeviceInfo;


        public event EventHandler<UpdateProgressEventArgs> UpdateProgressChanged;
        public event EventHandler<AttachDeviceInfoEventArgs> UpdateableDeviceDetected;
        

        public event EventHandler<EventArgs> UpdateStateChanged;

        public IEnumerable<IPeripheral> Peripherals
        {
            get
            {
                lock (_lock)
                {
                    // Returns a copy, so callers can enumerate it without holding the lock.
                    return _peripheralManager.Peripherals.ToArray();
                }
            }
        }

        public void RegisterPeripheral(IPeripheral peripheral)
        {
            lock (_lock)
            {
                _peripheralManager.RegisterPeripheral(peripheral);
            }
        }

        public void UnregisterPeripheral(IPeripheral peripheral)
        {
            lock (_lock)
            {
                _peripheralManager.UnregisterPeripheral(peripheral);
            }
        }

        public void GenerateUniqueName(IPeripheral peripheral)
        {
            lock (_lock)
            {
                _peripheralManager.GenerateUniqueName(peripheral);
            }
        }

        public IPeripheral ConfigurePeripheral(UsbDeviceChangedEventArgs args, FtdiDevice device)
        {
            IPeripheral peripheral;
            lock (_lock)
            {
                peripheral = _peripheralManager.ConfigurePeripheral(args, device);
            }
            return peripheral;
        }

        public UpdateableDeviceInfo GetDeviceInfoForUpdateableDevice(string deviceSerialNumber)
        {
            IUpdateableDevice deviceToUpdate = GetUpdateableDevice(deviceSerialNumber);
            if (deviceToUpdate != null)
            {
                // Returns null when no connected updateable device has this serial number.
                return new UpdateableDeviceInfo(deviceToUpdate.DeviceTypeName, deviceToUpdate.DeviceVersion,
                                                deviceToUpdate.IsSoftwareUpdateOptional);
            }

            // Catch the case where an update was failed without further remark.
            // Example could be that the dialog did not pop up at all since to device is not plugged in but the
            // update process was stated.
            if (UpdateProcessState != SoftwareUpdateProcessStatus.NoUpdateStarted)
            {
                UpdateProcessState = SoftwareUpdateProcessStatus.Failed;
            }
            return null;
        }

        
        public void UpdateDevice(string deviceSerialNumber)
        {
            IUpdateableDevice deviceToUpdate = GetUpdateableDevice(deviceSerialNumber);
            if (deviceToUpdate == null)
            {
                // An unknown serial number, for example a device that has been unplugged, ends the
                // process as Failed instead of throwing.
                UpdateProcessState = SoftwareUpdateProcessStatus.Failed;
                return;
            }

            bool updateProcessFailed = false;
            lock (_lock)
            {
                // Handlers are attached before Update() is called so that progress and reconnect
                // events raised as soon as the update begins are not lost.
                _deviceUnderUpdate = deviceToUpdate;
                _deviceUnderUpdate.UpdateProgressChanged += DeviceToUpdateOnUpdateProgressChanged;
                _deviceUnderUpdate.ConnectionStateChanged += DeviceUnderUpdateOnConnectionStateChanged;
                // Kept for the audit trail entry, because the device reports its new version once
                // the update succeeds.
                _deviceVersionBeforeUpdate = deviceToUpdate.DeviceVersion;

                try
                {
                    _deviceUnderUpdate.Update();
                    Log.InfoFormat("Start update of device {0} from version {1}", _deviceUnderUpdate, _deviceUnderUpdate.DeviceVersion);
                }
                catch (SpectraOperationRefusedException ex)
                {
                    Log.ErrorFormat("Update of device {0} failed. Exception: {1}", _deviceUnderUpdate, ex);
                    UnregisterDeviceUnderUpdate();
                    _deviceVersionBeforeUpdate = null;
                    updateProcessFailed = true;
                }
            }

            if (updateProcessFailed)
            {
                UpdateProcessState = SoftwareUpdateProcessStatus.Failed;
            }
            else
            {
                UpdateProcessState = SoftwareUpdateProcessStatus.StartRequested;
            }
        }

        public SoftwareUpdateProcessStatus UpdateProcessState
        {
            get
            {
                lock (_lock)
                {
                    return _softwareUpdateProcessStatus;
                }
            }
            private set
            {
                lock (_lock)
                {
                    if (_softwareUpdateProcessStatus == value) return;
                    _softwareUpdateProcessStatus = value;
                }
                // The event is raised outside the lock so handlers can read UpdateProcessState
                // again without contention. Setting the same value twice raises nothing.
                UpdateStateChanged.Raise(this, new EventArgs());
            }
        }

        public void FinishUpdate(string deviceSerialNumber)
        {
            IUpdateableDevice device;
            lock (_lock)
            {
                // At some point during the updating progress the device under update may be released. The update dialog will be closed when the
                // last updating status has been finished. This finish update will be called from another thread and hence, we will handle
                // potential race conditions here.
                if (_deviceUnderUpdate != null)
                {
                    if (!_deviceUnderUpdate.SerialNumber.Equals(deviceSerialNumber))
                    {
                        throw new InvalidOperationException("Device under update does not match the finished device.");
                    }

                    UnregisterDeviceUnderUpdate();
                    _deviceVersionBeforeUpdate = null;
                }
            }
            device = GetUpdateableDevice(deviceSerialNumber);

            // The state is reset after every finish, whatever the outcome, so the next update
            // starts from NoUpdateStarted.
            UpdateProcessState = SoftwareUpdateProcessStatus.NoUpdateStarted;

            IPeripheral peripheral = device as IPeripheral;
            if (peripheral != null && peripheral.IsNew && peripheral.PeripheralType != PeripheralType.Unknown)
            {
                // A new peripheral with a known type is reported on the business worker once its
                // update dialog has closed.
                _businessWorker.DoTask(() => FireSupportedDeviceInfoEvent(new SupportedDeviceInfoEventArgs(peripheral)));
            }
        }

        public void Activate()
        {
            Log.Info("Activate PeripheralManagementService");
            lock (_lock)
            {
                // Handlers are attached before client peripheral creation is released, so events
                // raised once creation is released reach this service.
                _peripheralManager.FtdiDevicePlugged += PeripheralManagerOnFtdiDevicePlugged;
                _peripheralManager.SupportedDeviceInfo += PeripheralManagerOnSupportedDeviceInfo;
                _peripheralManager.UnsupportedDeviceInfo += PeripheralManagerOnUnsupportedDeviceInfo;
                _peripheralManager.ConfiguredDevicePluggedInfo += PeripheralManagerOnConfiguredDevicePluggedInfo;
                _peripheralManager.SupportedDeviceUnplugged += PeripheralManagerOnSupportedDeviceUnplugged;
                _peripheralManager.ReleaseClientPeripheralCreation();
            }
        }
        #endregion

        public void Deactivate()
        {
            Log.Info("Deactivate PeripheralManagementService");
            lock (_lock)
            {
                // _peripheralManager is set to null below, so a repeated Deactivate skips
                // detaching and unregistering.
                if (_peripheralManager != null)
                {
                    _peripheralManager.FtdiDevicePlugged -= PeripheralManagerOnFtdiDevicePlugged;
                    _peripheralManager.SupportedDeviceInfo -= PeripheralManagerOnSupportedDeviceInfo;
                    _peripheralManager.UnsupportedDeviceInfo -= PeripheralManagerOnUnsupportedDeviceInfo;
                    _peripheralManager.ConfiguredDevicePluggedInfo -= PeripheralManagerOnConfiguredDevicePluggedInfo;
                    _peripheralManager.SupportedDeviceUnplugged -= PeripheralManagerOnSupportedDeviceUnplugged;
                    _peripheralManager = null;

                    // Iterates over a copy because UnregisterDevice removes entries from
                    // _registeredPeripherals.
                    var peripherals = _registeredPeripherals.ToList();
                    foreach (var rpcDevice in peripherals)
                    {
                        UnregisterDevice(rpcDevice);
                    }
                }

                foreach (KeyValuePair<IUpdateableDevice, Timer> keyValuePair in _updateablePeripheralTimers)
                {
                    IUpdateableDevice updateableDevice = keyValuePair.Key;
                    updateableDevice.ConnectionStateChanged -= RpcDeviceOnConnectionStateChanged;

                    Timer updateCheckTimer = keyValuePair.Value;
                    updateCheckTimer.Dispose();
                }

                if (_deviceUnderUpdate != null)
                {
                    UnregisterDeviceUnderUpdate();
                    _deviceVersionBeforeUpdate = null;
                }
            }
        }

        #region IDisposable Members
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                Deactivate();
            }
        }
        #endregion

        /// <summary>
        /// Possible cases to handle:
        ///     - device disconnected without detaching
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PeripheralManagerOnConfiguredDevicePluggedInfo(object sender, PluggedDeviceInfoEventArgs e)
        {
            var usbRpcPeripheral = e.Device as IUpdateableDevice;
            if (usbRpcPeripheral != null)
            {
                if (e.IsAttached)
                {
                    InitiateUpdateCheckForPluggedDevice(usbRpcPeripheral);
                }
                else
                {
                    // An updateable device that is known but no longer attached is reported as
                    // detached by serial number.
                    FireDetachedDeviceInfo(usbRpcPeripheral.SerialNumber);
                }
            }
        }

        private void PeripheralManagerOnUnsupportedDeviceInfo(object sender, UnsupportedDeviceInfoEventArgs e)
        {
            var eventArgs = e;
            // For unsupported devices only removal is reported.
            if (!eventArgs.Plugged)
            {
                var serialNumber = eventArgs.UsbDeviceChangedEventArgs.SerialNumber;
                FireDetachedDeviceInfo(serialNumber);
            }
        }

        private void PeripheralManagerOnSupportedDeviceUnplugged(object sender, SupportedDeviceUnpluggedEventArgs supportedDeviceUnpluggedEventArgs)
        {
            UnregisterDevice(supportedDeviceUnpluggedEventArgs.Peripheral);
        }

        private void FireDetachedDeviceInfo(string serialNumber)
        {
            // Null or empty serial numbers are not reported.
            if (!string.IsNullOrEmpty(serialNumber))
            {
                var deviceInfoEventArgs = new DetachDeviceInfoEventArgs(serialNumber);
                DetachedDeviceInfo.Raise(this, deviceInfoEventArgs);
            }
        }

        private void PeripheralManagerOnSupportedDeviceInfo(object sender, SupportedDeviceInfoEventArgs eventArgs)
        {
            var rpcDevice = eventArgs.Device as IUpdateableDevice;
            if (rpcDevice != null)
            {
                // Updateable devices that are not new are not reported here. Devices that are not
                // updateable are reported at once if their type is known.
                if (eventArgs.Device.IsNew)
                {
                    // Device may need an software update
                    InitiateUpdateCheckForPluggedDevice(rpcDevice);
                }
            }
            else
            {
                FireSupportedDeviceInfoEvent(eventArgs);
            }
        }

        private void InitiateUpdateCheckForPluggedDevice(IUpdateableDevice device)
        {
            lock (_lock)
            {
                // A device still initializing has no reliable firmware status yet. The check waits
                // for its next connection state change or for the one-shot timer, whichever comes
                // first.
                if (device.SoftwareStatus == DeviceSoftwareStatus.Unknown)
                {
                    device.ConnectionStateChanged += RpcDeviceOnConnectionStateChanged;

                    if (!_updateablePeripheralTimers.ContainsKey(device))
                    {
                        // The due time is the configured timeout and the period is
                        // Timeout.Infinite, so the timer fires at most once. Only one timer is
                        // kept per device.
                        _updateablePeripheralTimers.Add(device,
                            new Timer(OnPeripheralStateChangeTimeout, device, _peripheralInitializingTimeout,
                                Timeout.Infinite));
                    }
                    //Device is not yet initialized; wait for state changed event or timeout
                    return;
                }
            }

            //Device is initialized: check if update is needed
            CheckForUpdate(device);
        }

        /// <summary>
        /// Runs on a thread pool thread. Monitoring is removed before the check, so a later
        /// connection state change for this device no longer triggers a second check.
        /// </summary>
        private void OnPeripheralStateChangeTimeout(object state)
        {
            var usbRpcPeripheral = state as IUpdateableDevice;
            if (usbRpcPeripheral != null)
            {
                CleanupUpdateableDeviceInitializingMonitoring(usbRpcPeripheral);
                CheckForUpdate(usbRpcPeripheral);
            }
        }

        private void CleanupUpdateableDeviceInitializingMonitoring(IUpdateableDevice updateableDevice)
        {
            lock (_lock)
            {
                updateableDevice.ConnectionStateChanged -= RpcDeviceOnConnectionStateChanged;

                if (_updateablePeripheralTimers.ContainsKey(updateableDevice))
                {
                    Timer timer = _updateablePeripheralTimers[updateableDevice];
                    _updateablePeripheralTimers.Remove(updateableDevice);
                    timer.Dispose();
                }
            }
        }

        private void FireSupportedDeviceInfoEvent(SupportedDeviceInfoEventArgs e)
        {
            // Peripherals of type Unknown are never reported to clients.
            if (e.Device.PeripheralType != PeripheralType.Unknown)
            {
                SupportedDeviceInfo.Raise(this, e);
            }
        }

        private void RpcDeviceOnConnectionStateChanged(object sender, StateChangedEventArgs<UsbRpcPeripheralConnectionState> e)
        {
            var updateableDevice = sender as IUpdateableDevice;
            if (updateableDevice != null)
            {
                // Removes the timer first, so a state change and a timeout for the same device do
                // not both lead to a check.
                CleanupUpdateableDeviceInitializingMonitoring(updateableDevice);
                CheckForUpdate(updateableDevice);
            }
            else
            {
                // A sender that is not updateable is passed on for registration.
                RegisterDevice(sender as IPeripheral);
            }
        }

        private void CheckForUpdate(IUpdateableDevice updateableDevice)
        {
            // Outdated devices are offered for update. Up-to-date devices are reported and
            // registered. Any other status, such as a device still initializing after the timeout,
            // is only logged.
            if (updateableDevice.SoftwareStatus == DeviceSoftwareStatus.Outdated)
            {
                var attachDeviceInfoEventArgs =
                    new AttachDeviceInfoEventArgs(updateableDevice, updateableDevice.SerialNumber);
                UpdateableDeviceDetected.Raise(this, attachDeviceInfoEventArgs);
            }
            else if (updateableDevice.SoftwareStatus == DeviceSoftwareStatus.UpToDate)
            {
                var device = updateableDevice as IPeripheral;
                FireSupportedDeviceInfoEvent(new SupportedDeviceInfoEventArgs(device));
                RegisterDevice(device);
            }
            else
            {
                Log.InfoFormat("CheckForUpdate() Ignoring device with software status {0}.", updateableDevice.SoftwareStatus);
            }
        }

        private void PeripheralManagerOnFtdiDevicePlugged(object sender, FtdiDevicePluggedEventArgs ftdiDevicePluggedEventArgs)
        {
            FtdiDevicePlugged.Raise(this, ftdiDevicePluggedEventArgs);
        }

        private IUpdateableDevice GetUpdateableDevice(string deviceSerialNumber)
        {
            lock (_lock)
            {
                // Matches on exact serial number and returns null when no connected device
                // matches.
                return _peripheralManager.ConnectedUsbPeripherals.OfType<IUpdateableDevice>()
                    .FirstOrDefault(device => device.SerialNumber == deviceSerialNumber);
            }
        }

        private void DeviceUnderUpdateOnConnectionStateChanged(object sender, StateChangedEventArgs<UsbRpcPeripheralConnectionState> e)
        {
            // Re-posts itself to the business worker so that update state changes and registration
            // always happen on that thread.
            if (!_businessWorker.CheckAccess())
            {
                _businessWorker.DoTask(() => DeviceUnderUpdateOnConnectionStateChanged(sender, e));
                return;
            }
            Log.DebugFormat(CultureInfo.InvariantCulture, "Device under update - Connection state changed: {0}", e.State);
            // After an update the device reconnects with its new firmware, so Connected counts as
            // success. Error or Disconnected counts as failure.
            if (e.State == UsbRpcPeripheralConnectionState.Connected)
            {
                UpdateProcessState = SoftwareUpdateProcessStatus.Succeeded;
                RegisterDevice(_deviceUnderUpdate as IPeripheral);
            }
            else if (e.State == UsbRpcPeripheralConnectionState.Error || e.State == UsbRpcPeripheralConnectionState.Disconnected)
            {
                UpdateProcessState = SoftwareUpdateProcessStatus.Failed;
                UnregisterDevice(_deviceUnderUpdate as IPeripheral);
            }
        }
        /// <summary>
        /// Firmware version read just before the update started, used as the old value in the audit
        /// trail.
        /// </summary>
        private string _deviceVersionBeforeUpdate;

        private void DeviceToUpdateOnUpdateProgressChanged(object sender, UpdateProgressEventArgs e)
        {
            if (!_businessWorker.CheckAccess())
            {
                _businessWorker.DoTask(() => DeviceToUpdateOnUpdateProgressChanged(sender, e));
                return;
            }

            // InProgress only marks the process as in progress. Any other status is final, so
            // the progress handler is detached. The connection handler stays until FinishUpdate or
            // a failed start.
            switch (e.Status)
            {
                case SoftwareUpdateProgressStatus.InProgress:
                    UpdateProcessState = SoftwareUpdateProcessStatus.InProgress;
                    break;

                case SoftwareUpdateProgressStatus.Succeeded:
                    _deviceUnderUpdate.UpdateProgressChanged -= DeviceToUpdateOnUpdateProgressChanged;
                    Log.InfoFormat("Device {0} updated to {1}", _deviceUnderUpdate.DeviceTypeName, e.DeviceSoftwareInfo.ToString());

                    // Only a successful update is written to the audit trail.
                    CreateAuditTrailEntry(e);

                    break;

                default:
                    _deviceUnderUpdate.UpdateProgressChanged -= DeviceToUpdateOnUpdateProgressChanged;
                    Log.InfoFormat("Device {0} not updated. Current version {1}", _deviceUnderUpdate.DeviceTypeName, string.IsNullOrEmpty(_deviceUnderUpdate.DeviceVersion) ? "unknown" : _deviceUnderUpdate.DeviceVersion);
                    break;
            }

            // Forwarded with the device as sender, not this service.
            UpdateProgressChanged.Raise(sender, e);
        }

        private void CreateAuditTrailEntry(UpdateProgressEventArgs e)
        {
            var auditTrailParameters = new List<AuditTrailParameter>();

            // e.DeviceSoftwareInfo contains the new version, _deviceVersionBeforeUpdate the old version
            var deviceSoftwareInfo = e.DeviceSoftwareInfo;
            var oldVersionText = string.IsNullOrEmpty(_deviceVersionBeforeUpdate) ?
                LocalizationHelper.Translate("{PeripheralUpdateUnknown}") :
                _deviceVersionBeforeUpdate;
            // For Id 1234, old version 1.2 and new version 1.3 this gives "SN1234 (1.2)" and
            // "SN1234 (1.3)". When the old version is missing, the translated placeholder text is
            // used instead.
            string oldValue = StringHelper.Format("SN{0} ({1})", deviceSoftwareInfo.Id, oldVersionText);
            string newValue = StringHelper.Format("SN{0} ({1})", deviceSoftwareInfo.Id, deviceSoftwareInfo.Version);

            auditTrailParameters.Add(new AuditTrailParameter("{FirmwareUpdateAuditTrailParameterSubsystem}", oldValue, newValue));

            var auditTrailEntry = new AuditTrailEntry("{FirmwareUpdateAuditTrailAction}", ActionType.Execute, auditTrailParameters);
            // The entry is written inside a lock transaction. It is only committed when Complete()
            // runs, so an exception from AddEntry leaves it uncommitted.
            using (ITransactionScope transaction = _transactionFactory.CreateLockTransactionScope())
            {
                _auditTrailService.AddEntry(auditTrailEntry);

                transaction.Complete();
            }
        }

        private void RegisterDevice(IPeripheral peripheral)
        {
            // Only sample changer peripherals are registered, always as DeviceType.WashArm. Any
            // other peripheral, or null, is ignored.
            ISampleChangerPeripheral configurablePeripheral = peripheral as ISampleChangerPeripheral;
            if (configurablePeripheral != null)
            {
                _deviceConfigurationService.AddPeripheral(DeviceType.WashArm, configurablePeripheral);
                lock (_lock)
                {
                    _registeredPeripherals.Add(peripheral);
                }
            }
        }

        private void UnregisterDevice(IPeripheral peripheral)
        {
            // Non sample changer peripherals and null are ignored, matching RegisterDevice.
            ISampleChangerPeripheral configurablePeripheral = peripheral as ISampleChangerPeripheral;
            if (configurablePeripheral != null)
            {
                _deviceConfigurationService.RemovePeripheral(configurablePeripheral);
                lock (_lock)
                {
                    _registeredPeripherals.Remove(peripheral);
                }
            }
        }
        
        private void UnregisterDeviceUnderUpdate()
        {
            _deviceUnderUpdate.UpdateProgressChanged -= DeviceToUpdateOnUpdateProgressChanged;
            _deviceUnderUpdate.ConnectionStateChanged -= DeviceUnderUpdateOnConnectionStateChanged;
            _deviceUnderUpdate = null;
        }
    }
}
