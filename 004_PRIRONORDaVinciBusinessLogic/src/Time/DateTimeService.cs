using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using log4net;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.OperatingSystemInterface;

namespace PRIRONOR.DaVinci.BusinessLogic.Time
{
    /// <summary>
    /// Sets the clock and the time zone through the operating system's time service and reports
    /// clock changes: TimeModified when the clock is set here, TimeChanged when it was set here,
    /// synchronised, or changed from elsewhere (a jump found while started). Events are raised on
    /// the business worker.
    /// </summary>
    public class DateTimeService : IDateTimeService, IDisposable
    {
        private const int CheckIntervalInMilliseconds = 10000;
        private static readonly TimeSpan MaxClockDeviation = TimeSpan.FromSeconds(2);
        private static readonly ILog Log = LogManager.GetLogger(typeof(DateTimeService));

        private readonly ITimeService _timeService;
        private readonly IWorker _worker;
        private readonly object _lock = new object();
        private readonly Stopwatch _stopwatch = new Stopwatch();
        private Timer _checkTimer;
        private DateTime _lastUtcTime;

        public DateTimeService(ITimeService timeService, IWorker worker)
        {
            _timeService = timeService.ThrowIfNull("timeService");
            _worker = worker.ThrowIfNull("worker");
        }

        public event EventHandler TimeChanged;

        public event EventHandler TimeModified;

        public IEnumerable<string> TimeZoneList
        {
            get { return _timeService.TimeZones.Select(timeZone => timeZone.Id).ToList(); }
        }

        public string CurrentTimeZone
        {
            get { return _timeService.TimeZoneId; }
        }

        /// <summary>
        /// Starts watching the clock for changes made from elsewhere.
        /// </summary>
        public void Start()
        {
            lock (_lock)
            {
                if (_checkTimer != null)
                {
                    return;
                }

                ResetReference();
                _checkTimer = new Timer(OnCheckTimer, null, CheckIntervalInMilliseconds, CheckIntervalInMilliseconds);
            }
        }

        public void Stop()
        {
            lock (_lock)
            {
                if (_checkTimer != null)
                {
                    _checkTimer.Dispose();
                    _checkTimer = null;
                }
            }
        }

        public void Restart()
        {
            Stop();
            Start();
        }

        /// <summary>
        /// Sets the time zone and returns by how many minutes the UTC time has to move so that the
        /// local time stays the same.
        /// </summary>
        public int SetTimeZone(string timeZoneKey)
        {
            int oldBias = _timeService.TimeZoneInformation.Bias;
            _timeService.TimeZoneId = timeZoneKey;
            int newBias = _timeService.TimeZoneInformation.Bias;
            Log.InfoFormat("Time zone set to {0}", timeZoneKey);
            return newBias - oldBias;
        }

        public void SetLocalTime(DateTime time)
        {
            _timeService.LocalTime = time;
            OnClockSet();
        }

        public void SetUtcTime(DateTime time)
        {
            _timeService.UtcTime = time;
            OnClockSet();
        }

        /// <summary>
        /// Reports the clock as synchronised after it was set.
        /// </summary>
        public void StartSync()
        {
            ResetReference();
            Raise(TimeChanged);
        }

        public void Dispose()
        {
            Stop();
            GC.SuppressFinalize(this);
        }

        private void OnClockSet()
        {
            ResetReference();
            Raise(TimeModified);
            Raise(TimeChanged);
        }

        private void ResetReference()
        {
            lock (_lock)
            {
                _lastUtcTime = DateTime.UtcNow;
                _stopwatch.Reset();
                _stopwatch.Start();
            }
        }

        private void OnCheckTimer(object state)
        {
            bool changed;
            lock (_lock)
            {
                var expected = _lastUtcTime + _stopwatch.Elapsed;
                var deviation = DateTime.UtcNow - expected;
                changed = deviation > MaxClockDeviation || deviation < -MaxClockDeviation;
            }

            if (changed)
            {
                Log.Info("Clock change detected");
                ResetReference();
                Raise(TimeChanged);
            }
        }

        private void Raise(EventHandler handler)
        {
            if (handler != null)
            {
                _worker.DoTask(() => handler(this, EventArgs.Empty));
            }
        }
    }
}
