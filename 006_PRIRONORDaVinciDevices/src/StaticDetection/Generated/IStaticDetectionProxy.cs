using System.CodeDom.Compiler;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.Devices.StaticDetection.Generated
{

    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum StaticDetectionServiceType : ushort {
        EsdServiceMicro = 2,
        EsdServicAnalytical = 1,
        EsdServiceNone = 0,
        // values read by 004 BusinessLogic: the two services the device reports (it answers
        // EsdServiceNone where it has none)
        SimulationService = EsdServiceMicro,
        Service = EsdServicAnalytical
    }

    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IStaticDetectionProxy : IProxy
    {

        void StartDetection(double threshold, EnvironmentMode mode);
        void StartDetection(double threshold, EnvironmentMode mode, int? millisecondsTimeout);
        void CancelDetection();
        void CancelDetection(int? millisecondsTimeout);
        StaticDetectionServiceType GetEsdType();
        StaticDetectionServiceType GetEsdType(int? millisecondsTimeout);

    }
}
