namespace PRIRONOR.DaVinci.Devices.Engineering
{
    /// <summary>
    /// The liquid controller of a device, run as an RPC device service.
    /// </summary>
    public interface ILiquidControllerRpcDevice : ILiquidController, IRpcDeviceService
    {
    }
}
