using System.CodeDom.Compiler;
namespace PRIRONOR.DaVinci.Devices.Feeder.Generated
{
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum FeedRateLevel : ushort
    {
    Level4 = 4,
    Level3 = 3,
    Level2 = 2,
    Level1 = 1,
    // values read by 004 BusinessLogic
    Off = 5,
    Middle = 6,
    Low = 7,
    High = 8
    }
}
