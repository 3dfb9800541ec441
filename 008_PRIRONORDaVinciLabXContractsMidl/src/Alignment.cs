namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Alignment of a column.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum Alignment : ushort {
    }
}
