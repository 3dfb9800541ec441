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
      Pieces = 0
   }
}
