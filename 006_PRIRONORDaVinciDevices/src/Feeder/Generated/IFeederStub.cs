namespace PRIRONOR.DaVinci.Devices.Feeder.Generated {
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;

    /// <summary>
    /// Stub interface of the Feeder service.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IFeederStub : IStub<IFeederServer> {
    }
}
