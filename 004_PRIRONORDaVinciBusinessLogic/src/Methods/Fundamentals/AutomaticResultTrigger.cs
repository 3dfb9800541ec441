/*
 * Lists the conditions that can trigger a result automatically.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// List of available automatic result trigger.
    /// </summary>
    public enum AutomaticResultTrigger
    {
        None,

        WithoutSampleTareExceedThreshold,

        WithoutSampleTareBelowThreshold,

        WithSampleTare,
        OnSampleCloseOrExternalTrigger,
        OnSampleCloseOrSampleTare,
        /// <summary>
        /// Alias of WithoutSampleTareExceedThreshold, so both names share the value 1.
        /// </summary>
        WeightTriggerWithoutSampleTare = WithoutSampleTareExceedThreshold,
        /// <summary>
        /// Set explicitly to 7, while OnSampleCloseOrSampleTare is 5, so no member has the value 6.
        /// </summary>
        TaskTrigger = 7,
    }
}
