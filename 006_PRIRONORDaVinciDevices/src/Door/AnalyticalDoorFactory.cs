/*
 * An internal, parameterless factory delegate that returns an IAnalyticalDoor.
 */
namespace PRIRONOR.DaVinci.Devices.Door
{
    internal delegate IAnalyticalDoor AnalyticalDoorFactory();
}
