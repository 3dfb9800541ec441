namespace PRIRONOR.DaVinci.BusinessLogic.Communication
{
    /// <summary>
    /// Why a weighing operation was refused.
    /// </summary>
    public enum OperationRefusedReason
    {
        /// <summary>
        /// The operation was refused due to an error being active within the bridge
        /// </summary>
        BridgeErrorActive,
        /// <summary>
        /// The operation was refused due to another CancelAll operation being active
        /// </summary>
        CancelAllOperationInProgress,
        /// <summary>
        /// The operation was refused due to an adjustment being active
        /// </summary>
        AdjustmentRunning,
        /// <summary>
        /// The operation was refused due to a routine test being active
        /// </summary>
        RoutineTestRunning,
        /// <summary>
        /// The operation was refused due to a violation of the forced leveling
        /// </summary>
        ForcedLevelingViolation
    }
}
