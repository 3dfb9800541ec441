/*
 * Carries an auto-zero state as the data of an event.
 */
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Loadcell
{
    public class AutoZeroStateEventArgs : EventArgs
    {
        public AutoZeroState AutoZeroState { get; private set; }

        public AutoZeroStateEventArgs(AutoZeroState state)
        {
            // The reference is stored as given.
            this.AutoZeroState = state;
        }
    }
}
