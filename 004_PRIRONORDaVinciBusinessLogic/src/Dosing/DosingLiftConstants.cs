namespace PRIRONOR.DaVinci.BusinessLogic.Dosing
{
    /// <summary>
    /// Holds the constants, related to the dosing lift.
    /// </summary>
    public static class DosingLiftConstants
    {
        /// <summary>
        /// The home position.
        /// </summary>
        public const decimal HomePosition = 0m;

        /// <summary>
        /// Distance in millimeters for a fine step of the dosing lift.
        /// </summary>
        public const int FineStepDistanceInMillimeter = 1;
    }
}
