namespace PRIRONOR.DaVinci.Base.Communication
{
   /// <summary>
   /// A writable SICS port over a socket, with the socket's unavailability handling.
   /// </summary>
   public interface IWritableSocketSicsPort : IWritableSicsPort, ISocketSicsPort
   {
   }
}
