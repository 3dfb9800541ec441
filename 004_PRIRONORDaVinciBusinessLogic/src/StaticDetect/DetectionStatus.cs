/*
 * Static detection states with explicit numbers 0 to 9; Unknown is zero, so an unset status reads
 * as Unknown.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.StaticDetect
{
    public enum DetectionStatus
    {
        Unknown = 0,
        Unstable = 1,
        LowerContactsOpen = 2,
        UpperContactsOpen = 3,
        Stopped = 4,
        BelowThreshold = 5,
        ThresholdExceeded = 6,
        Running = 7,
        NotAvailable = 8,
        Error = 9,
    }
}
