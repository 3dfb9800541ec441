namespace PRIRONOR.DaVinci.Devices.MtRpc.Engineering {
    using System.CodeDom.Compiler;
    
    
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum LiquidControlMode : ushort {
        
        LiquidOn = 3,
        
        RepetitiveDrop = 2,
        
        SingleDrop = 1,
        
        LiquidOff = 0,
    }
}
