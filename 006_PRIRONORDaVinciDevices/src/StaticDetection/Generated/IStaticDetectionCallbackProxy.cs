using System.CodeDom.Compiler;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.Devices.StaticDetection.Generated
{

    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IStaticDetectionCallbackProxy : IProxy
    {

        void OnDetectionStateChanged(StaticDetectionStatus detectionStatus, double weighingError);

    }
}
