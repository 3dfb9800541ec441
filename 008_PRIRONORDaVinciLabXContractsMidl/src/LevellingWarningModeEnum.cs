namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc.Fundamental;
    
    /// <summary>
    /// Behavior of weighing warning.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum LevellingWarningModeEnum : ushort {
        Forced = 2,
        Optional = 1,
        Inactive = 0,
        Off = Inactive,
    }
}
