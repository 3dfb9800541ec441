namespace PRIRONOR.Spectra.OperatingSystemInterface.GpioControl
{
    using System;

    /// <summary>
    /// Event notification and status of an FTDI device.
    /// </summary>
    internal interface IFtdiDriverExtension : IFtdiDriver
    {
        FtdiDriverStatus SetEventNotification(uint mask, IntPtr waitHandle);
        FtdiDriverStatus GetStatus(out uint eventDWord);
    }
}
