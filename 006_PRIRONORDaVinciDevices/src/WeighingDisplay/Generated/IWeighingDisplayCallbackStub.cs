namespace PRIRONOR.DaVinci.Devices.WeighingDisplay.Generated {
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;

    /// <summary>
    /// Stub interface of the WeighingDisplayCallback service.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IWeighingDisplayCallbackStub : IStub<IWeighingDisplayCallbackServer> {
    }
}
