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
        // The names the dosing settings page's setter reads for the two sides.
        Back = Left,
        Side = Right,
    }
}
