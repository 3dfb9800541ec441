namespace PRIRONOR.DaVinci.Devices.MtRpc.Engineering {
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;

    /// <summary>
    /// Stub interface of the DeviceConfiguration service.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IDeviceConfigurationStub : IStub<IDeviceConfigurationServer> {
    }
}
