namespace PRIRONOR.DaVinci.Devices.Bridge
{
    /// <summary>
    /// Unknown is the default and first value.
    /// </summary>
    public enum BridgeType
    {
        Unknown,

        Magnus,

        Precious,

        Modulus,
        // values read by 004 BusinessLogic
        Smd,
        Pms,
        WiBox,
        HighPerformance,
        XsrDosingEmbedded,
        XsrDosing,
        XTB01,
        Simulator,
        NonLinear,
        New,
        Extended = 17,
        Dibas2ch,
        DataBridge,
        Auto,
        Analyzer,
        None = Unknown,
        MT80_120_200Delta_410 = 25,
        ANT = 26,
        DAL = 27,
        MM26rc535 = 28,
        ModuleBridge = 29,
        MTSmallModulo = 30,
        XBR150 = 31,
        // the door layouts that 004's door creators read: the micro bridge has the radial door,
        // the analytical bridge the linear doors, the precision bridge two radial doors
        OneRadialDoor = Magnus,
        ThreeLinearDoors = Modulus,
        XsTwoRadialDoors = Precious,
    }
}
