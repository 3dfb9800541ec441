namespace PRIRONOR.Spectra.OperatingSystemInterface.GpioControl
{
    using System;

    /// <summary>
    /// Access to one FTDI device in CBUS bit bang mode.
    /// </summary>
    internal interface IFtdiDriver : IDisposable
    {
        FtdiDriverStatus Open(string deviceIdentifier);
        FtdiDriverStatus Close();
        FtdiDriverStatus SetValue(byte data);
        FtdiDriverStatus GetValue(out byte data);
    }
}
