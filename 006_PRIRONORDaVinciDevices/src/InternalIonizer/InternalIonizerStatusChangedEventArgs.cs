/*
 * Event data for a status-change notification from the internal ionizer; the status is fixed at
 * construction and handlers can only read it.
 */
namespace PRIRONOR.DaVinci.Devices.InternalIonizer
{
    using System;
    using PRIRONOR.DaVinci.Devices.InternalIonizer.Generated;

    public class InternalIonizerStatusChangedEventArgs : EventArgs
    {
        public InternalIonizerStatusChangedEventArgs(InternalIonizerStatus internalIonizerStatus)
        {
            InternalIonizerStatus = internalIonizerStatus;
        }

        public InternalIonizerStatus InternalIonizerStatus { get; private set; }
    }
}
