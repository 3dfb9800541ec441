namespace PRIRONOR.DaVinci.Devices.Pump.Generated
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IPumpCallbackProxy : PRIRONOR.Spectra.MtRpc.IProxy, global::System.IDisposable
    {
        void OnPumpStateUpdate(State state, Trigger trigger, ushort requestId);
    }
}
