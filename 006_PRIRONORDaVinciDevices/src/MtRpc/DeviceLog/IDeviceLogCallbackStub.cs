namespace PRIRONOR.DaVinci.Devices.MtRpc.DeviceLog {
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;

    /// <summary>
    /// Stub interface of the DeviceLogCallback service.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IDeviceLogCallbackStub : IStub<IDeviceLogCallbackServer> {
    }
}
