namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger
{
    /// <summary>
    /// Quick state of weighing result item on sample changer.
    /// </summary>
    public enum ItemOnSampleChangerQuickState
    {
        /// <summary>Undefined.</summary>
        Undefined = 0,

        /// <summary>In tolerance.</summary>
        Ok = 1,

        /// <summary>Out of tolerance.</summary>
        NotOk = 2,

        /// <summary>Excluded.</summary>
        Excluded = 3,

        /// <summary>Intermediate result.</summary>
        Intermediate = 4
    }
}
