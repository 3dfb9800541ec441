/*
 * Tracks whether background tasks are idle or running; Working is another name for Running.
 */
namespace PRIRONOR.DaVinci.Devices.AlibiMemory
{
    public enum BackgroundTasksState
    {
        Idle,

        Running,
        Working = Running,
    }
}
