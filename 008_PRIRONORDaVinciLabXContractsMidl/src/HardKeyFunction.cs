namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Function of a hard key.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum HardKeyFunction : ushort {
        Enabled = 0,
        VisibleDisabled = 1,
        Hidden = 2,
    }
}
