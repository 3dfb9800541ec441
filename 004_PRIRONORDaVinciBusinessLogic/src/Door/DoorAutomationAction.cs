/*
 * Door automation actions; NoAction is zero, which is the enum's default value.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Door
{
    public enum DoorAutomationAction
    {
        NoAction,
        Toggle,
        ToggleLeft,
        ToggleRight,
        Enabled,
    }
}
