namespace PRIRONOR.DaVinci.Devices.Engineering
{
    /// <summary>
    /// The PWM controller of a device, run as an RPC device service.
    /// </summary>
    public interface IPwmControllerRpcDevice : IPwmController, IRpcDeviceService
    {
        new bool IsAvailable { get; }
    }
}
