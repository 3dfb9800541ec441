/*
 * Lists the possible answers to a mode change approval request; Approved is the first member and
 * so the default value zero.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Service
{
    public enum ModeChangeApprovalResult
    {
        Approved,
        InternalError,
        ModeChangeIsPending,
        StandbyActive,
        LoginWithExecuteServicePermissionRequired,
        OperationStateNotService,
        OperationStateNotUser,
        OperationStateNotStandaloneState,
        LegalForTradeRestriction,
        OperationIsRunning,
        UiNotReady,
        BalanceResetRequested,
        Denied,
        Forbidden,
    }
}
