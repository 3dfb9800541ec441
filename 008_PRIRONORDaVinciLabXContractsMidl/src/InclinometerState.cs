namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc.Fundamental;
    
    /// <summary>
    /// Inclinometer levelling state.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum InclinometerState : ushort {
        Malfunction = 4,
        OutOfLevel = 3,
        Levelled = 2,
        None = 1,
        Undefined = 0,
        Inactive = 5,
        Warning = 6,
        Error = Malfunction,
        WithinRange = Levelled,
        OutOfRange = OutOfLevel,
        NotLeveled = OutOfLevel,
        Leveled = Levelled,
        Leveling = 7,
    }
}
