/*
 * A parameterless handler that returns a bool for a start request.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.OperationController
{
    public delegate bool StartOperationHandler();
}
