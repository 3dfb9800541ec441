using System;
using System.Threading;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    /// <summary>
    /// Provides a CPU load monitor based on Idle Time.
    /// </summary>
    public class IdleTimeCpuLoadMonitor : CpuLoadMonitor, IDisposable
    {
        /// <summary>
        /// Initializes a new instance of IdleTimeCpuLoadMonitor.
        /// </summary>
        public IdleTimeCpuLoadMonitor()
        {
            // Background thread, so the sampling loop, which never ends by itself, does not keep
            // the process alive.
            _thread = new Thread(Update) { IsBackground = true };
            _thread.Start();
        }

        /// <summary>
        /// Disposes the instance when it is no longer needed.
        /// </summary>
        ~IdleTimeCpuLoadMonitor()
        {
            // Dispose(false) does nothing, so a finalized monitor leaves its thread running until
            // the process ends.
            Dispose(false);
        }

        /// <summary>
        /// Gets the current load.
        /// </summary>
        public override uint CurrentLoad
        {
            get
            {
                uint ret;
                lock (_locker)
                {
                    ret = _currentLoad;
                }
                return ret;
            }
        }

        /// <summary>
        /// Gets the dip load.
        /// </summary>
        public override uint DipLoad
        {
            get
            {
                uint ret;
                lock (_locker)
                {
                    ret = _dipLoad;
                }
                return ret;
            }
        }

        /// <summary>
        /// Gets the peak load.
        /// </summary>
        public override uint PeakLoad
        {
            get
            {
                uint ret;
                lock (_locker)
                {
                    ret = _peakLoad;
                }
                return ret;
            }
        }

        /// <summary>
        /// Resets the dip and peak load.
        /// </summary>
        public override void ResetDipPeakLoad()
        {
            lock (_locker)
            {
                _dipLoad = 100;
                _peakLoad = 0;
                // The next five samples after a reset update only the current load, so the first
                // five readings never set dip or peak.
                _ignoreCount = 5;
            }
        }

        /// <summary>
        /// Disposes the CPU load monitor.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Updates the CPU load.
        /// </summary>
        private void Update()
        {
            uint total = OperatingSystemNativeMethods.GetTickCount();
            uint idle = OperatingSystemNativeMethods.GetIdleTime();
            while (true)
            {
                // One sample per second; OnUpdated is raised on this thread after every sample,
                // outside the lock.
                Thread.Sleep(1000);
                uint curTotal = OperatingSystemNativeMethods.GetTickCount();
                uint curIdle = OperatingSystemNativeMethods.GetIdleTime();
                // Unsigned subtraction keeps both deltas right across tick counter wraparound.
                // Example: 250 ms idle in a 1000 ms interval gives 100 - 25 = 75.
                uint elapsed = curTotal - total;
                uint idleDelta = Math.Min(curIdle - idle, elapsed);
                uint load = 100 - (100 * idleDelta / elapsed);
                // The idle delta is capped at the elapsed delta above, so the result stays
                // within 0 to 100.
                if (load > 100)
                {
                    load = 100;
                }
                else if (load < 0)
                {
                    load = 0;
                }
                total = curTotal;
                idle = curIdle;
                UpdateLoad(load);
                OnUpdated(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Updates the current, dip and peak load.
        /// </summary>
        /// <param name="load">
        /// Current load.
        /// </param>
        private void UpdateLoad(uint load)
        {
            lock (_locker)
            {
                _currentLoad = load;
                // The ignore count gates only dip and peak; the current load is always updated.
                if (_ignoreCount == 0)
                {
                    _dipLoad = Math.Min(load, _dipLoad);
                    _peakLoad = Math.Max(load, _peakLoad);
                }
                else
                {
                    --_ignoreCount;
                }
            }
        }

        /// <summary>
        /// Disposes the CPU load monitor.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_thread != null)
                {
                    // Abort is the only way the endless sampling loop ends.
                    _thread.Abort();
                    _thread = null;
                }
            }
        }

        //lock object
        private readonly object _locker = new object();
        /// <summary>
        /// Current load of the CPU.
        /// </summary>
        private uint _currentLoad;
        /// <summary>
        /// Dip load of the CPU.
        /// </summary>
        private uint _dipLoad = 100;
        /// <summary>
        /// Peak load of the CPU.
        /// </summary>
        private uint _peakLoad;
        /// <summary>
        /// Load update thread.
        /// </summary>
        private Thread _thread;
        /// <summary>
        /// Number to ignore in correct count. 
        /// </summary>
        private uint _ignoreCount = 5;
    }
}
