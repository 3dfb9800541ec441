/*
 * Exposes a System.Threading.Timer through ITimer; the timer starts on construction, Change
 * reschedules it and Dispose stops it.
 */
using System;
using System.Threading;

namespace PRIRONOR.DaVinci.Base.Threading
{
    public sealed class TimerWrapper: ITimer, IDisposable
    {
        private readonly Timer _timer;

        public TimerWrapper(TimerCallback timerCallback, object state, int dueTime, int period)
        {
            // The timer starts counting dueTime immediately; a period of Timeout.Infinite (-1)
            // makes it fire only once.
            _timer = new Timer(timerCallback, state, dueTime, period);
        }

        #region ITimer Members

        public bool Change(int dueTime, int period)
        {
            return _timer.Change(dueTime, period);
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            _timer.Dispose();
        }

        #endregion
    }
}
