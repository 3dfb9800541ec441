namespace PRIRONOR.DaVinci.Devices.Engineering
{
    /// <summary>
    /// The rotational speed controller of a device, run as an RPC device service.
    /// </summary>
    public interface IRotationalSpeedControllerRpcDevice : IRotationalSpeedController, IRpcDeviceService
    {
        new bool IsAvailable { get; }
    }
}
