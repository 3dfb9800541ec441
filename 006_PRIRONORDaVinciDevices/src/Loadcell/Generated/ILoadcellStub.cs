namespace PRIRONOR.DaVinci.Devices.Loadcell.Generated {
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;

    /// <summary>
    /// Stub interface of the Loadcell service.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface ILoadcellStub : IStub<ILoadcellServer> {
    }
}
