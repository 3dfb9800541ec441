/*
 * Reserves asynchronously within a timeout and hands a reservation id to the callback; Release
 * takes that id.
 */
using PRIRONOR.DaVinci.Base.Threading;

namespace PRIRONOR.DaVinci.Base.ResourceManagement
{
   public interface IReservableResource<TReservationId>
   {
      void Reserve(int timeout,AsyncCallback<TReservationId> onResourceReserved);
      void Release(TReservationId reservationId);
   }
}
