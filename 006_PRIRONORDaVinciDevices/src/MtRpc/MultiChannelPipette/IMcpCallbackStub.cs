namespace PRIRONOR.DaVinci.Devices.MtRpc.MultiChannelPipette {
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;

    /// <summary>
    /// Stub interface of the McpCallback service.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IMcpCallbackStub : IStub<IMcpCallbackServer> {
    }
}
