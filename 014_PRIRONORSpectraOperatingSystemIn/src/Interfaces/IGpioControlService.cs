namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;

    /// <summary>
    /// Service handing out GPIO controls (on-board and FTDI CBUS pins).
    /// </summary>
    public interface IGpioControlService : IDisposable
    {
        IGpioControl GpioControl(int id);
        IGpioControl RequestGpioControl(int id);
        IDynamicGpioControl RequestGpioControl(string deviceName, int vendorId, int productId, string deviceIndentifier, int pinId, int size);
        void ReleaseGpioControl(IDynamicGpioControl gpioControl);
    }
}
