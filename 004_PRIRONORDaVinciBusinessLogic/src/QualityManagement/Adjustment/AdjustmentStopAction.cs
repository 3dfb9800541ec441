namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment
{
    /// <summary>
    /// Defines the action taken when an adjustment is stopped.
    /// </summary>
    public enum AdjustmentStopAction
    {
        /// <summary>No action.</summary>
        None = 0,

        /// <summary>Cancel the adjustment.</summary>
        Cancel = 1,

        /// <summary>Block the balance.</summary>
        Block = 2,

        /// <summary>Retry the adjustment.</summary>
        Retry = 3,

        /// <summary>Retry the adjustment enforced.</summary>
        RetryEnforced = 4,
    }
}
