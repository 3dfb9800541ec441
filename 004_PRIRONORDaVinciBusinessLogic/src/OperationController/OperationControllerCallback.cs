/*
 * Controller callbacks: both receive the RequestState, and the generic one also receives the
 * precondition result.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.OperationController
{
    public delegate void OperationControllerCallbackWithoutPrecondition(RequestState result);
    public delegate void OperationControllerCallback<TPreconditionResult>(RequestState result, TPreconditionResult preconditionResult) where TPreconditionResult : PreconditionResult;
}
