namespace PRIRONOR.DaVinci.Base.Threading
{
   public enum AsyncResultStatus
   {
      /// <summary>
      /// The operation returns without an exception.
      /// Note: operation also returns normally if it is canceled, however, in this case the Status of would be <see cref="Canceled"/>.
      /// </summary>
      Completed,
      /// <summary>
      /// The operation has been canceled concurrently (from another thread). The operation returns normally.
      /// </summary>
      Canceled,
      /// <summary>
      /// The operation returned with an exception.
      /// </summary>
      /// <remarks>
      /// Note: An operation can both be canceled and faulted. In this case, the operation returns with an exception.
      /// </remarks>
      Faulted,
      Running,
      Succeeded = Completed
   }
}
