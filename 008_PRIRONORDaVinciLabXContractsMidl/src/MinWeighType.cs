namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc.Fundamental;
    
    /// <summary>
    /// Type of LabX weighing mode.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum MinWeighType : ushort {
        Dynamic = 3,
        StaticThirdParty = 2,
        Static = 1,
        Undefined = 0,
        IsoGold = 4,
        IsoSilver = 5,
        IsoMercury = 6,
    }
}
