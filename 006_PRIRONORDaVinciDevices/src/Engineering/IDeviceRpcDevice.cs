namespace PRIRONOR.DaVinci.Devices.Engineering
{
    /// <summary>
    /// Restart control of a device, run as an RPC device service.
    /// </summary>
    public interface IDeviceRpcDevice : IDevice, IRpcDeviceService
    {
        new bool IsAvailable { get; }
    }
}
