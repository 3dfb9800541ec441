namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;

    /// <summary>
    /// Service giving memory usage and CPU load monitors.
    /// </summary>
    public interface IPerformanceMonitorService : IDisposable
    {
        MemoryStatus GetCurrentMemoryUsage();
        IMemoryTrackingSession CreateMemoryTrackingSession(string file, long interval);
        ICpuLoadMonitor CreateIdleTimeCpuLoadMonitor();
    }
}
