namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;

    /// <summary>
    /// Service used to control the display backlight.
    /// </summary>
    public interface IBacklightControlService : IDisposable
    {
        bool Enabled { get; set; }
        bool BrightnessSupported { get; }
        int Brightness { get; set; }
        int Target { get; }
        int Speed { get; set; }
        int Resolution { get; set; }
        int Min { get; }
        int Max { get; }
    }
}
