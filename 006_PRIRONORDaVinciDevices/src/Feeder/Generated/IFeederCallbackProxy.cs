using System.CodeDom.Compiler;
using System.Net.Sockets;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.DaVinci.Devices.Feeder.Generated;

namespace PRIRONOR.DaVinci.Devices.Feeder.Generated
{
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IFeederCallbackProxy : IProxy
    {
        void OnStatusUpdate(FeederStatus status);
    }
}
