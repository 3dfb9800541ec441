/*
 * Choices for when the internal ionizer runs; None, being zero, is the default.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Settings
{
    public enum InternalIonizerActivation
    {
        None,
        AfterDoorOpen,
        ManualTrigger
    }
}
