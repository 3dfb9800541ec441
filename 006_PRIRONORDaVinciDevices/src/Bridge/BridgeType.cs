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
        ThreeLinearDoors,
        OneRadialDoor,
        HighPerformance,
        XsrDosingEmbedded,
        XsrDosing,
        XsTwoRadialDoors,
        XTB01,
        Simulator,
        NonLinear,
        New,
        METML,
        MET650,
        MET2100,
        Extended,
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
    }
}
