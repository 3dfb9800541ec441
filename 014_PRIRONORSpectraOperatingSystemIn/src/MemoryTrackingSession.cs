using System;
using System.IO;
using System.Threading;

using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    /// <summary>
    /// Represents the memory tracking session.
    /// </summary>
    public class MemoryTrackingSession : IMemoryTrackingSession, IDisposable
    {
        private readonly IPerformanceMonitorService _service;
        private StreamWriter _writer;
        private Timer _timer;
        private readonly object _lock = new object();

        /// <summary>
        /// Initializes a new instance of MemoryTrackingSession.
        /// </summary>
        /// <param name="service">
        /// Performance monitor service.
        /// </param>
        /// <param name="writer">
        /// Stream writer.
        /// </param>
        /// <param name="interval">
        /// Interval.
        /// </param>
        public MemoryTrackingSession(IPerformanceMonitorService service, StreamWriter writer, long interval)
        {
            this._service = service;
            this._writer = writer;
            // A null writer is allowed: the timer still runs and queries the service, but nothing
            // is written.
            if (this._writer != null)
            {
                // The column order here must match the argument order of the format string in
                // TimerProc.
                this._writer.WriteLine("Environment.TickCount;ProcessVirtualMemoryUsed;TotalProcessVirtualMemory;SystemPhysicalMemoryUsed;TotalSystemPhysicalMemory");
            }

            this.Interval = interval;
            // The infinite due time means nothing is sampled until Start is called.
            this._timer = new Timer(this.TimerProc, null, Timeout.Infinite, this.Interval);
        }


        /// <summary>
        /// Timer CallBack Method to print memory usage.
        /// </summary>
        /// <param name="state">
        /// Timer Callback State.
        /// </param>
        private void TimerProc(object state)
        {
            // The lock keeps a callback from writing while Dispose closes the writer.
            lock (this._lock)
            {
                MemoryStatus currentUsage = this._service.GetCurrentMemoryUsage();
                if (this._writer != null)
                {
                    // checked makes either subtraction throw OverflowException on the timer thread
                    // if an available figure exceeds its total, instead of logging a wrapped
                    // number.
                    this._writer.WriteLine("{0};{1};{2};{3};{4}", Environment.TickCount, checked(currentUsage.TotalVirtual - currentUsage.AvailableVirtual), currentUsage.TotalVirtual, checked(currentUsage.TotalPhysical - currentUsage.AvailablePhysical), currentUsage.TotalPhysical);
                }
            }
        }

        /// <summary>
        /// Creates the timer.
        /// </summary>
        /// <returns> 
        /// Boolean value.
        /// </returns> 
        public bool Start()
        {
            // A due time of 0 samples immediately, then every Interval milliseconds.
            return this._timer.Change(0, this.Interval);
        }
        
        /// <summary>
        /// Stops the timer.
        /// </summary>
        /// <returns> 
        /// Boolean value.
        /// </returns>
        public bool Stop()
        {
            // An infinite due time stops further callbacks; one already running still finishes.
            return this._timer.Change(Timeout.Infinite, this.Interval);
        }
        
        /// <summary>
        /// Gets the time interval.
        /// </summary>
        /// <value>
        /// Time Interval.
        /// </value> 
        public long Interval
        {
            get;
            private set;
        }

        ~MemoryTrackingSession()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Dispose method to cleanup the memory usage.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose method to cleanup the memory usage.
        /// </summary>
        /// <param name="disposing">
        /// Disposing state.
        /// </param>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The timer is disposed first so no new callbacks start; one already queued still
                // takes the lock and finds the writer null.
                this._timer.Dispose();
                this._timer = null;
                lock (this._lock)
                {
                    if (this._writer != null)
                    {
                        // The session disposes the writer it was given, so the caller must not
                        // keep using it.
                        this._writer.Dispose();
                    }
                    this._writer = null;
                }
            }
        }
    }
}
