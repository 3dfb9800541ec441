using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Inactivity
{
    /// <summary>
    /// Event argument class for GlobalInactivityTimer events.
    /// </summary>
    public class InactivityEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the minutes since the method <code>NotifyUserActivity</code> was called last time.
        /// </summary>
        /// <value>The minutes.</value>
        public int Minutes { get; set; }
    }
}
