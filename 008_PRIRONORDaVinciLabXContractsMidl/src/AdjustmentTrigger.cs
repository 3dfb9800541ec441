namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Trigger of an adjustment: the schedule that started it or its origin.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum AdjustmentTrigger : ushort {
        Never = 0,
        Minute = 1,
        Hour = 2,
        Day = 3,
        Daily = 4,
        Start = 5,
        Load = 6,
        Automatic = 7,
        User = 8,
        Calibration = 9,
        Service = 10,
        System = 11,
        Verification = 12,
    }
}
