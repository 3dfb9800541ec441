/*
 * Event data carrying one flag that tells handlers whether a pump is available.
 */
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.ResourceAccess
{
    public class PumpAvailableEventArgs : EventArgs
    {
        public PumpAvailableEventArgs(bool isPumpAvailable)
        {
            IsPumpAvailable = isPumpAvailable;
        }

        public bool IsPumpAvailable { get; private set; }
    }
}
