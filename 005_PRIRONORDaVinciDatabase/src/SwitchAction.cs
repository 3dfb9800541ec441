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
      Door = 4
   }
}
