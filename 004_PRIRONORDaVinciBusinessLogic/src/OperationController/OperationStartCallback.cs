/*
 * Callback told whether the operation started.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.OperationController
{
    public delegate void OperationStartCallback(bool started);
}
