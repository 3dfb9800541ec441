namespace PRIRONOR.DaVinci.Devices.MtRpc.DeviceLog {
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;

    /// <summary>
    /// Stub interface of the DeviceLog service.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IDeviceLogStub : IStub<IDeviceLogServer> {
    }
}
