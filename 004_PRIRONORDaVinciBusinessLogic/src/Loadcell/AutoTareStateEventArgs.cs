/*
 * Wraps an auto-tare state so it can travel as the data of an event.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.Loadcell
{
    [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "AutoTare")]
    public class AutoTareStateEventArgs : EventArgs
    {
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "AutoTare")]
        public AutoTareState AutoTareState { get; private set; }

        public AutoTareStateEventArgs(AutoTareState state)
        {
            // The reference is stored as given, so handlers see the same instance the raiser
            // passed in.
            this.AutoTareState = state;
        }
    }
}
