using System.CodeDom.Compiler;
namespace PRIRONOR.DaVinci.Devices.InternalIonizer.Generated
{
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum InternalIonizerStatus : ushort
    {
    Timeout = 2,
    On = 1,
    Off = 0
    }
}
