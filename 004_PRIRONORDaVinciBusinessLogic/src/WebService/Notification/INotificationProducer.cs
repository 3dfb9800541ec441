/*
 * Writing side of a session notification queue; Enqueue adds one asynchronous notification.
 */
using PRIRONOR.DaVinci.WebServiceContracts.Notification;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Notification
{
    interface INotificationProducer
    {
        void Enqueue(AsynchronousNotification notification);
    }
}
