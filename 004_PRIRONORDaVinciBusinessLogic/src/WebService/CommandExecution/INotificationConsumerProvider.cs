/*
 * Looks up the notification consumer, the reading side of a queue, for a session id.
 */
using PRIRONOR.DaVinci.BusinessLogic.WebService.Notification;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution
{
    interface INotificationConsumerProvider
    {
        INotificationConsumer GetNotificationConsumer(string sessionId);
    }
}
