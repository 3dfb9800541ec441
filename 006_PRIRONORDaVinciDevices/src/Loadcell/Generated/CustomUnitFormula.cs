using System.CodeDom.Compiler;
namespace PRIRONOR.DaVinci.Devices.Loadcell.Generated
{
   [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
   public enum CustomUnitFormula : ushort
   {
      Divisive = 2,
      Multiplicative = 1,
      // values read by 004 BusinessLogic and 007 Gui; Undefined, None, Disabled and Unknown are
      // the deactivated custom unit, which a method without one holds (two of them stand before
      // it, so that Mono names it UnitDeactivated, as its text key needs); PowerOf10 and PowerAsD
      // are the multiplicative formula a new unit takes, PowerAsQ the divisive one
      Undefined = UnitDeactivated,
      None = UnitDeactivated,
      UnitDeactivated = 0,
      GrossToNet = 4,
      PowerAsD = Multiplicative,
      PowerAsQ = Divisive,
      ScaleDivision = 8,
      Disabled = UnitDeactivated,
      PowerOf10 = Multiplicative,
      Unknown = UnitDeactivated,
   }
}
