namespace PRIRONOR.DaVinci.Devices.Engineering
{
    //
    // Summary:
    //      Enum identifying state of the liquid clip.
    //
    public enum LiquidControlMode : int
    { 
        /// <summary>
        ///Liquid is off.
        /// </summary>
        LiquidOff, 

        /// <summary>
        ///Liquid is in single drop mode.
        /// </summary>
        SingleDrop, 

        /// <summary>
        ///Liquid is in repetitive drop mode.
        /// </summary>
        RepetitiveDrop, 

        /// <summary>
        ///Liquid is on.
        /// </summary>
        LiquidOn 
    }
}
