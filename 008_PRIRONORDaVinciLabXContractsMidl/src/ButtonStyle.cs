namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Style of a LabX button.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum ButtonStyle : ushort {
        Standard = 0,
        Small = 1,
        Navigation = 2,
        NavigationText = 3,
        NavigationAutoSize = 4,
        NavigationFixSize = 5,
        NavigationFixSizeXprOnly = 6,
        DropDown = 7,
        LargeReagent = 8,
        Primary = 9,
        PrimaryDestructive = 10,
        PrimaryGreen = 11,
        PrimaryRed = 12,
        PrimaryGray = 13,
        PrimaryBlue = 14,
        GreenPrimary = 15,
        RedPrimary = 16,
        LightGray = 17,
        LightGreen = 18,
        LightBlue = 19,
        GrayWithClearStripe = 20,
        GreenWithRedStripe = 21,
        GrayWithDarkBlueBorder = 22,
        BlueWithDarkBlueBorder = 23,
        HideAll = 24,
        XsrHideAll = 25,
        XsrHideAllButClose = 26,
        DummyXprOnly = 27,
        DummyXsrOnly = 28,
        DummyAlways = 29,
        StandardAutoInMore = 30,
        StandardXsrOnlyInMore = 31,
        StandardAlwaysInMore = 32,
    }
}
