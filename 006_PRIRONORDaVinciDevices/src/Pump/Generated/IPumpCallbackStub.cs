namespace PRIRONOR.DaVinci.Devices.Pump.Generated
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IPumpCallbackStub : PRIRONOR.Spectra.MtRpc.IStub<global::PRIRONOR.DaVinci.Devices.Pump.Generated.IPumpCallbackServer>, PRIRONOR.Spectra.MtRpc.IStub
    {
    }
}
