/*
 * Reports the result of starting a service; NotAvailable and HardwareNotAvailable equal
 * Unavailable, and DeviceTypeNotFound equals MissingInterface.
 */
namespace PRIRONOR.DaVinci.Devices
{
    public enum RpcDeviceServiceStartResult
    {
        Success,
        MissingInterface,
        IncompatibleInterfaceVersion,
        Unavailable,
        InitializationError,
        Error,
        Misconfigured,
        Successful = Success,
        NotAvailable = Unavailable,
        HardwareNotAvailable = Unavailable,
        SoftwareNotAvailable = MissingInterface,
        DeviceTypeNotFound = MissingInterface
    }
}
