namespace PRIRONOR.DaVinci.Devices.MtRpc.MultiChannelPipette {
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;
    

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IMcpServer : IServer {
        
        void MoveToContainer(byte container) ;
        
        ContainerAndStatus GetCurrentContainer() ;
        
        CancelMovement CancelMovement() ;
        
        DeviceStatus GetDeviceStatus() ;
    }
}
