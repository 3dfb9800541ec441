/*
 * Chooses whether the antistatic kit covers manually triggered devices or all devices.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Antistatic
{
    public enum AntistaticKitSelection
    {
        ManualTriggeredDevices,
        AllDevices,
    }
}
