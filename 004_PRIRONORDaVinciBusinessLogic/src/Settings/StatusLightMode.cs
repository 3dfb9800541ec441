/*
 * Modes for the status light; Active is zero and so is the default.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Settings
{
    public enum StatusLightMode
    {
        Active,
        ActiveWithoutGreen,
        Inactive,
        AlwaysOff,
        AlwaysOn,
        AuthenticationPending,
    }
}
