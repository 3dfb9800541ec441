namespace PRIRONOR.DaVinci.Devices.InternalIonizer.Generated {
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;

    /// <summary>
    /// Stub interface of the InternalIonizer service.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IInternalIonizerStub : IStub<IInternalIonizerServer> {
    }
}
