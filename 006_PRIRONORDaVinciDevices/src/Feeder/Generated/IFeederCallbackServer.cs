using System.CodeDom.Compiler;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.DaVinci.Devices.Feeder.Generated;

namespace PRIRONOR.DaVinci.Devices.Feeder.Generated
{
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IFeederCallbackServer : IServer
    {
        void OnStatusUpdate(FeederStatus status);
    }
}
