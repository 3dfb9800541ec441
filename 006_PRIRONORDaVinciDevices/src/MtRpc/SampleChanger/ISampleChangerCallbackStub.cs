namespace PRIRONOR.DaVinci.Devices.MtRpc.SampleChanger {
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;

    /// <summary>
    /// Stub interface of the SampleChangerCallback service.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface ISampleChangerCallbackStub : IStub<ISampleChangerCallbackServer> {
    }
}
