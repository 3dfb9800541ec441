/*
 * Simulates a Bluetooth adapter in memory for the business logic: a caller supplies mock remote
 * devices through SetRemoteDevices, and scanning, pairing, connecting and unpairing act on their
 * flags instead of on hardware. Scans and pairings run on the injected worker. A scan blocks that
 * worker until a one-shot timer or CancelScan sets a shared reset event, and then raises
 * ScanFinished and the stored callback. Changing IsPlugged or IsActive raises DeviceStatusChanged
 * and may start a scan. Most operations do nothing, report a plain result or throw while the
 * adapter is unplugged or inactive.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.Communication.Serial;
using PRIRONOR.Spectra.OperatingSystemInterface;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using Timer = System.Threading.Timer;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.Bluetooth
{
    public class DaVinciBluetoothAdapterMock : IDaVinciBluetoothAdapter, IDisposable
    {
        /// <summary>
        /// Delay in milliseconds, used both as the simulated scan length (the timer's due time) and
        /// as the blocking pause in Connect and Pair.
        /// </summary>
        private const int TimerDuration = 1000;
        /// <summary>
        /// Upper bound in milliseconds on how long ScanForDevices waits for the finish signal;
        /// normally the timer or CancelScan ends the wait long before this.
        /// </summary>
        private const int ScanTimeout = 90000;
        private readonly IWorker _blockableBusinessWorker;
        /// <summary>
        /// Shared by the timer callback, CancelScan and ScanForDevices. It is created unsignaled
        /// and reset at the start of each scan, so a leftover signal does not end the new scan at
        /// once.
        /// </summary>
        private readonly ManualResetEvent _finishScanSignal = new ManualResetEvent(false);
        private readonly Timer _scanTimer;
        /// <summary>
        /// Stays null until SetRemoteDevices is called. DiscoveredDevices and the lookups in
        /// Unpair, Connect and Pair enumerate it while plugged and active, so it must be set before
        /// then.
        /// </summary>
        private IEnumerable<BluetoothDeviceMock> _devices;
        private bool _isPlugged;
        private bool _isActive;
        /// <summary>
        /// Holds a single pending scan callback; a later StartScanForDevices call replaces one that
        /// has not fired yet.
        /// </summary>
        private Action<BluetoothActionFinishedEventArgs> _scanCallback;

        public DaVinciBluetoothAdapterMock(IWorker blockableBusinessWorker)
        {
            _blockableBusinessWorker = ParameterHelper.ThrowIfNull(blockableBusinessWorker, "blockableBusinessWorker");

            Name = SystemSettings.Communication.BluetoothId;
            // Assigning false matches the field default, so the setter returns early and raises no
            // event.
            IsPlugged = false;
            // This does change the value, so it raises DeviceStatusChanged and queues a scan. That
            // scan ends at once with ScanFinished because the adapter is still unplugged.
            IsActive = true;

            // Created disarmed; ScanForDevices arms it as a one-shot for each scan.
            _scanTimer = new Timer(OnScanTimerElapsed, null, Timeout.Infinite, Timeout.Infinite);
        }

        public event EventHandler DeviceStatusChanged;

        public event EventHandler<BluetoothActionFinishedEventArgs> ScanFinished;

        public event EventHandler<BluetoothRemoteDeviceEventArgs> RemoteDeviceDisconnected;

        public bool IsPlugged
        {
            get { return _isPlugged; }

            set
            {
                if (_isPlugged == value)
                {
                    return;
                }

                _isPlugged = value;
                FireAdapterStatusChangedEvent();

                // A scan is queued on both plugging and unplugging; after unplugging it reports
                // finished without waiting.
                if (IsActive)
                {
                    StartScanForDevices();
                }
            }
        }

        public bool IsActive
        {
            get { return _isActive; }

            set
            {
                if (_isActive == value)
                {
                    return;
                }

                _isActive = value;
                FireAdapterStatusChangedEvent();

                // Only activation starts a scan; deactivating just raises the status event.
                if (_isActive)
                {
                    StartScanForDevices();
                }
            }
        }

        public string Name { get; set; }

        public void ImportName(string name)
        {
            Name = name;
        }

        public ReadOnlyCollection<BluetoothScanResultItem> DiscoveredDevices
        {
            get
            {
                if (!IsPlugged || !IsActive)
                {
                    return new ReadOnlyCollection<BluetoothScanResultItem>(new BluetoothScanResultItem[0]);
                }

                // A device is listed when it is available or already paired, so paired devices
                // stay visible while unavailable.
                return new ReadOnlyCollection<BluetoothScanResultItem>(_devices.Where(d => d.IsRemoteDeviceAvailable || d.IsRemoteDevicePaired).Select(d => d.ToScanResultItem()).ToArray());
            }
        }

        public bool Connectable
        {
            get { return IsActive; }
            set { IsActive = value; }
        }

        /// <summary>
        /// Returns right away; the scan runs on the worker and reports through ScanFinished and
        /// then the callback.
        /// </summary>
        public void StartScanForDevices(Action<BluetoothActionFinishedEventArgs> callback)
        {
            _scanCallback = callback;
            _blockableBusinessWorker.DoTask(ScanForDevices);
        }

        public void StartScanForDevices()
        {
            StartScanForDevices(null);
        }

        /// <summary>
        /// The callback runs on the worker. It gets a plain result on success or when the adapter
        /// is not operable, and an InvalidOperationException on a wrong PIN or an unknown or
        /// unpairable device.
        /// </summary>
        public void StartPairing(DaVinciBluetoothRemoteDevice discoveredDevice, string pin, Action<BluetoothActionFinishedEventArgs> callback)
        {
            _blockableBusinessWorker.DoTask(() => Pair(discoveredDevice, pin, callback));
        }

        public void Unpair(DaVinciBluetoothRemoteDevice discoveredDevice)
        {
            if (!IsPlugged || !IsActive)
            {
                return;
            }

            var mock = TryGetMock(discoveredDevice);

            if (mock == null)
            {
                return;
            }

            mock.IsRemoteDevicePaired = false;
        }

        public IVirtualSerialPort Connect(DaVinciBluetoothRemoteDevice remoteDevice)
        {
            if (!IsPlugged || !IsActive)
            {
                throw new InvalidOperationException("The mock Bluetooth adapter is not in operable state");
            }

            // Blocks the calling thread for 1000 ms to imitate connection setup.
            Thread.Sleep(TimerDuration);

            var mock = TryGetMock(remoteDevice);

            // Connecting requires the device to be known, available and paired; otherwise an
            // IOException is thrown.
            if (mock == null || !mock.IsRemoteDeviceAvailable || !mock.IsRemoteDevicePaired)
            {
                throw new IOException("Mock remote Bluetooth device cannot be connected because it is in a wrong state for that.");
            }

            return mock.VirtualSerialPort;
        }

        /// <summary>
        /// Changes no device state; it only reports the disconnection to subscribers.
        /// </summary>
        public void Disconnect(DaVinciBluetoothRemoteDevice remoteDevice)
        {
            var handler = RemoteDeviceDisconnected;
            if (handler != null)
            {
                handler(this, new BluetoothRemoteDeviceEventArgs(remoteDevice));
            }
        }

        /// <summary>
        /// Ends a running scan early by releasing the wait in ScanForDevices; a signal set while no
        /// scan runs is cleared by the next scan's Reset.
        /// </summary>
        public void CancelScan()
        {
            _finishScanSignal.Set();
        }

        public void StartActivating(string defaultBluetoothId)
        {
            Name = defaultBluetoothId;
        }

        public void Deactivate()
        {
        }

        public void SetRemoteDevices(IEnumerable<BluetoothDeviceMock> remoteDevices)
        {
            _devices = remoteDevices;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void ScanForDevices()
        {
            if (!IsPlugged || !IsActive)
            {
                FireScanFinishedEvent(new BluetoothActionFinishedEventArgs());
                return;
            }

            // Reset comes before arming the timer so that the timer's later Set is not wiped out.
            _finishScanSignal.Reset();
            _scanTimer.Change(TimerDuration, Timeout.Infinite);

            // Blocks the worker until the timer fires after 1000 ms, CancelScan is called, or
            // 90000 ms pass. The return value is ignored, so a timeout ends the scan the same way.
            _finishScanSignal.WaitOne(ScanTimeout, false);

            FireScanFinishedEvent(new BluetoothActionFinishedEventArgs());
        }

        private void Pair(DaVinciBluetoothRemoteDevice discoveredDevice, string pin, Action<BluetoothActionFinishedEventArgs> callback)
        {
            if (!IsPlugged || !IsActive)
            {
                callback(new BluetoothActionFinishedEventArgs());
                return;
            }

            // Only one fixed PIN is accepted; any other PIN fails before the simulated delay.
            if (pin != "Synerex-Alnolor")
            {
                callback(new BluetoothActionFinishedEventArgs(new InvalidOperationException()));
                return;
            }

            Thread.Sleep(TimerDuration);

            var mock = TryGetMock(discoveredDevice);

            // The device must exist and be pairable; pairing an already paired device succeeds
            // again.
            if (mock == null || !mock.IsRemoteDevicePairable)
            {
                callback(new BluetoothActionFinishedEventArgs(new InvalidOperationException()));
                return;
            }

            mock.IsRemoteDevicePaired = true;

            callback(new BluetoothActionFinishedEventArgs());
        }

        private BluetoothDeviceMock TryGetMock(DaVinciBluetoothRemoteDevice discoveredDevice)
        {
            // Matches on Address alone, so a device whose name differs but whose address matches
            // is found; returns null when none matches.
            return _devices.FirstOrDefault(mock => mock.ToBluetoothRemoteDevice().Address == discoveredDevice.Address);
        }

        private void FireAdapterStatusChangedEvent()
        {
            var handler = DeviceStatusChanged;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void FireScanFinishedEvent(BluetoothActionFinishedEventArgs bluetoothScanFinishedEventArgs)
        {
            // ScanFinished subscribers run before the per-call callback.
            var handler = ScanFinished;
            if (handler != null)
            {
                handler(this, bluetoothScanFinishedEventArgs);
            }

            // The callback is taken and cleared before it is invoked, so each stored callback runs
            // at most once, and a callback that starts a new scan does not lose its replacement.
            var scanCallback = _scanCallback;
            _scanCallback = null;

            if (scanCallback != null)
            {
                scanCallback(bluetoothScanFinishedEventArgs);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread and only releases the waiting scan.
        /// </summary>
        private void OnScanTimerElapsed(object state)
        {
            _finishScanSignal.Set();
        }

        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_finishScanSignal")]
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeHelper.Dispose(_finishScanSignal);
                _scanTimer.Dispose();
                _scanTimer.Dispose();
            }
        }
    }
}
