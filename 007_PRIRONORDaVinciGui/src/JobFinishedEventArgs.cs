using System;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Tells why a UI job finished.
    /// </summary>
    public class JobFinishedEventArgs : EventArgs
    {
        public JobFinishedEventArgs(JobTerminationReason jobTerminationReason)
        {
            JobTerminationReason = jobTerminationReason;
        }

        public JobTerminationReason JobTerminationReason { get; private set; }
    }
}
