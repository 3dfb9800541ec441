/*
 * Controls analytical doors by DoorIdentifier as an RPC device service. Open takes a map from each
 * door to an int, Close takes only the doors, and push-pull width and activation are set per door.
 * The AsyncCallback<bool> overloads report completion through the callback, and
 * HandleOnStatusChanged passes a status for one door into the implementation.
 */
namespace PRIRONOR.DaVinci.Devices.Door
{
    using System.Collections.Generic;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.Devices.Door.Generated;

    public interface IAnalyticalDoor : IGeneralDoorProperties, IRpcDeviceService
    {
        void Open(IDictionary<DoorIdentifier, int> doorsToBeOpened);

        void Open(IDictionary<DoorIdentifier, int> doorsToBeOpened, AsyncCallback<bool> onOpenFinished);

        void Close(IEnumerable<DoorIdentifier> doorsToBeClosed);

        void Close(IEnumerable<DoorIdentifier> doorsToBeClosed, AsyncCallback<bool> onCloseFinished);

        void SetPushPullOpeningWith(DoorIdentifier doorIdentifier, int openingWidth);

        void SetPushPullActivation(DoorIdentifier doorIdentifier, bool enablePushPull);

        IEnumerable<DoorIdentifier> AvailableDoors { get; }

        void HandleOnStatusChanged(Status status, DoorIdentifier doorIdentifier);
    }
}
