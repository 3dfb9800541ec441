/*
 * Pump states 0 to 4, then NoPumpAvailable as 5.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.Pump
{
    public enum PumpStatus
    {
        NoPressure = 0x00,
        Pressurized,
        Pumping,
        ReleasingPressure,
        Error,

        NoPumpAvailable
    }
}
