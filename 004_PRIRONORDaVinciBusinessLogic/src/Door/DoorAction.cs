/*
 * A door action: Open, value 0, which is the default, or Close, value 1.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Door
{
    public enum DoorAction
    {
        Open,
        Close
    }
}
