/*
 * Event data for a service status change; the new status is fixed at construction.
 */
namespace PRIRONOR.DaVinci.Devices
{
    using System;

    public class RpcServiceStatusChangedEventArgs : EventArgs
    {
        public RpcServiceStatusChangedEventArgs(ServiceStatus status)
        {
            Status = status;
        }

        public ServiceStatus Status { get; private set; }
    }
}
