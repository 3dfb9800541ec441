using System;
using PRIRONOR.DaVinci.WebServiceContracts.Requests;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution
{
    /// <summary>
    /// Entry point that runs commands; disposable.
    /// </summary>
    interface ICommandExecutionFacade : IDisposable
    {
        /// <summary>
        /// Executes a sync command.
        /// </summary>
        /// <typeparam name="TRequest">Request type.</typeparam>
        /// <typeparam name="TResponse">Response type.</typeparam>
        /// <param name="syncCommand">The sync command to execute.</param>
        /// <param name="request">The request to execute with.</param>
        /// <returns>The response.</returns>
        TResponse ExecuteSync<TRequest, TResponse>(ISyncCommand<TRequest, TResponse> syncCommand, TRequest request) where TRequest : BaseRequest where TResponse : BaseResponse, new();

        /// <summary>
        /// Executes an asynchronous command.
        /// </summary>
        /// <typeparam name="TRequest">Request type.</typeparam>
        /// <typeparam name="TResponse">Response type.</typeparam>
        /// <param name="asyncCommand">The asynchronous command to execute.</param>
        /// <param name="request">The request to execute with.</param>
        /// <returns>The response.</returns>
        TResponse ExecuteAsync<TRequest, TResponse>(IAsyncCommand<TRequest, TResponse> asyncCommand, TRequest request) where TRequest : BaseRequest where TResponse : AsynchronousResponse, new();
    }
}
