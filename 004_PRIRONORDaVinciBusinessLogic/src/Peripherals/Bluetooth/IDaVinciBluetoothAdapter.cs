/*
 * A disposable Bluetooth adapter. It is activated with a default id, scans for devices, pairs and
 * unpairs them, and connects a remote device as a virtual serial port. Status changes, scan ends
 * and remote disconnects arrive as events.
 */
using System;
using System.Collections.ObjectModel;
using PRIRONOR.Spectra.Communication.Serial;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.Bluetooth
{
    public interface IDaVinciBluetoothAdapter : IDisposable
    {
        bool IsPlugged { get; }
        event EventHandler DeviceStatusChanged;

        bool IsActive { get; }

        bool Connectable { get; set; }

        string Name { get; set; }

        void ImportName(string name);

        /// <summary>
        /// One overload takes a callback for the scan result and the other takes none; ScanFinished
        /// carries the same event args type.
        /// </summary>
        void StartScanForDevices(Action<BluetoothActionFinishedEventArgs> callback);

        void StartScanForDevices();

        ReadOnlyCollection<BluetoothScanResultItem> DiscoveredDevices { get; }

        event EventHandler<BluetoothActionFinishedEventArgs> ScanFinished;

        event EventHandler<BluetoothRemoteDeviceEventArgs> RemoteDeviceDisconnected;

        /// <summary>
        /// Pairing takes a pin and reports its result through the callback.
        /// </summary>
        void StartPairing(DaVinciBluetoothRemoteDevice discoveredDevice, string pin, Action<BluetoothActionFinishedEventArgs> callback);

        void Unpair(DaVinciBluetoothRemoteDevice discoveredDevice);

        /// <summary>
        /// Returns the virtual serial port for the remote device; Disconnect takes the same device
        /// type.
        /// </summary>
        IVirtualSerialPort Connect(DaVinciBluetoothRemoteDevice remoteDevice);

        void Disconnect(DaVinciBluetoothRemoteDevice remoteDevice);

        void CancelScan();

        void StartActivating(string defaultBluetoothId);

        void Deactivate();
    }
}
