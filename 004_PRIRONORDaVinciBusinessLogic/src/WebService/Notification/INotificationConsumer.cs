using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.WebServiceContracts.Notification;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Notification
{
    /// <summary>
    /// Read side of the per-session notification queue.
    /// </summary>
    interface INotificationConsumer
    {
        /// <summary>
        /// Dequeues all notifications. Blocks if the queue is empty until either the first notification is added, the dequeue timeout expires, or the queue is canceled.
        /// </summary>
        /// <param name="dequeueTimeoutInMilliSeconds">
        /// The dequeue timeout in milliseconds.
        /// <br />
        /// If timeout expires or queue is canceled, an empty queue is returned.
        /// <br />
        /// Note: you cannot be notified about cancel explicitly. Timeout and cancel return both an empty notification list.
        /// To see that cancel occurred, check <paramref name="isCanceled"/>.
        /// </param>
        /// <param name="isCanceled">
        /// is set to <c>true</c> if cancel was requested.
        /// <br />
        /// Note: you cannot be notified about cancel explicitly. Timeout and cancel return both an empty notification list.
        /// To see that cancel occurred, check <paramref name="isCanceled"/>.
        /// </param>
        /// <param name="isOverrun">Will be set to <c>true</c> if buffer overrun happened last time.</param>
        /// <returns><see cref="IList{AsynchronousNotification}"/></returns>
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "0#", Justification = "Used for convenience and atomicity reasons.")]
        IList<AsynchronousNotification> DequeueAll(int? dequeueTimeoutInMilliSeconds, out bool isOverrun, out bool isCanceled);

        /// <summary>
        /// Requests to cancel the current <see cref="DequeueAll"/>.
        /// </summary>
        void RequestCancel();
    }
}
