namespace PRIRONOR.DaVinci.Devices.AlibiMemory.Generated {
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;

    /// <summary>
    /// Stub interface of the AlibiMemoryCallback service.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IAlibiMemoryCallbackStub : IStub<IAlibiMemoryCallbackServer> {
    }
}
