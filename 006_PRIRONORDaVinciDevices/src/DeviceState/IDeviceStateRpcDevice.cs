namespace PRIRONOR.DaVinci.Devices.DeviceState
{
    /// <summary>
    /// The state messages of a device, run as an RPC device service.
    /// </summary>
    public interface IDeviceStateRpcDevice : IDeviceState, IRpcDeviceService
    {
    }
}
