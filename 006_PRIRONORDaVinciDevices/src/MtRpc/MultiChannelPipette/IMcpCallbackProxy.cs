namespace PRIRONOR.DaVinci.Devices.MtRpc.MultiChannelPipette {
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;
    
    
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IMcpCallbackProxy : IProxy {
        void OnDeviceStatusUpdate(DeviceStatus deviceStatus) ;
        void OnMoveToContainerResult(MoveToContainerResult moveToContainerResult) ;
    }
}
