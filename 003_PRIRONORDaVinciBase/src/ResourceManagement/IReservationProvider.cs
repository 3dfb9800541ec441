/*
 * Exposes the reservation an object holds, typed by TReservation.
 */
namespace PRIRONOR.DaVinci.Base.ResourceManagement
{
   public interface IReservationProvider<TReservation>
   {
      TReservation Reservation { get; }
   }
}
