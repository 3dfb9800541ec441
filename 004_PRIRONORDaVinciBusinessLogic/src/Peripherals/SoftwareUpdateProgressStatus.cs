/*
 * Progress of a software update: in progress, failed or succeeded.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals
{
    public enum SoftwareUpdateProgressStatus
    {
        InProgress,
        Failed,
        Succeeded
    }
}
