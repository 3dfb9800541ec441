namespace PRIRONOR.DaVinci.Devices.MtRpc.MultiChannelPipette {
    using System.CodeDom.Compiler;

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum CancelMovement : ushort {
        
        CancelExecuted = 1,
        
        AlreadyStopped = 0,
    }
}
