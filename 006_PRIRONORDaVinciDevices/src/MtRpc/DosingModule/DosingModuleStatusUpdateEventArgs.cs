/*
 * Event data carrying a DosingStatus, set once by the constructor and read-only outside.
 */
namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingModule
{
    using System;

    public class DosingModuleStatusUpdateEventArgs : EventArgs
    {
        public DosingModuleStatusUpdateEventArgs(DosingStatus status)
        {
            this.Status = status;
        }

        public DosingStatus Status { get; private set; }
    }
}
