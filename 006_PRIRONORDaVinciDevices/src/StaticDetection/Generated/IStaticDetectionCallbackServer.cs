using System.CodeDom.Compiler;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.Devices.StaticDetection.Generated {

    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum StaticDetectionStatus : ushort {
        NotAvailable = 8,
        Running = 7,
        ThresholdExceeded = 6,
        BelowThreshold = 5,
        Stopped = 4,
        UpperContactsOpen = 3,
        LowerContactsOpen = 2,
        Unstable = 1,
        Unkown = 0
    }

    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IStaticDetectionCallbackServer : IServer {

        void OnDetectionStateChanged(StaticDetectionStatus detectionStatus, double weighingError);
    }
}
