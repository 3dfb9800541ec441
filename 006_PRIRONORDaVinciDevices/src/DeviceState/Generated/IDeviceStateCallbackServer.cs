namespace PRIRONOR.DaVinci.Devices.DeviceState.Generated
{
    using System.CodeDom.Compiler;

    using PRIRONOR.Spectra.MtRpc;
    
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IDeviceStateCallbackServer : IServer
    {
        void OnDeviceStateChange(IRpcRequestHeader header, DeviceStateMsg deviceState);
    }
}
