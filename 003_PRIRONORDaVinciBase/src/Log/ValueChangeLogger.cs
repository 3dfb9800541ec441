/*
 * Logs a changing value at a limited rate. An update is logged at once when nothing has been
 * logged yet, or when its absolute delta from the last logged value reaches the threshold.
 * Otherwise it waits for the next timer tick. UpdateCurrentValue and the timer callback share the
 * current value, the last logged value and the pending flag under one lock. The timer starts
 * stopped and begins ticking only after the first logged update. Each immediate log restarts its
 * interval.
 */
using System;
using System.Threading;

using PRIRONOR.Spectra.BaseFramework;

using PRIRONOR.DaVinci.Base.Threading;


namespace PRIRONOR.DaVinci.Base.Log
{
    public class ValueChangeLogger<TData, TCompareValue> : IDisposable where TCompareValue : IComparable<TCompareValue>
    {
        private readonly object _syncLock = new object();
        private readonly ITimer _timer;
        private readonly TCompareValue _deltaLogThreshold;
        private readonly CalculateAbsDelta<TData, TCompareValue> _onCalculateAbsDelta;
        private readonly Action<TData> _onLogValue;
        private readonly int _logIntervalInMs;

        private TData _currentValue;
        private TData _lastLoggedValue;
        private bool _hasNewValueToLog;
        private bool _hasLastLoggedValue;

        private bool _disposed;


        public ValueChangeLogger(ITimerFactory timerFactory, TimeSpan logInterval, TCompareValue deltaLogThreshold, CalculateAbsDelta<TData, TCompareValue> onCalculateAbsDelta, Action<TData> onLogValue)
        {
            // Rounds the interval to whole milliseconds for the timer, e.g. 250.4 ms becomes 250.
            _logIntervalInMs = (int) Math.Round(logInterval.TotalMilliseconds);

            int invalidTime = Timeout.Infinite;

            // Infinite due time and period keep the timer from firing until the first logged
            // update calls Change.
            _timer = ParameterHelper.ThrowIfNull(timerFactory, "timerFactory").CreateTimer(OnTimerCallback, null, invalidTime, invalidTime);
            _deltaLogThreshold = deltaLogThreshold;
            _onCalculateAbsDelta = ParameterHelper.ThrowIfNull(onCalculateAbsDelta, "onCalculateAbsDelta");
            _onLogValue = ParameterHelper.ThrowIfNull(onLogValue, "onLogValue");
        }


        public void UpdateCurrentValue(TData value)
        {
            lock (_syncLock)
            {
                _currentValue = value;
                // Marking the value as pending lets a change below the threshold still be logged
                // at the next tick.
                _hasNewValueToLog = true;

                if (_hasLastLoggedValue)
                {
                    TCompareValue delta = _onCalculateAbsDelta(_lastLoggedValue, _currentValue);
                    // A delta equal to the threshold counts as a change. With threshold 5 and last
                    // logged value 10, an update to 15 is logged now, while 14 waits for the
                    // timer.
                    if (delta.CompareTo(_deltaLogThreshold) >= 0)
                    {
                        CreateLogEntry();
                        // Restarting the timer puts the next periodic entry a full interval after
                        // this immediate one.
                        _timer.Change(_logIntervalInMs, _logIntervalInMs);
                    }
                }
                else
                {
                    CreateLogEntry();
                    _timer.Change(_logIntervalInMs, _logIntervalInMs);
                }
            }
        }

        private void CreateLogEntry()
        {
            _onLogValue(_currentValue);
            _lastLoggedValue = _currentValue;
            _hasLastLoggedValue = true;
            _hasNewValueToLog = false;
        }

        private void OnTimerCallback(object state)
        {
            lock (_syncLock)
            {
                // Ticks with no update since the last entry log nothing, so an unchanged value is
                // not repeated.
                if (_hasNewValueToLog)
                {
                    CreateLogEntry();
                }
            }
        }

        #region Dispose implementation
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // The _disposed flag makes repeated Dispose calls do nothing after the first.
            if (disposing && (!_disposed))
            {
                _disposed = true;

                _timer.Change(Timeout.Infinite, Timeout.Infinite);
                _timer.Dispose();
            }
        }
        #endregion
    }
}
