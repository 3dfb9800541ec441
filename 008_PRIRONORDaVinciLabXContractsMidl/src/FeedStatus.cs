namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Status of a feeder.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum FeedStatus : ushort {
        Ready = 0,
        Busy = 1,
        Feeding = 2,
        Cancelling = 3,
        CancellingFeeding = 4,
        CancellingDischarging = 5,
        Discharged = 6,
        ChamberEmpty = 7,
        DelayedBalanceStabilized = 8,
    }
}
