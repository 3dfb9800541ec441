/*
 * States of an operation transition, numbered implicitly from Idle 0 to TransitionFinished 7.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.OperationController
{
    public enum TransitionState
    {
        Idle,
        RequestingStart,
        Starting,
        RequestingCancel,
        Cancelling,
        Busy,
        Backtesting,
        TransitionFinished,
    }
}
