/*
 * Gives the application one entry point for all doors: opening and closing analytical doors by
 * identifier, radial door commands, push-pull settings, status and opening width queries, and
 * events for status changes and commands. Each action has one overload without a callback and one
 * that takes an AsyncCallback<bool> for completion.
 */
namespace PRIRONOR.DaVinci.Devices.Door
{
    using System;
    using System.Collections.Generic;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.Devices.Door.Generated;

    public interface IDoorService
    {
        void Open(IDictionary<DoorIdentifier, int> doorsToBeOpened);

        void Open(IDictionary<DoorIdentifier, int> doorsToBeOpened, AsyncCallback<bool> onOpenFinished);

        void Close(IEnumerable<DoorIdentifier> doorsToBeClosed);

        void Close(IEnumerable<DoorIdentifier> doorsToBeClosed, AsyncCallback<bool> onCloseFinished);

        void SetPushPullOpeningWith(DoorIdentifier doorIdentifier, int openingWidth);

        void SetPushPullActivation(DoorIdentifier doorIdentifier, bool enablePushPull);

        Status GetDoorStatus(DoorIdentifier doorIdentifier);

        /// <summary>
        /// The flag chooses whether suspended doors appear in the returned map.
        /// </summary>
        IDictionary<DoorIdentifier, Status> GetAllDoorStatus(bool includeSuspendedDoors);

        /// <summary>
        /// Reports the service status of the underlying door device.
        /// </summary>
        ServiceStatus DoorDeviceServiceStatus { get; }

        IEnumerable<DoorIdentifier> AvailableDoors { get; }

        int GetOpeningWidth(DoorIdentifier doorIdentifier);

        event EventHandler<DoorStatusChangedEventArgs> DoorStatusChanged;
        
        void OpenRadialLeft();
        void OpenRadialLeft(AsyncCallback<bool> onOpenRadialLeftFinished);
        void OpenRadialRight();
        void OpenRadialRight(AsyncCallback<bool> onOpenRadialRightFinished);
        
        void Close();

        /// <summary>
        /// Let callers check whether linear or inner doors exist before they address them.
        /// </summary>
        bool HasLinearDoor { get; }

        bool HasInnerDoors { get; }

        void UpdateDoorStateCache();

        event EventHandler<DoorCommandEventArgs> DoorCommandFinished;
        
        event EventHandler<DoorCommandEventArgs> DoorCommandStarted;
    }
}
