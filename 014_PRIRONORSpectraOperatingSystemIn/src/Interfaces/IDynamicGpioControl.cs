namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;

    /// <summary>
    /// A GPIO pin on a device that can be attached and removed (FTDI CBUS).
    /// </summary>
    public interface IDynamicGpioControl : IGpioControl, IDisposable
    {
        bool Connected { get; }
    }
}
