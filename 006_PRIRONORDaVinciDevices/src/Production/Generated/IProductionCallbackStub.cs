namespace PRIRONOR.DaVinci.Devices.Production.Generated {
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;

    /// <summary>
    /// Stub interface of the ProductionCallback service.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IProductionCallbackStub : IStub<IProductionCallbackServer> {
    }
}
