namespace PRIRONOR.DaVinci.Devices.MtRpc.Weighing {
    using System.CodeDom.Compiler;

    /// <summary>
    /// Weight status of a balance. This represents the real balance value. It may not be obvious to a human user because balance
    /// firmware may internally use a different measurement unit than the display.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum WeightStatus : ushort {
        
        Startup = 7,
        
        Inexact = 6,
        
        Available = 5,
        
        TypeOver = 4,
        
        Overload = 3,
        
        TypeUnder = 2,
        
        Underload = 1,
        
        Undefined = 0,
    }
}
