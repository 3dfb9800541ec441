namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc.Fundamental;
    
    /// <summary>
    /// Animation flag for LabX icon.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum IconAnimation : ushort {
        Rotate = 2,
        Blink = 1,
        None = 0,
    }
}
