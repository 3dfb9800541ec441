namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Type of an adjustment.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum AdjustmentType : ushort {
        Unspecified = 0,
        Internal = 1,
        External = 2,
        Testweight = 3,
        ApplyPreviousCorrection = 4,
        Abort = 5,
        Recalibration = 6,
        Adjustment = 7,
    }
}
