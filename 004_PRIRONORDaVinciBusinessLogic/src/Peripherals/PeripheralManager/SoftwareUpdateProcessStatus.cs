/*
 * Update process states; StartRequested (4) and ConnectingToDevice (5) come after Succeeded in
 * numeric order.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.PeripheralManager
{
    public enum SoftwareUpdateProcessStatus
    {
        NoUpdateStarted,
        InProgress,
        Failed,
        Succeeded,
        StartRequested,
        ConnectingToDevice,
    }
}
