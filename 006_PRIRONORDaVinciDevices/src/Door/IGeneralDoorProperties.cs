/*
 * Reads the status and opening width of one identified door.
 */
namespace PRIRONOR.DaVinci.Devices.Door
{
    using PRIRONOR.DaVinci.Devices.Door.Generated;

    public interface IGeneralDoorProperties
    {
        Status GetDoorStatus(DoorIdentifier doorIdentifier);

        int GetOpeningWidth(DoorIdentifier doorIdentifier);
    }
}
