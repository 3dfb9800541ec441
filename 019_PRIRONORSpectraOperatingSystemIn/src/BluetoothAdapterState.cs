/*
 * Public adapter states and the EventArgs payloads that carry Bluetooth adapter state, COM port,
 * device discovery and wireless connection changes to subscribers; each payload is a settable
 * property bag with no checks.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    public enum BluetoothAdapterState
    {
        /// <summary>
        /// Unknown is 0, so a new BluetoothAdapterStateChangedEventArgs reports Unknown until
        /// AdapterState is set.
        /// </summary>
        Unknown = 0,
        NotReady,
        Idle,
        Discovering,
        Pairing
    }

    public class BluetoothAdapterStateChangedEventArgs : EventArgs
    {
        public BluetoothAdapterState AdapterState { get; set; }
    }

    [SuppressMessage("Microsoft.Naming", "CA1702", Justification = "ComPort is used everywhere else.")]
    public class BluetoothComPortChangedEventArgs : EventArgs
    {
        public uint Port { get; set;}
        public bool  Connected {get; set;}
    }

    public class BluetoothDeviceDiscoveredEventArgs : EventArgs
    {
        public BluetoothRemoteDevice RemoteDevice { get; set; }
    }

    public class WirelessConnectionStateChangedEventArgs : EventArgs
    {
        public WirelessAdapterState State { get; set; }
        public WirelessNetworkInfo Network { get; set; }
    }
    
    public class WirelessConnectionErrorEventArgs : EventArgs
    {
        public ErrorReason Reason { get; set; }
    }
}
