namespace PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated {
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;

    /// <summary>
    /// Stub interface of the RfidReaderCallback service.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IRfidReaderCallbackStub : IStub<IRfidReaderCallbackServer> {
    }
}
