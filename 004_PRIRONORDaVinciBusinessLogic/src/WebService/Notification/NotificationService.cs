/*
 * Serves long-polling requests for asynchronous notifications. GetNotifications resolves the
 * notification consumer for the request's session and lets the command restrictor answer instead
 * with an error response. Otherwise it takes all queued notifications via DequeueAll, and
 * CreateGetNotificationsResponse turns the list and a flag into the response outcome and message.
 * The request and response types go to a static high-frequency logger on every path.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Base.Log;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
using PRIRONOR.DaVinci.WebServiceContracts.Notification;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Notification
{
    internal class NotificationService : INotificationService
    {
        private readonly INotificationConsumerProvider _notificationConsumerProvider;
        private readonly ICommandRestrictor _commandRestrictor;

        /// <summary>
        /// Static, so all instances share it; each call logs the request type and, on whichever
        /// path returns, the response type.
        /// </summary>
        private static readonly IHighFrequencyLogger HighFrequencyLogger = LogHelper.CreateHighFrequencyLogger<NotificationService>();

        public NotificationService(INotificationConsumerProvider notificationConsumerProvider, ICommandRestrictor commandRestrictor)
        {
            _notificationConsumerProvider = ParameterHelper.ThrowIfNull(notificationConsumerProvider, "notificationConsumer");
            _commandRestrictor = ParameterHelper.ThrowIfNull(commandRestrictor, "commandRestrictor");
        }

        public GetNotificationsResponse GetNotifications(GetNotificationsRequest getNotificationsRequest)
        {
            HighFrequencyLogger.Log(typeof(GetNotificationsRequest));

            INotificationConsumer notificationConsumer =
                _notificationConsumerProvider.GetNotificationConsumer(getNotificationsRequest.SessionId);

            // A non-null result means the request may not run; it is returned as is and nothing is
            // taken from the consumer.
            GetNotificationsResponse restrictedResponse = _commandRestrictor.GetErrorResponseIfNotAllowedToExecute<GetNotificationsResponse>(getNotificationsRequest);
            if (restrictedResponse != null)
            {
                HighFrequencyLogger.Log(typeof(GetNotificationsResponse));
                return restrictedResponse;
            }
            
            bool isCancelled;
            bool isTimedOut;
            IList<AsynchronousNotification> notifications = notificationConsumer.DequeueAll(getNotificationsRequest.LongPollingTimeout, out isCancelled, out isTimedOut);

            if (isCancelled)
            {
                BufferOverrunEvent bufferOverrunEvent = new BufferOverrunEvent();
                // Index 0 puts the overrun marker ahead of every dequeued notification. It also
                // makes the list non-empty, so the Timeout branch below cannot be chosen for a
                // cancelled call.
                notifications.Insert(0, bufferOverrunEvent);
            }

            GetNotificationsResponse response = CreateGetNotificationsResponse(notifications, isTimedOut);
            HighFrequencyLogger.Log(typeof(GetNotificationsResponse));
            return response;
        }

        /// <summary>
        /// The flag takes precedence and gives Canceled; otherwise an empty collection gives
        /// Timeout and anything else Success, the only case with a null error message. Example:
        /// flag false and 3 notifications gives Success with those 3 copied to an array.
        /// </summary>
        private static GetNotificationsResponse CreateGetNotificationsResponse(ICollection<AsynchronousNotification> notifications,
            bool isCanceled)
        {
            Outcome responseOutcome = Outcome.Success;
            string errorMessage = null;
            if (isCanceled)
            {
                responseOutcome = Outcome.Canceled;
                errorMessage = WebServiceValidationResources.GetNotificationsHasBeenCanceled;
            }
            else if (notifications.Count == 0)
            {
                responseOutcome = Outcome.Timeout;
                errorMessage = WebServiceValidationResources.GetNotificationsHasTimedOut;
            }

            return new GetNotificationsResponse
                   {
                       Notifications = notifications.ToArray(),
                       Outcome = responseOutcome,
                       ErrorMessage = errorMessage
                   };
        }
    }
}
