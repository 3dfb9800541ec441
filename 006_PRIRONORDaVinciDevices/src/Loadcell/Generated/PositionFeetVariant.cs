namespace PRIRONOR.DaVinci.Devices.Loadcell.Generated
{
    #region PositionFeetVariant

    /// <summary>
    /// Position and feet variants of the balance.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum PositionFeetVariant : System.UInt16
    {
        /// <summary>
        /// Fixed point, Options: Weighing pan, 4 position feet, Capacity-dependent multi-range technology, Version with Front locking, without microswitch.
        /// </summary>
        FixedPointFrontWithoutLockingMicro = 6,

        /// <summary>
        /// No fixed point, Options: Operating position feet sensor under pan, Capacity-dependent multi-range technology
        /// </summary>
        NoFixedPoint4PositionFeetSensorUnderPan = 5,

        /// <summary>
        /// No fixed point, Options: Weighing pan, 4 position feet, Capacity-dependent multi-range technology
        /// </summary>
        NoFixedPoint4PositionFeet = 4,

        /// <summary>
        /// Fixed point, Options: Feet, Capacity-dependent multi-range technology, Version with Front locking, without microswitch.
        /// </summary>
        FixedPointFrontWithoutLocking = 3,

        /// <summary>
        /// Fixed point, Options: Feet, Capacity-dependent multi-range technology, Version with Back locking, without microswitch.
        /// </summary>
        FixedPointBackWithoutLocking = 2,

        /// <summary>
        /// Fixed point, Options: Feet, Capacity-dependent multi-range technology, Version with Back locking microswitch.
        /// </summary>
        FixedPointBackWithLocking = 1,

        /// <summary>
        /// Not defined.
        /// </summary>
        NotDefined = 0,
        // values read by 004 BusinessLogic
        Option6 = FixedPointFrontWithoutLockingMicro,
        Option5 = NoFixedPoint4PositionFeetSensorUnderPan,
        Option4 = NoFixedPoint4PositionFeet,
        Option3 = FixedPointFrontWithoutLocking,
        Option2 = FixedPointBackWithoutLocking,
        Option1 = FixedPointBackWithLocking,
        Option0 = NotDefined,
        SBridgeWithClipsInside = 7,
        LBridgeWithoutClips_SBridgeAttachedToMonoblock = 8,
        LBridgeWithoutClips_SBridgeAttachedToPrecisePlate = 9,
        SBridgeWithoutClips = 10,
    }

    #endregion
}
