/*
 * A disposable timer whose due time and period can be changed.
 */
using System;

namespace PRIRONOR.DaVinci.Base.Threading
{
   public interface ITimer : IDisposable
   {
      bool Change(int dueTime, int period);
   }
}
