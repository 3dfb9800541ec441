namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;

    /// <summary>
    /// Monitors the CPU load.
    /// </summary>
    public interface ICpuLoadMonitor
    {
        uint CurrentLoad { get; }
        uint DipLoad { get; }
        uint PeakLoad { get; }
        void ResetDipPeakLoad();
        event EventHandler Updated;
    }
}
