namespace PRIRONOR.DaVinci.Devices.MtRpc.Weighing {
    using System.CodeDom.Compiler;

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum LftMode : ushort {
        
        Approved100000d = 17,
        
        Approved10000d = 14,
        
        Approved1000d = 11,
        
        Approved100d = 8,
        
        Approved10d = 5,
        
        Approved1d = 2,
        
        NotApproved = 1,
        
        None = 0,
    }
}
