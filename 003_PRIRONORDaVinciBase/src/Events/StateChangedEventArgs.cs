/*
 * Event argument that pairs the state before a change with the state after it; both values are set
 * once in the constructor and only read afterwards.
 */
using System;

namespace PRIRONOR.DaVinci.Base.Events
{
    public class StateChangedEventArgs<TState> : EventArgs
    {
        private readonly TState _oldState;
        private readonly TState _newState;

        public StateChangedEventArgs(TState oldState, TState newState)
        {
            _oldState = oldState;
            _newState = newState;
        }

        public TState OldState => _oldState;

        public TState NewState => _newState;
    }
}
