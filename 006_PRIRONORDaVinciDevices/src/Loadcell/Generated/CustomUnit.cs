using System.CodeDom.Compiler;

namespace PRIRONOR.DaVinci.Devices.Loadcell.Generated
{
   /// <summary>
   /// Indices of available custom units.
   /// </summary>
   [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
   public enum CustomUnit : ushort
   {
      CurrencyUnit2 = 5,
      CurrencyUnit1 = 4,
      CustomUnit2 = 3,
      CustomUnit1 = 2,
      Percent = 1,
      Pieces = 0,
      // values read by 004 BusinessLogic
      SecondaryUnitA = 6,
      CustomUnit3 = 8,
      Unit3 = 9,
      Unit1 = 10,
      app = 11,
      Internal = 13,
      G = 14,
      Display = 15,
      CustomUnitHost = 16,
      CustomUnit4 = 17,
      BalanceWHeadE = 18
   }
}
