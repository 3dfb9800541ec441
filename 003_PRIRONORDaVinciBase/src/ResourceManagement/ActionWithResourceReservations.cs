/*
 * Actions receive a reservation outcome as an AsyncResult plus a callback to report completion.
 * The generic form's callback carries a TResult.
 */
using PRIRONOR.DaVinci.Base.Threading;

namespace PRIRONOR.DaVinci.Base.ResourceManagement
{
   public delegate void ActionWithResourceReservations(AsyncResult reservationResult, AsyncCallback asyncCallback);

   public delegate void ActionWithResourceReservations<TResult>(AsyncResult reservationResult, AsyncCallback<TResult> asyncCallback);
}
