namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;

    /// <summary>
    /// Writes the memory usage to a file at an interval.
    /// </summary>
    public interface IMemoryTrackingSession : IDisposable
    {
        bool Start();
        bool Stop();
        long Interval { get; }
    }
}
