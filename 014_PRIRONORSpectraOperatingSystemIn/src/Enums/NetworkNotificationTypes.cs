namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;

    /// <summary>
    /// The NDISUIO notification types (NDISUIO_NOTIFICATION_ values of nuiouser.h).
    /// </summary>
    [Flags]
    public enum NetworkNotificationTypes
    {
        None = 0,
        ResetStart = 0x00000001,
        ResetEnd = 0x00000002,
        MediaConnect = 0x00000004,
        MediaDisconnect = 0x00000008,
        Bind = 0x00000010,
        Unbind = 0x00000020,
        AdapterArrival = 0x00000040,
        AdapterRemoval = 0x00000080
    }
}
