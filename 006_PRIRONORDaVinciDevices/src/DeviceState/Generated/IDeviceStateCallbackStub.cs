namespace PRIRONOR.DaVinci.Devices.DeviceState.Generated {
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;

    /// <summary>
    /// Stub interface of the DeviceStateCallback service.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IDeviceStateCallbackStub : IStub<IDeviceStateCallbackServer> {
    }
}
