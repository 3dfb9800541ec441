namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics
{
    /// <summary>
    /// Different options for identifying a batch statistic
    /// </summary>
    public enum BatchStatisticsIdentifier : int
    {
        /// <summary>
        /// Default identifier. No batch statistic
        /// </summary>
        None = 0,

        /// <summary>
        /// All items belonging to the same method group (= overall statistic) and regardless of whether they
        /// belong to a batch or not
        /// </summary>
        All,

        /// <summary>
        /// All items belonging to the same method group (= overall statistic) and to batch 1
        /// </summary>
        Batch1,

        /// <summary>
        /// All items belonging to the same method group (= overall statistic) and to batch 2
        /// </summary>
        Batch2,
        Fundamental = 4,
        Preselection = 5,
        Postselection = 6,
        SpecificMethodGroup = 7,
    }
}
