namespace PRIRONOR.DaVinci.Devices.Door
{
    /// <summary>
    /// Linear doors, top, radial and flap share this one set of ids.
    /// </summary>
    public enum DoorIdentifier
    {
        LeftOuter,

        RightOuter,

        LeftInner,

        RightInner,

        Top,

        Radial,

        Flap
    }
}
