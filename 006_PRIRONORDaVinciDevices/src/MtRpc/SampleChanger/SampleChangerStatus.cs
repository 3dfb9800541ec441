namespace PRIRONOR.DaVinci.Devices.MtRpc.SampleChanger {
    using System.CodeDom.Compiler;

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum SampleChangerStatus : ushort {
        
        InitializationError = 1,
        
        Ok = 0,
    }
}
