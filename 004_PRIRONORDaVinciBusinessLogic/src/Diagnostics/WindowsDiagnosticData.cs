using System;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.OperatingSystemInterface;

namespace PRIRONOR.DaVinci.BusinessLogic.Diagnostics
{
  /// <summary>
  /// Recomputes CPU and memory values from the operating system each time DiagnosticData is read.
  /// </summary>
  public class WindowsDiagnosticData : IDiagnosticDataSubject, IDisposable
  {
    private CpuLoadMonitor _monitor;
    private IPerformanceMonitorService _performanceMonitorService;

    private bool _disposed;
    private short _cpuUsageInPercent;
    private short _memoryUsageInPercent;
    private ulong _memoryUsageInKilobytes;
    private ulong _totalMemoryInKilobytes;

    /// <summary>
    /// Initializes a new instance of the <see cref="WindowsDiagnosticData"/> class.
    /// </summary>
    public WindowsDiagnosticData()
    {
      _monitor = new IdleTimeCpuLoadMonitor();
      _performanceMonitorService = OperatingSystemServicesLocator.Current.GetInstance<IPerformanceMonitorService>();
    }

    private void CalculatePlatformSpecificCpuDiagnostics()
    {
      // after Dispose, the _monitor might be null
      if (_disposed)
      {
        // Returns early and leaves the previously computed values in place. Readings after Dispose
        // therefore repeat the last figures, or zero if nothing was ever read.
        return;
      }

      // Convert.ToInt16 throws OverflowException if the load is outside the short range.
      _cpuUsageInPercent = Convert.ToInt16(_monitor.CurrentLoad);
    }

    private void CalculatePlatformSpecificMemoryDiagnostics()
    {
      // after Dispose, the _monitor might be null
      if (_disposed)
      {
        return;
      }

      MemoryStatus memoryStatus = _performanceMonitorService.GetCurrentMemoryUsage();
      // The OS memory status returns _available_ (free) memory and _total_ memory. ==> _used_ memory
      // needs to be calculated by substracting available from total.
      _memoryUsageInKilobytes = Convert.ToUInt64(checked(memoryStatus.TotalPhysical - memoryStatus.AvailablePhysical)) / 1024;
      // For example, 8,589,934,592 bytes total gives 8,388,608 KB.
      _totalMemoryInKilobytes = Convert.ToUInt64(memoryStatus.TotalPhysical) / 1024;

      // Integer division truncates, e.g. 5,000,000 KB used of 8,000,000 KB gives 62, not 62.5. A
      // total of zero throws DivideByZeroException.
      _memoryUsageInPercent = Convert.ToInt16(checked(100 * _memoryUsageInKilobytes) / _totalMemoryInKilobytes);
    }

    #region IDisposable Members

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
      if (disposing && !_disposed)
      {
        _disposed = true;

        // SpectraTypes could not be disposed here, because these classes would throw ObjectDisposedException
        // if the diagnostic data would be accessed after this instance is disposed
        _monitor = null;
        _performanceMonitorService = null;
      }
    }

    #endregion

    #region IDiagnosticDataSubject Members

    /// <summary>
    /// Gets the diagnostic data containing information about process, cpu and memory diagnostics.
    /// </summary>
    public DiagnosticData DiagnosticData
    {
      get
      {
        CalculateDiagnosticData();

        // Each read returns a new snapshot, so callers never see later updates through an earlier
        // instance.
        return new DiagnosticData(_cpuUsageInPercent, _memoryUsageInPercent, _memoryUsageInKilobytes, _totalMemoryInKilobytes);
      }
    }

    #endregion

    private void CalculateDiagnosticData()
    {
      CalculatePlatformSpecificCpuDiagnostics();
      CalculatePlatformSpecificMemoryDiagnostics();
    }
  }
}
