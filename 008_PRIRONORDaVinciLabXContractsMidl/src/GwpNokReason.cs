namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Reason why a weighing result is not GWP compliant.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum GwpNokReason : ushort {
        NotMonitored = 0,
        OverCapacity = 1,
        UnderLoadPoint = 2,
        BelowMinWeigh = 3,
        NotLevel = 4,
        DateNotSetOrLost = 5,
        InternalAdjustmentDue = 6,
        DefaultCalibrationLogExpired = 7,
        CalibrationLogExpired = 8,
        ToleranceProfileNotGwp = 9,
        TestResultNotOk = 10,
        TestDue = 11,
        TestNotExecuted = 12,
    }
}
