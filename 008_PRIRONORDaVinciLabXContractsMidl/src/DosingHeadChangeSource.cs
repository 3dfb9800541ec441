namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Source of a change of the dosing head user data.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum DosingHeadChangeSource : ushort {
        DataChanged = 0,
        Edit = 1,
        Copy = 2,
    }
}
