namespace PRIRONOR.DaVinci.BusinessLogic.UserManagement
{
    /// <summary>
    /// Every business function/operation which is suspected to gain permissions will be implemented here. The permissions needed for a certain operation are configured in the user management groups.
    /// </summary>
    public enum Operation
    {
        /// <summary>
        /// Member order defines the numbers; append new operations at the end if the values are
        /// persisted.
        /// </summary>
        ExecuteRoutineTests,
        ConfigureRoutineTests,
        ExecuteExternalAdjustments,
        ViewAuditTrail,
        ConfigureUserManagement,
        ConfigureMethods,
        BlockUnblockBalance,
        ConfigureSystem,
        ExecuteService,
        CancelTask,
        ExcludeOverwriteResult,
        ConfigureDosingHead,
        ResetBatchStatistics
    }
}
