/*
 * Carries the new and previous operation state; it is used for completed changes and for change
 * requests, where CurrentState is only the requested value.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Application
{
    using System;

    public class OperationStateChangedEventArgs : EventArgs
    {
        public OperationState PreviousState { get; private set; }
        public OperationState CurrentState { get; private set; }

        public OperationStateChangedEventArgs(OperationState currentState, OperationState previousState)
        {
            CurrentState = currentState;
            PreviousState = previousState;
        }
    }
}
