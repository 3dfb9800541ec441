namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc.Fundamental;
    
    /// <summary>
    /// State of the ionizer.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum IonizerState : ushort {
        Error = 4,
        NotConnected = 3,
        Off = 2,
        On = 1,
        Undefined = 0,
        Charged = On,
        Discharged = Off,
        NotAvailable = NotConnected,
    }
}
