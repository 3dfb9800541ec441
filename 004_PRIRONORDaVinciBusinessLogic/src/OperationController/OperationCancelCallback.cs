/*
 * Cancel outcome: whether the operation was cancelled and whether execution is allowed.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.OperationController
{
    public delegate void OperationCancelCallback(bool operationCancelled, bool executionAllowed);
}
