namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Position of the dosing head while dosing.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum DosingPosition : ushort {
        Regular = 0,
        AlwaysSafe = 1,
        AutomaticDosingPosition = 2,
        PrimaryDosingPosition = 3,
        FixDosingPosition = 4,
    }
}
