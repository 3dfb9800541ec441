namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingStream.Generated {
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;

    /// <summary>
    /// Stub interface of the DosingStreamCallback service.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IDosingStreamCallbackStub : IStub<IDosingStreamCallbackServer> {
    }
}
