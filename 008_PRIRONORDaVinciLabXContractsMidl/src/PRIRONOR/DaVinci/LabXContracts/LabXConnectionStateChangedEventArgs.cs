/*
 * Carries a connection state transition to event handlers as the new and the prior
 * LabXConnectionState, both set once by the constructor and read-only afterwards.
 */
using System;

namespace PRIRONOR.DaVinci.LabXContracts
{
    public class LabXConnectionStateChangedEventArgs : EventArgs
    {
        public LabXConnectionStateChangedEventArgs(LabXConnectionState currentState, LabXConnectionState previousState)
        {
            this.CurrentState = currentState;
            this.PreviousState = previousState;
        }

        public LabXConnectionState CurrentState { get; private set; }

        public LabXConnectionState PreviousState { get; private set; }
    }
}
