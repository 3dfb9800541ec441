namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Result state of an adjustment.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum AdjustmentResultState : ushort {
        None = 0,
        Passed = 1,
        Failed = 2,
        WarningToleranceExceeded = 3,
        InternalToleranceExceeded = 4,
        Aborted = 5,
        Timeout = 6,
        Voided = 7,
        LockedTolerance = 8,
    }
}
