namespace PRIRONOR.DaVinci.Base.ResourceManagement
{
   /// <summary>
   /// A reserver of one resource that also hands out the reservation it holds (the default value
   /// while it holds none).
   /// </summary>
   public interface IReservableResourceReserver<TReservation> : IReserver, IReservationProvider<TReservation>
   {
   }
}
