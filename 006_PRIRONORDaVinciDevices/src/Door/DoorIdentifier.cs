/*
 * Identifies doors by integer value, and many of the names are aliases that share a value.
 */
namespace PRIRONOR.DaVinci.Devices.Door
{
    public enum DoorIdentifier
    {
        LeftOuter,

        RightOuter,

        LeftInner,

        RightInner,

        Top,

        Radial,

        Flap,
        // values read by 004 BusinessLogic
        RightTop = RightInner,
        RightBottom = LeftInner,
        MidRange = Radial,
        WeighingRef = RightInner,
        Weighing = LeftInner,
        SecondaryMassSpec = RightOuter,
        PrimaryMassSpec = LeftOuter,
        MidRight = 14,
        LightRefB = Flap,
        LightRefA = Top,
        Bypass = 17,
        /// <summary>
        /// Implicit numbering continues after Bypass, so WindshieldRight is 18 and WindshieldLeft
        /// is 19.
        /// </summary>
        WindshieldRight,
        WindshieldLeft,
        Windshield = Radial,
        Sleeve = 21,
        RadialInner = 26,
        Radial2 = Radial,
        Left = LeftOuter,
        Inner = 29,
        OuterRight = RightOuter,
        OuterLeft = LeftOuter,
        InnerLeft = LeftInner,
        InnerRight = RightInner,
        InnerRightDoor = RightInner,
        InnerLeftDoor = LeftInner,
        DoorInnerRight = RightInner,
        DoorInnerLeft = LeftInner,
        LowerCenter = 31,
        Right = RightOuter,
        UpperLeft = 33,
        UpperRight = 34,
    }
}
