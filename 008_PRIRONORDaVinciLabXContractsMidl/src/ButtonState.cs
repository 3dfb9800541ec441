namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Display state of a button.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum ButtonState : ushort {
        Hidden = 0,
        Shown = 1,
        Visible = 2,
        Enabled = 3,
        Disabled = 4,
        EnabledNonSelectable = 5,
        Activated = 6,
        Red = 7,
        Blank = 8,
        Reset = 9,
    }
}
