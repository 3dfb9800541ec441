namespace PRIRONOR.DaVinci.Devices.Engineering
{
    /// <summary>
    /// The configuration of a device, run as an RPC device service.
    /// </summary>
    public interface IDeviceConfiguratorRpcDevice : IDeviceConfigurator, IRpcDeviceService
    {
        new bool IsAvailable { get; }
    }
}
