namespace PRIRONOR.DaVinci.Devices.Loadcell
{
   /// <summary>
   /// Result creation states
   /// </summary>
   public enum ResultCreationState
   {
      /// <summary>
      /// No result will be created.
      /// </summary>
      Off,
      /// <summary>
      /// The result will be created as soon as the URS indicator signals stability, and the capture delay time is elapsed.
      /// </summary>
      StableWeight, // Stability
      /// <summary>
      /// The result will be created as soon as the weight value enters the tolerance.
      /// </summary>
      Immediate, // InTolerance
      /// <summary>
      /// The result will be created as soon as the URS-indicator signals stability.
      /// </summary>
      Delayed, // PressPrint
      // values read by 004 BusinessLogic
      Active = 5,
      Success = 7,
      Inactive = Off
   }
}
