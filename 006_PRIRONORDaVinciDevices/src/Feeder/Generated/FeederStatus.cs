using System.CodeDom.Compiler;
namespace PRIRONOR.DaVinci.Devices.Feeder.Generated
{
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum FeederStatus : ushort
    {
    LightBarrierIsFree = 7,
    LightBarrierBlocked = 6,
    Timeout = 5,
    Stopped = 4,
    PieceDetected = 3,
    Discharging = 2,
    VibrateUntilStop = 1,
    VibrateUntilLightBarrierSignal = 0,
    // values read by 004 BusinessLogic
    Unloading = 8,
    StartRequested = 9,
    SamplingComplete = 10,
    Ready = 11,
    FinalStop = 12,
    Error = 13,
    Delayed = 14,
    ChamberEmpty = 15,
    Busy = 16
    }
}
