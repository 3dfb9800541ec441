/*
 * Application block states; Activated is an alias that shares value zero with Unblocked.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Application
{
    public enum BlockState
    {
        Unblocked,
        BlockedManually,
        BlockedTestFailed,
        BlockedAdjustmentFailed,
        BlockedCalibrationExpired,
        Activated = Unblocked,
    }
}
