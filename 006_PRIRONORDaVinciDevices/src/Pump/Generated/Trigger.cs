namespace PRIRONOR.DaVinci.Devices.Pump.Generated {
    using System.CodeDom.Compiler;
    
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum Trigger : ushort {
        
        HardwarePressureFault = 10,
        
        HardwarePumpFault = 9,
        
        HardwareValveFault = 8,
        
        HoldDurationExceeded = 7,
        
        NoPressureDecrease = 6,
        
        NoBottleAttached = 5,
        
        InsufficientPressureIncrease = 4,
        
        UnexpectedPressureIncrease = 3,

        ButtonPressed = 2,

        ReachedPressure = 1,
        
        Command = 0,
    }
}
