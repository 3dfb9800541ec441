namespace PRIRONOR.DaVinci.Database
{
   /// <summary>
   /// Enumeration for SwitchAction
   /// </summary>
   public enum SwitchAction
   {
      /// <summary>
      /// None is 0, so an unset switch triggers no action.
      /// </summary>
      None = 0, 
      Zero = 1, 
      Tare = 2, 
      AddResult = 3, 
      Door = 4,
      // Default actions of the ErgoSens and foot switch, and of the light barrier.
      TareZeroStart = 5,
      Start = 6,
      // Output commands of the ErgoSens.
      EnableCommand = 7,
      DisableCommand = 8,
      MonitorCommand = 9,
      EnableAndMonitorCommand = 10,
      DoorAutomation = Door
   }
}
