namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Result of nominal quick control.
    /// </summary>
    public enum QuickState
    {
        /// <summary>Undefined.</summary>
        Undefined = 0,

        /// <summary>In tolerance.</summary>
        Ok = 1,

        /// <summary>Out of tolerance.</summary>
        NotOk = 2,

        /// <summary>Excluded.</summary>
        Excluded = 3,

        /// <summary>Item specific (only to indicate different combined states in layouter).</summary>
        ItemSpecific = 4,
        BetweenOkAndNotOk = 5,
        QuickStateBetweenOkAndNotOk = 6,
    }
}
