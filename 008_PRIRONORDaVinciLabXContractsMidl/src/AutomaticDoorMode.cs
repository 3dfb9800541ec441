namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Door automation mode.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum AutomaticDoorMode : ushort {
        Manual = 0,
        Automated = 1,
        AutomationOnRestart = 2,
        AutomaticAction = 3,
        ManualAction = 4,
    }
}
