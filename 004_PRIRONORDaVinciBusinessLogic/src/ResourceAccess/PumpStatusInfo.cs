/*
 * Bundles a pump's identifier and peripheral name with its current status.
 */
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Pump;

namespace PRIRONOR.DaVinci.BusinessLogic.ResourceAccess
{
    public class PumpStatusInfo
    {
        public PumpStatusInfo(System.Guid pumpId, string peripheralName, PumpStatus status)
        {
            PumpId = pumpId;
            PeripheralName = peripheralName;
            Status = status;
        }

        public System.Guid PumpId { get; private set; }
        public string PeripheralName { get; private set; }
        /// <summary>
        /// Only the status can change after construction; identifier and name have private setters.
        /// </summary>
        public PumpStatus Status { get; set; }
    }
}
