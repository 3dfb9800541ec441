using System.CodeDom.Compiler;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.Devices.StaticDetection.Generated {
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum EnvironmentMode : ushort {
        Robust = 1,
        Normal = 0
    }

    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IStaticDetectionServer : IServer {
        void StartDetection(double threshold, EnvironmentMode mode);
        void CancelDetection();
        StaticDetectionServiceType GetEsdType();
    }
}
