namespace PRIRONOR.DaVinci.Devices.MtRpc.RfidReader
{
    using System;

    /// <summary>
    /// An RFID reader device run as an RPC device service.
    /// </summary>
    public interface IRfidReaderRpcService : IRfidReaderDevice, IRpcDeviceService
    {
        new bool IsAvailable { get; }

        new ServiceStatus ServiceStatus { get; }

        new event EventHandler<RpcServiceStatusChangedEventArgs> ServiceStatusChanged;
    }
}
