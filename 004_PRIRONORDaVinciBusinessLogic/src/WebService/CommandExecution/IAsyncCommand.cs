/*
 * Asynchronous web command. Execute takes the request, a command id, a notification producer and a
 * finished callback, and returns a response derived from AsynchronousResponse; the termination
 * event reports the command's end.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Notification;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution
{
    interface IAsyncCommand<TRequest, TResponse> : ICommand where TResponse : AsynchronousResponse
    {
        TResponse Execute(TRequest request, int commandId, INotificationProducer notificationProducer, Action commandFinishedCallback);

        event EventHandler<CommandTerminatedEventEventArgs> CommandTerminatedEvent;
    }
}
