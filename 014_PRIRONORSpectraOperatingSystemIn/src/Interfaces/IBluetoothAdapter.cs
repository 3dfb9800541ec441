namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;
    using System.Collections.ObjectModel;

    /// <summary>
    /// The Bluetooth adapter of the terminal.
    /// </summary>
    public interface IBluetoothAdapter : IDisposable
    {
        event EventHandler<BluetoothAdapterStateChangedEventArgs> AdapterStateChanged;
        event EventHandler<BluetoothComPortChangedEventArgs> ComPortChanged;
        event EventHandler<BluetoothDeviceDiscoveredEventArgs> DeviceDiscovered;
        BluetoothAdapterState AdapterState { get; }
        string Name { get; set; }
        ulong LocalAddress { get; }
        BluetoothRadioMode RadioMode { get; set; }
        bool IsAdapterConnected { get; }
        ReadOnlyCollection<BluetoothRemoteDevice> DiscoveredDevices { get; }
        ReadOnlyCollection<BluetoothRemoteDevice> PairedDevices { get; }
        ReadOnlyCollection<BluetoothRemoteDevice> ConnectedDevices { get; }
        BluetoothReturnCode StartDiscoveryMode(int duration);
        BluetoothReturnCode AbortDiscoveryMode();
        BluetoothReturnCode PairDevice(BluetoothRemoteDevice device, string pin);
        BluetoothReturnCode RemovePairedDevice(BluetoothRemoteDevice device);
        BluetoothReturnCode OpenComPort(BluetoothRemoteDevice device, uint port);
        uint GetComPortNumber(BluetoothRemoteDevice device);
        BluetoothReturnCode CloseComPort(BluetoothRemoteDevice device);
    }
}
