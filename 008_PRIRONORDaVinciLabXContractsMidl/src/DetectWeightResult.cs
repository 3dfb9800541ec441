namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Result of a weight detection.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum DetectWeightResult : ushort {
        Undefined = 0,
        Ok = 1,
        Error = 2,
        Canceled = 3,
        Overload = 4,
        Underload = 5,
    }
}
