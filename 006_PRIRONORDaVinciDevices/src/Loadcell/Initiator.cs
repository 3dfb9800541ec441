namespace PRIRONOR.DaVinci.Devices.Loadcell
{
   /// <summary>
   /// Initiator overview
   /// </summary>
   public enum Initiator
   {
      /// <summary>
      /// None is 0, so a default Initiator value means None.
      /// </summary>
      None,
      User,
      Balance,
      ExternalSystem,
      // values read by 004 BusinessLogic
      Sics,
      Service,
      KeyEnter,
      AddToResultCommand,
      Application,
      Command,
      Unknown,
      Cover,
      Manual,
   }
}
