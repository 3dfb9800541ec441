/*
 * Creates timers from the standard TimerCallback, a state object, a due time and a period.
 */
using System.Threading;

namespace PRIRONOR.DaVinci.Base.Threading
{
   public interface ITimerFactory
   {
      ITimer CreateTimer(TimerCallback timerCallback, object state, int dueTime, int period);
   }
}
