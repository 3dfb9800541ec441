/*
 * Keeps notification queues by session id, handing out the producer and consumer sides of each;
 * disposable.
 */
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Notification
{
    interface INotificationQueueManager : IDisposable
    {
        void CreateNotificationQueue(string sessionId);

        INotificationConsumer GetNotificationConsumer(string sessionId);

        INotificationProducer GetNotificationProducer(string sessionId);

        void RemoveNotificationQueue(string sessionId);
    }
}
