using System;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Notification
{
    /// <summary>
    /// The notification queue of one session: the producer and the consumer side in one object.
    /// </summary>
    interface INotificationQueue : INotificationConsumer, INotificationProducer, IDisposable
    {
    }
}
