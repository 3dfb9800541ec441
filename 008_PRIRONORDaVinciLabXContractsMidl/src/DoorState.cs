namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// State of a draft shield door.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum DoorState : ushort {
        NotAvailable = 0,
        Open = 1,
        Closed = 2,
        Closing = 3,
        OpenedVirtually = 4,
    }
}
