/*
 * Calibration message kinds, ordered reminder, expired, block; Reminder is the default.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.SystemMessage
{
    public enum CalibrationSystemMessageType
    {
        Reminder,
        Expired,
        Block
    }
}
