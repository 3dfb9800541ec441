namespace PRIRONOR.DaVinci.Devices.Pump.Generated {
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IPumpCallbackProxy : IProxy {
        void OnPumpStateUpdate(State state, Trigger trigger, ushort requestId) ;
    }
}
