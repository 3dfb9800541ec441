namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingModule.Generated {
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;

    /// <summary>
    /// Stub interface of the DosingModule service.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IDosingModuleStub : IStub<IDosingModuleServer> {
    }
}
