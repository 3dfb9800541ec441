/*
 * Connection states, numbered implicitly from Disconnected 0 to SoftwareUpdateInProgress 5.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals
{
    public enum UsbRpcPeripheralConnectionState
    {
        Disconnected,
        Connecting,
        Connected,
        Disconnecting,
        Error,
        SoftwareUpdateInProgress,
    }
}
