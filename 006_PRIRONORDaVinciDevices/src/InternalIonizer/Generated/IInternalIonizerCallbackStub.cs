namespace PRIRONOR.DaVinci.Devices.InternalIonizer.Generated {
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;

    /// <summary>
    /// Stub interface of the InternalIonizerCallback service.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IInternalIonizerCallbackStub : IStub<IInternalIonizerCallbackServer> {
    }
}
