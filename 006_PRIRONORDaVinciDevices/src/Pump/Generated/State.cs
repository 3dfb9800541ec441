namespace PRIRONOR.DaVinci.Devices.Pump.Generated {
    using System.CodeDom.Compiler;
    
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum State : ushort {
        
        Error = 4,
        
        ReleasingPressure = 3,
        
        Pumping = 2,
        
        Pressurized = 1,
        
        NoPressure = 0,
    }
}
