using System.CodeDom.Compiler;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.Devices.SmartSens.Generated {

    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface ISmartSensProxy : IProxy {

        void Dummy();

    }
}
