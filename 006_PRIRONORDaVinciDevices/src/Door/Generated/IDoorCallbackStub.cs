namespace PRIRONOR.DaVinci.Devices.Door.Generated {
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;

    /// <summary>
    /// Stub interface of the DoorCallback service.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IDoorCallbackStub : IStub<IDoorCallbackServer> {
    }
}
