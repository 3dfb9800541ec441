/*
 * Twelve door triggers, from HardKeyLeft, 0, to StandbyOff, 11, covering keys, weighing steps,
 * adjustment and standby.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Door
{
    public enum DoorTrigger
    {
        HardKeyLeft,
        HardKeyRight,
        SmartSensLeft,
        SmartSensRight,
        Device,
        TareZeroAddResult,
        WeightFetched,
        SmartView,
        StartAdjustment,
        EndAdjustment,
        StandbyOn,
        StandbyOff,
    }
}
