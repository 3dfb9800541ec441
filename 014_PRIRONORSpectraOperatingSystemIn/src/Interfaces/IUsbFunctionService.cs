namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;

    /// <summary>
    /// Service using the USB function port (keyboard emulation).
    /// </summary>
    public interface IUsbFunctionService : IDisposable
    {
        bool IsKeyboardConnected { get; }
        bool WriteText(string text);
    }
}
