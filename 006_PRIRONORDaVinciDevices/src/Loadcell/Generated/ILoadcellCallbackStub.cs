namespace PRIRONOR.DaVinci.Devices.Loadcell.Generated {
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;

    /// <summary>
    /// Stub interface of the LoadcellCallback service.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface ILoadcellCallbackStub : IStub<ILoadcellCallbackServer> {
    }
}
