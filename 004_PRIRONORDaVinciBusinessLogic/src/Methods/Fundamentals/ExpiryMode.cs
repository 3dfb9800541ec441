namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// List how the expiry of a result is determined.
    /// </summary>
    public enum ExpiryMode
    {
        /// <summary>
        /// Off and Fixed use negative values, so Days stays at zero.
        /// </summary>
        Off = -1,

        /// <summary>
        /// Fixed ExpiryDuration
        /// </summary>
        Fixed = -2,

        /// <summary>
        /// X Days from the creation of result
        /// </summary>
        Days = 0,
        DoNotUpdate = 1,
        Manual = 2,
        NoExpiryDate = 3,
        UpdateByMonthsAndYears = 4,
    }
}
