using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.Pump
{
    /// <summary>
    /// A pump changed its status; the trigger tells why.
    /// </summary>
    public class PumpStatusUpdateEventArgs : EventArgs
    {
        public PumpStatusUpdateEventArgs(Guid pumpId, string pumpName, PumpStatus status, PumpTrigger trigger)
        {
            PumpId = pumpId;
            PumpName = pumpName;
            Status = status;
            Trigger = trigger;
        }

        public Guid PumpId { get; private set; }

        public string PumpName { get; private set; }

        public PumpStatus Status { get; private set; }

        public PumpTrigger Trigger { get; private set; }
    }
}
