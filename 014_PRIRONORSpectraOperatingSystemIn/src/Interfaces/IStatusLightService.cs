namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;
    using System.Drawing;

    /// <summary>
    /// Service used to access the status light of the terminal.
    /// </summary>
    public interface IStatusLightService : IDisposable
    {
        bool BrightnessSupported { get; }
        bool ColorsSupported { get; }
        int Brightness { get; set; }
        Color Color { get; set; }
        int Speed { get; set; }
        int Resolution { get; set; }
        int Min { get; }
        int Max { get; }
    }
}
