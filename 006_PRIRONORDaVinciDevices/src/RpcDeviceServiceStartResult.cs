namespace PRIRONOR.DaVinci.Devices
{
    /// <summary>
    /// Only Success means the service started; every other value is a failure reason.
    /// </summary>
    public enum RpcDeviceServiceStartResult
    {
        Success,
        MissingInterface,
        IncompatibleInterfaceVersion,
        Unavailable,
        InitializationError
    }
}
