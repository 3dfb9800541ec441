/*
 * A USB RPC peripheral that exposes its type name, node information and connection state, with an
 * event that carries each state change.
 */
using System;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.MtRpc.Node;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals
{
    public interface IUsbRpcPeripheral
    {
        event EventHandler<StateChangedEventArgs<UsbRpcPeripheralConnectionState>> ConnectionStateChanged;

        string DeviceTypeName { get; }

        UsbRpcPeripheralConnectionState ConnectionState { get; }

        NodeInformation NodeInformation { get; }
    }
}
