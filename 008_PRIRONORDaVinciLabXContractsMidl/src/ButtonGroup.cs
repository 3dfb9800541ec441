namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Group a pressed button belongs to.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum ButtonGroup : ushort {
        None = 0,
        NotDisplayed = 1,
        Info = 2,
        ScreenButton = 3,
        IsBottomButton = 4,
        IsInColumn = 5,
        If = 6,
        ButtonGroup1 = 7,
    }
}
