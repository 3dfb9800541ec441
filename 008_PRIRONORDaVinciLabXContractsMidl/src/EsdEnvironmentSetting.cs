namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Electrostatic environment setting of the static detection.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum EsdEnvironmentSetting : ushort {
        Normal = 0,
        SensitiveAndPrecise = 1,
        ESDEnvironmentStandard = 2,
        ESDEnvironmentStrong = 3,
    }
}
