using System.CodeDom.Compiler;
namespace PRIRONOR.DaVinci.Devices.Loadcell.Generated
{
   [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
   public enum FactTriggerType : ushort
   {
      Manual = 5,
      PowerOn = 4,
      Daytime = 3,
      Time = 2,
      Temperature = 1,
      None = 0
   }
}
