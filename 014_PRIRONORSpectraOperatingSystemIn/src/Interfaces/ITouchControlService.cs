namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;

    /// <summary>
    /// Service controlling the touch screen.
    /// </summary>
    public interface ITouchControlService : IDisposable
    {
        void Calibrate();
    }
}
