namespace PRIRONOR.DaVinci.Devices.Loadcell
{
   public enum StreamState
   {
      /// <summary>
      /// Error is 0, so an uninitialized StreamState reads as Error, not Stopped.
      /// </summary>
      Error,
      Starting,
      Running,
      Stopped,
      // values read by 004 BusinessLogic
      Ok,
      BufferFilling,
      WeightStableUpdate,
      Suspended,
      Started,
      Ignore,
      Active = Running,
      Invalid = 10,
      Undefined = 11,
      Valid = 12,
   }
}
