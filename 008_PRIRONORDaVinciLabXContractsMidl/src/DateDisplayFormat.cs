namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Display format of dates.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum DateDisplayFormat : ushort {
        Unspecified = 0,
        DDmmMMyyyy = 1,
        MMddyyyy = 2,
        DdMMmmmmyyyy = 3,
        MMmmmmDdyyyy = 4,
        yyyyMMdd = 5,
        yyyyMMdd2 = 6,
    }
}
