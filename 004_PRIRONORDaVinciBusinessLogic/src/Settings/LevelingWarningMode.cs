/*
 * Three distinct leveling modes; the last three names are aliases sharing those values, so they
 * cannot be told apart at runtime.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Settings
{
    public enum LevelingWarningMode
    {
        Off,
        OptionalLeveling,
        ForcedLeveling,
        On = ForcedLeveling,
        Simple = OptionalLeveling,
        SimpleWarningOnlyOnWeighingAction = Off,
    }
}
