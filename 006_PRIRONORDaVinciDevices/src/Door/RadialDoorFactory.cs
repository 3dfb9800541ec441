/*
 * An internal, parameterless factory delegate that returns an IRadialDoor.
 */
namespace PRIRONOR.DaVinci.Devices.Door
{
    internal delegate IRadialDoor RadialDoorFactory();
}
