namespace PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution
{
    using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
    using PRIRONOR.DaVinci.WebServiceContracts.Requests;
    using PRIRONOR.DaVinci.WebServiceContracts.Responses;
    using PRIRONOR.Spectra.BaseFramework.Exceptions;

    /// <summary>
    /// The asynchronous half of the command executer: each asynchronous command gets the next command ID, stays in the
    /// list of running commands until it reports that it has finished (or is cancelled), and its notifications carry
    /// that ID.
    /// </summary>
    internal partial class CommandExecuter
    {
        /// <summary>
        /// Executes the associated async command with the given request.
        /// </summary>
        /// <returns>The synchronous response, with the ID of the started command.</returns>
        public TResponse ExecuteAsync<TRequest, TResponse>(IAsyncCommand<TRequest, TResponse> asyncCommand, TRequest request)
            where TRequest : BaseRequest
            where TResponse : AsynchronousResponse, new()
        {
            int commandId;
            lock (_lock)
            {
                commandId = _nextCommandId++;
                _runningCommands.Add(commandId, asyncCommand);
            }

            TResponse response;
            try
            {
                response = asyncCommand.Execute(request, commandId, _notificationProducer, () => RemoveCommandFromRunningCommands(commandId));
            }
            catch (SpectraException exception)
            {
                Logger.Error("Async command execution failed.", exception);
                RemoveCommandFromRunningCommands(commandId);
                return new TResponse()
                {
                    Outcome = Outcome.Error,
                    ErrorMessage = WebServiceValidationResources.UnexpectedCommandExecutionFailure,
                    CommandId = commandId
                };
            }

            if (response != null)
            {
                response.CommandId = commandId;
            }

            // A command answered other than Success has not started and is not running.
            if (response == null || response.Outcome != Outcome.Success)
            {
                RemoveCommandFromRunningCommands(commandId);
            }

            return response;
        }
    }
}
