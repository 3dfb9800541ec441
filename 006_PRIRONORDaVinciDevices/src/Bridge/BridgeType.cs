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
        WiBox = 6,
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
        MT80_120_200Delta_410 = Precious,
        ANT = Modulus,
        DAL = 27,
        MM26rc535 = 28,
        ModuleBridge = 29,
        MTSmallModulo = Magnus,
        XBR150 = 31,
        // the door layouts that 004's door creators read: the micro bridge has the radial door,
        // the analytical bridge the linear doors, the precision bridge two radial doors
        OneRadialDoor = Magnus,
        ThreeLinearDoors = Modulus,
        XsTwoRadialDoors = Precious,
        // the bridges that 004's bridge and bridge mock start services for (Pms the Magnus, Smd
        // the Modulus bridge) and that 007's leveling aid tells apart (MTSmallModulo the Magnus,
        // ANT the Modulus, MT80_120_200Delta_410 the Precious bridge)
        Pms = Magnus,
        Smd = Modulus,
    }
}
