namespace PRIRONOR.DaVinci.Devices.SmartSens.Generated {
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;

    /// <summary>
    /// Stub interface of the SmartSensCallback service.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface ISmartSensCallbackStub : IStub<ISmartSensCallbackServer> {
    }
}
