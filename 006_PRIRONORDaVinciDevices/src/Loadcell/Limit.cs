namespace PRIRONOR.DaVinci.Devices.Loadcell
{
   public enum Limit
   {
      /// <summary>
      /// Lower is 0, so a default Limit value means Lower.
      /// </summary>
      Lower,
      Upper,
      // values read by 004 BusinessLogic
      Zero,
      Minimum,
      Max
   }
}
