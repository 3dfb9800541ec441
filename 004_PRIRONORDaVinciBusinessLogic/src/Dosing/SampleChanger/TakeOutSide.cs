namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger
{
    /// <summary>
    /// Defines possible take-out sides.
    /// </summary>
    public enum TakeOutSide
    {
        /// <summary>
        /// Left side.
        /// </summary>
        Left,

        /// <summary>
        /// Right side.
        /// </summary>
        Right,
        Back,
        Side,
    }
}
