namespace PRIRONOR.DaVinci.Devices.DeviceLog
{
    /// <summary>
    /// The log of a device, run as an RPC device service.
    /// </summary>
    public interface IDeviceLogRpcDevice : IDeviceLog, IRpcDeviceService
    {
        new bool IsAvailable { get; }
    }
}
