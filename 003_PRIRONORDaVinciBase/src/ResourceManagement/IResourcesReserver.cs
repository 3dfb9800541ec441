/*
 * Reserves a set of resources asynchronously and releases them. It can also run an action while
 * holding the reservations, reporting through a callback, with or without a result.
 */
using PRIRONOR.DaVinci.Base.Threading;

namespace PRIRONOR.DaVinci.Base.ResourceManagement
{
   public interface IResourcesReserver
   {
      void ReserveResources(AsyncCallback onResourceReservationsFinished);

      void ReleaseReservations();

      void ExecuteWithResourceReservations(ActionWithResourceReservations actionWithResourceReservations, AsyncCallback onExecutionFinished);

      void ExecuteWithResourceReservations<TResult>(ActionWithResourceReservations<TResult> actionWithResourceReservations, AsyncCallback<TResult> onExecutionFinished);
   }
}
