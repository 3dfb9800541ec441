namespace PRIRONOR.DaVinci.Devices.Engineering
{
    /// <summary>
    /// The position controller of a device, run as an RPC device service.
    /// </summary>
    public interface IPositionControllerRpcDevice : IPositionController, IRpcDeviceService
    {
        new bool IsAvailable { get; }
    }
}
