namespace PRIRONOR.Spectra.OperatingSystemInterface.GpioControl
{
    using System;

    /// <summary>
    /// Creates FTDI driver instances.
    /// </summary>
    internal interface IFtdiDriverFactory
    {
        IFtdiDriver CreateFtdiDriver();
    }
}
