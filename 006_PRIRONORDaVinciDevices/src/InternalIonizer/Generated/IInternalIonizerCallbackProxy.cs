using System.CodeDom.Compiler;
using System.Net.Sockets;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.DaVinci.Devices.InternalIonizer.Generated;

namespace PRIRONOR.DaVinci.Devices.InternalIonizer.Generated
{
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IInternalIonizerCallbackProxy : IProxy
    {
        void OnStatusUpdate(InternalIonizerStatus status);
    }
}
