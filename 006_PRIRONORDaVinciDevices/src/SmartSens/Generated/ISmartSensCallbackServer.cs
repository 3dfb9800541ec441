using System.CodeDom.Compiler;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.Devices.SmartSens.Generated {

    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum Event : ushort {
        Left  = 1,
        Right = 0
    }

    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface ISmartSensCallbackServer : IServer {

        void OnSmartSensEventUpdate(Event eventArgs);
    }
}
