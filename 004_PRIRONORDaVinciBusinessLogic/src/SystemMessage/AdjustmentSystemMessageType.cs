/*
 * Kinds of adjustment-related system messages; Due is zero and so is the default.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.SystemMessage
{
    public enum AdjustmentSystemMessageType
    {
        Due,
        SystemTolerance,
        AsFoundFailure,
        AsLeftFailure,
        GeneralFailure,
        LevelingAid,
    }
}
