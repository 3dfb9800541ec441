namespace PRIRONOR.DaVinci.Devices.MtRpc.MultiChannelPipette {
    using System.CodeDom.Compiler;

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum ContainerStatus : ushort {
        
        Error = 2,
        
        Intermediate = 1,
        
        Positioned = 0,
    }
}
