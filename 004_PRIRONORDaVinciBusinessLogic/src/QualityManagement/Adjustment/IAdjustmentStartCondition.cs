namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment
{
    /// <summary>
    /// Provides an start condition.
    /// </summary>
    public interface IAdjustmentStartCondition
    {
        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>The description.</value>
        string Description { get; }

        /// <summary>
        /// Gets the adjustment state that leads to a blocked adjustment.
        /// </summary>
        /// <value>The adjustment state.</value>
        AdjustmentStartResult StartResult { get; }
    }
}
