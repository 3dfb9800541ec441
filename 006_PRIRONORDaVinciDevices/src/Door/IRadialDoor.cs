/*
 * Controls a radial door with generated Command values, either returning a bool directly or
 * reporting through an AsyncCallback<bool>; Model is nullable.
 */
namespace PRIRONOR.DaVinci.Devices.Door
{
    using System;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.Devices.Door.Generated;

    public interface IRadialDoor : IRpcDeviceService, IGeneralDoorProperties
    {
        Model? Model { get; }

        bool SendCommand(Command command);

        void SendCommand(Command command, AsyncCallback<bool> onCommandFinished);

        void HandleOnStatusChanged(Status status, DoorIdentifier doorIdentifier);
    }
}
