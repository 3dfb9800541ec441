/*
 * Reserves a named resource within a timeout through a callback; Release gives it up.
 */
using PRIRONOR.DaVinci.Base.Threading;

namespace PRIRONOR.DaVinci.Base.ResourceManagement
{
   public interface IReserver
   {
      void Release();

      void Reserve(int timeout,AsyncCallback onReserved);

      string ResourceName { get; }
   }
}
