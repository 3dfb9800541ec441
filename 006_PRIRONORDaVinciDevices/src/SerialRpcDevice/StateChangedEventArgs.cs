namespace PRIRONOR.DaVinci.Devices.SerialRpcDevice
{
    using System;

    /// <summary>
    /// Carries the state a device or port has just changed to.
    /// </summary>
    public class StateChangedEventArgs<TState> : EventArgs
    {
        public StateChangedEventArgs(TState state)
        {
            State = state;
        }

        public TState State { get; private set; }
    }
}
