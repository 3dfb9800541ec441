namespace PRIRONOR.DaVinci.Devices.MtRpc.MultiChannelPipette {
    using System.CodeDom.Compiler;

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum DeviceStatus : ushort {
        
        TempOrOverCurrentError = 2,
        
        InitializationError = 1,
        
        Ready = 0,
    }
}
