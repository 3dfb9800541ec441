namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Identifies a fly-in of a LabX window.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum FlyInHandle : ushort {
        Left = 0,
        Top = 1,
        Right = 2,
        kFlyInHandleTop = Top,
    }
}
