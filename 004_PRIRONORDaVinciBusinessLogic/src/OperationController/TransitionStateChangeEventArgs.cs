/*
 * Event data carrying the new TransitionState, which is set once in the constructor.
 */
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.OperationController
{
    public class TransitionStateChangeEventArgs : EventArgs
    {
        public TransitionStateChangeEventArgs(TransitionState newState)
        {
            NewState = newState;
        }

        public TransitionState NewState { get; private set; }
    }
}
