/*
 * Keeps one event notifier per session id: created with that session's notification producer,
 * looked up, and removed; disposable.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Notification;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Event
{
    interface IEventNotifierManager : IDisposable
    {
        void CreateEventNotifier(string sessionId, INotificationProducer notificationProducer);

        IEventNotifier GetEventNotifier(string sessionId);

        void RemoveEventNotifier(string sessionId);
    }
}
