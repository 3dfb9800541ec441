/*
 * Device software status: Unknown 0, Outdated 1, UpToDate 2.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals
{
    public enum DeviceSoftwareStatus
    {
        Unknown,
        Outdated,
        UpToDate
    }
}
