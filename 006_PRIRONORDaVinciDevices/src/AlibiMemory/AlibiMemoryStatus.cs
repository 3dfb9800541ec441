/*
 * Describes alibi memory fill level and health, with Unknown at -1 below Ok at zero.
 */
namespace PRIRONOR.DaVinci.Devices.AlibiMemory
{
    public enum AlibiMemoryStatus
    {
        Unknown = -1,

        Ok = 0,

        AlmostFull = 1,

        Full = 2,
        // values read by 004 BusinessLogic
        NeedsToBeCleared = 3,
        IsNotWorking = 4
    }
}
