/*
 * Callback delegate told whether the operation was canceled.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.OperationController
{
    public delegate void CancelOperationCallback(bool isOperationCanceled);
}
