namespace PRIRONOR.DaVinci.Devices.MtRpc.MultiChannelPipette {
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IMcpProxy : IProxy {
        void MoveToContainer(byte container) ;
        void MoveToContainer(byte container, System.Nullable<int> millisecondsTimeout) ;

        ContainerAndStatus GetCurrentContainer() ;
        ContainerAndStatus GetCurrentContainer(System.Nullable<int> millisecondsTimeout) ;

        CancelMovement CancelMovement() ;
        CancelMovement CancelMovement(System.Nullable<int> millisecondsTimeout) ;
        
        DeviceStatus GetDeviceStatus() ;
        DeviceStatus GetDeviceStatus(System.Nullable<int> millisecondsTimeout) ;
    }
}
