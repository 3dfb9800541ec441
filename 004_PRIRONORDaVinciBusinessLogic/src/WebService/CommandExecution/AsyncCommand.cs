namespace PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    using PRIRONOR.DaVinci.BusinessLogic.Utilities;
    using PRIRONOR.DaVinci.BusinessLogic.WebService.Notification;
    using PRIRONOR.DaVinci.WebServiceContracts.Notification;
    using PRIRONOR.DaVinci.WebServiceContracts.Requests;
    using PRIRONOR.DaVinci.WebServiceContracts.Responses;

    /// <summary>
    /// Asynchronous command.
    /// </summary>
    /// <typeparam name="TRequest">
    /// The type that is sent to MADAME via web service as request.
    /// </typeparam>
    /// <typeparam name="TResponse">
    /// The Type that is sent from MADAME via web service as response.
    /// </typeparam>
    /// <typeparam name="TNotification">
    /// The Type that is sent from MADAME via web service as notification.
    /// </typeparam>
    [SuppressMessageAttribute("Microsoft.Design", "CA1005:AvoidExcessiveParametersOnGenericTypes")]
    internal abstract class AsyncCommand<TRequest, TResponse, TNotification> : IAsyncCommand<TRequest, TResponse>
        where TRequest : BaseRequest
        where TResponse : AsynchronousResponse, new()
        where TNotification : AsynchronousNotification
    {
        /// <summary>
        /// These fields are set by the public Execute before the derived Execute runs.
        /// SendNotification and RequestCancel depend on them.
        /// </summary>
        private int _commandId;

        private INotificationProducer _notificationProducer;

        private Action _commandFinishedCallback;

        /// <summary>
        /// Once true, further notifications are dropped, so no notification follows the terminating
        /// one.
        /// </summary>
        private bool _isTerminated;

        /// <summary>
        /// Creates a synchronous response indicating success.
        /// </summary>
        protected static TResponse CreateSuccessResponse()
        {
            return new TResponse { Outcome = Outcome.Success };
        }

        /// <summary>
        /// Creates a synchronous response indicating an error with the given message.
        /// </summary>
        protected static TResponse CreateErrorResponse(string errorMessage)
        {
            return new TResponse { Outcome = Outcome.Error, ErrorMessage = errorMessage };
        }

        /// <summary>
        /// Creates a synchronous response; it indicates an error when the message is not empty.
        /// </summary>
        protected static TResponse CreateResponse(string optionalErrorMessage)
        {
            return !string.IsNullOrEmpty(optionalErrorMessage)
                       ? CreateErrorResponse(optionalErrorMessage)
                       : CreateSuccessResponse();
        }

        /// <summary>
        /// Executes the command logic.
        /// </summary>
        /// <param name="request">
        /// Contains input data for the request.
        /// </param>
        /// <param name="notificationProducer">
        /// The notification Producer.
        /// </param>
        /// <returns>
        /// The response for command.
        /// </returns>
        protected abstract TResponse Execute(TRequest request, INotificationProducer notificationProducer);

        /// <summary>
        /// Cancel execution.
        /// </summary>
        /// <returns>
        /// An indication whether the command was cancelled.
        /// </returns>
        protected abstract bool Cancel();

        /// <summary>
        /// The execution call.
        /// </summary>
        /// <param name="request">
        /// The request.
        /// </param>
        /// <param name="commandId">
        /// The ID the command was assigned during synchronization.
        /// </param>
        /// <param name="notificationProducer">
        /// The notification producer.
        /// </param>
        /// <param name="commandFinishedCallback">
        /// Callback to be invoked when the command finished execution.
        /// </param>
        /// <returns>
        /// The synchronous response.
        /// </returns>
        public TResponse Execute(TRequest request, int commandId, INotificationProducer notificationProducer, Action commandFinishedCallback)
        {
            _commandId = commandId;
            _notificationProducer = notificationProducer;
            _commandFinishedCallback = commandFinishedCallback;

            // The derived command returns the immediate response. Later results are sent through
            // SendNotification.
            TResponse synchronousResponse = Execute(request, notificationProducer);
            return synchronousResponse;
        }

        /// <summary>
        /// Indicates that the command terminated.
        /// </summary>
        public event EventHandler<CommandTerminatedEventEventArgs> CommandTerminatedEvent;

        /// <summary>
        /// Requests a command cancellation.
        /// </summary>
        public void RequestCancel()
        {
            // If cancellation succeeds, the finished callback runs but no CommandTerminatedEvent
            // is raised, unlike termination through SendNotification.
            _isTerminated = Cancel();

            if (_isTerminated)
            {
                // Calling RequestCancel before Execute leaves the callback null, so this line
                // would throw.
                _commandFinishedCallback();
            }
        }

        /// <summary>
        /// Send notification on web service event.
        /// </summary>
        /// <param name="notification">
        /// The notification to be sent.
        /// </param>
        /// <param name="terminateCommand">
        /// If notification is sent as last one specify true to terminate command otherwise false.
        /// </param>
        protected void SendNotification(TNotification notification, bool terminateCommand = false)
        {
            // Notifications after termination or a successful cancel are silently discarded.
            if (!_isTerminated)
            {
                // The command ID is stamped here so derived commands need not set it themselves.
                notification.CommandId = _commandId;
                _notificationProducer.Enqueue(notification);

                if (terminateCommand)
                {
                    // The flag is set before the callback so that a second terminating
                    // notification cannot run the callback twice.
                    _isTerminated = true;
                    _commandFinishedCallback();

                    NotifyCommandTerminated(_commandId);
                }
            }
        }

        private void NotifyCommandTerminated(int commandId)
        {
            // A local copy is taken so a handler removed concurrently cannot cause a null call
            // between the check and the invoke.
            EventHandler<CommandTerminatedEventEventArgs> eventCommandTerminated = CommandTerminatedEvent;
            if (eventCommandTerminated != null)
            {
                var eventArgs = new CommandTerminatedEventEventArgs()
                                    {
                                        CommandId = commandId
                                    };

                // Handlers run on a background task, so SendNotification returns without waiting
                // for them.
                BlUtilities.Task.QueueBackgroundTask(
                    () => { eventCommandTerminated(this, eventArgs); }, 
                    "CommandExecuter.NotifyCommandTerminated");
            }
        }
    }
}
