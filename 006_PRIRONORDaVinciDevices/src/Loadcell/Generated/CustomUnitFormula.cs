using System.CodeDom.Compiler;
namespace PRIRONOR.DaVinci.Devices.Loadcell.Generated
{
   [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
   public enum CustomUnitFormula : ushort
   {
      Divisive = 2,
      Multiplicative = 1,
      UnitDeactivated = 0,
      // values read by 004 BusinessLogic
      Undefined = 3,
      GrossToNet = 4,
      None = 5,
      PowerAsD = 6,
      PowerAsQ = 7,
      ScaleDivision = 8,
      Disabled = 9,
      PowerOf10 = 10,
      Unknown = 11,
   }
}
