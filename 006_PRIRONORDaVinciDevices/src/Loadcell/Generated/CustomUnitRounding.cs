using System.CodeDom.Compiler;
namespace PRIRONOR.DaVinci.Devices.Loadcell.Generated
{
   [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
   public enum CustomUnitRounding : ushort
   {
      BaseRounded = 2,
      RangeRounded = 1,
      NotRounded = 0,
      // values read by 004 BusinessLogic
      RoundDecimals = 3,
      Nearest = 4
   }
}
