namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc.Fundamental;
    
    /// <summary>
    /// Inclinometer type.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum InclinometerType : ushort {
        AutomaticNoLevelControl = 4,
        AutomaticFixedOn = 3,
        Automatic = 2,
        None = 1,
        Undefined = 0,
        OnDemand = 5,
    }
}
