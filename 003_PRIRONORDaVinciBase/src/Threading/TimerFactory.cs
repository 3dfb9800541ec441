/*
 * Creates ITimer instances by wrapping a System.Threading.Timer built from the given callback,
 * state, due time and period.
 */
using System.Threading;

namespace PRIRONOR.DaVinci.Base.Threading
{
    public class TimerFactory : ITimerFactory
    {

        #region ITimerFactory Members

        public ITimer CreateTimer(TimerCallback timerCallback, object state, int dueTime, int period)
        {
            return new TimerWrapper(timerCallback, state, dueTime, period);
        }

        #endregion
    }
}
