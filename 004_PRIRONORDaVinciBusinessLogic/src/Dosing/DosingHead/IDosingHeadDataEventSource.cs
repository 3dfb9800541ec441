/*
 * Publishes dosing head changes. Connection state changes go to handlers registered through the
 * subscribe method and removed through the unsubscribe method. Tag data updates are raised through
 * the TagDataUpdated event.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.Rfid;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead
{
    public interface IDosingHeadDataEventSource
    {
        void SubscribeForDosingHeadConnectionStateChangedNotifications(
            DosingHeadConnectionStateChangedNotificationHandler dosingHeadConnectionStateChangedNotificationHandler);

        void UnsubscribeFromDosingHeadConnectionStateChangedNotifications(
            DosingHeadConnectionStateChangedNotificationHandler dosingHeadConnectionStateChangedNotificationHandler);

        event EventHandler<TagDataUpdatedEventArgs> TagDataUpdated;
    }
}
