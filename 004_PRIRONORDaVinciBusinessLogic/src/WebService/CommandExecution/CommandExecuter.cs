namespace PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution
{
    using System.Collections.Generic;
    using System.Linq;
    using log4net;
    using PRIRONOR.DaVinci.BusinessLogic.WebService.Notification;
    using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
    using PRIRONOR.DaVinci.WebServiceContracts.Requests;
    using PRIRONOR.DaVinci.WebServiceContracts.Responses;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Exceptions;

    internal partial class CommandExecuter : ICommandExecuter
    {
        /// <summary>
        /// Gets the logger.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(CommandExecuter));

        /// <summary>
        /// ID value used for synchronous commands in a non-terminated event.
        /// </summary>
        private const int SynchronousCommandId = 0;

        /// <summary>
        /// List of all running commands.
        /// </summary>
        private readonly IDictionary<int, ICommand> _runningCommands = new Dictionary<int, ICommand>();
        /// <summary>
        /// Guards _runningCommands and _nextCommandId. Cancel requests are made outside the lock so
        /// that a command's cancel logic never runs while the lock is held.
        /// </summary>
        private readonly object _lock = new object();

        /// <summary>
        /// The next command ID of a new asynchronous command.
        /// </summary>
        private int _nextCommandId = 1;

        /// <summary>
        /// Reference to the notification producer.
        /// </summary>
        private readonly INotificationProducer _notificationProducer;

        /// <summary>
        /// Each session gets its own executer, so IDs and running commands are kept apart per
        /// session.
        /// </summary>
        public CommandExecuter(INotificationProducer notificationProducer)
        {
            _notificationProducer = notificationProducer.ThrowIfNull("notificationProducer");
        }

        /// <summary>
        /// Executes the associated sync command with the given requests.
        /// </summary>
        /// <typeparam name="TRequest">Request type.</typeparam>
        /// <typeparam name="TResponse">Response type.</typeparam>
        /// <param name="syncCommand">The sync command.</param>
        /// <param name="request">Valid request to be executed.</param>
        /// <returns>
        /// Client response containing the execution result.
        /// </returns>
        public TResponse ExecuteSync<TRequest, TResponse>(ISyncCommand<TRequest, TResponse> syncCommand, TRequest request)
            where TRequest : BaseRequest
            where TResponse : BaseResponse, new()
        {
            // Adding and clearing list is done for sync commands as well as async commands, even though only
            // one sync command is running at a time. Therefore it's impossible to cancel a command if a command 
            // is already running. Reasons for doing so is that no simultaneous execution might occur when a 
            // synchronous is running that should cancel an async
            lock (_lock)
            {
                // Dictionary.Add throws if ID 0 is already present. A second sync command started
                // while one is still registered fails here, before it runs.
                _runningCommands.Add(SynchronousCommandId, syncCommand);
            }

            TResponse response;
            bool commandWasTerminatedExplicitly;
            try
            {
                // Command execution.
                response = syncCommand.Execute(request);
            }
            catch (SpectraException exception)
            {
                Logger.Error("Sync command execution failed.", exception);
                // Only SpectraException is turned into an Error response; any other exception
                // propagates to the caller. The finally block still runs first, so the ID is freed
                // either way.
                return new TResponse()
                {
                    Outcome = Outcome.Error,
                    ErrorMessage = WebServiceValidationResources.UnexpectedCommandExecutionFailure
                };
            }
            finally
            {
                // If the entry is already gone, a cancel removed it while the command ran, and
                // that is what marks the command as terminated.
                commandWasTerminatedExplicitly = !RemoveCommandFromRunningCommands(SynchronousCommandId);
            }

            // A command that was cancelled is reported as Cancelled even if Execute returned a
            // normal response.
            if (commandWasTerminatedExplicitly)
            {
                // If the command was terminated externally a new Response need to be returned.
                response = new TResponse()
                {
                    Outcome = Outcome.Canceled
                };
            }

            return response;
        }

        /// <summary>
        /// Cancels the execution of all the running commands.
        /// </summary>
        public void CancelAll()
        {
            IList<ICommand> copyOfRunningCommands;
            lock (_lock)
            {
                // The commands are copied and cleared under the lock, so a sync command that
                // finishes afterwards sees its entry missing and reports Cancelled.
                copyOfRunningCommands = _runningCommands.Select(entry => entry.Value).ToList();
                _runningCommands.Clear();
            }

            foreach (ICommand runningCommand in copyOfRunningCommands)
            {
                runningCommand.RequestCancel();
            }
        }

        /// <summary>
        /// Gets all current threads of a specific type.
        /// </summary>
        /// <typeparam name="TCommand">Type of command to find.</typeparam>
        /// <returns>A collection with all running commands of the specified type.</returns>
        public IEnumerable<TCommand> GetAsyncCommands<TCommand>()
            where TCommand : ICommand
        {
            lock (_lock)
            {
                // The query is run while the lock is held, so the caller enumerates a snapshot.
                return _runningCommands.Select(entry => entry.Value).OfType<TCommand>().ToList();
            }
        }

        /// <summary>
        /// Cancels the execution of the current command
        /// </summary>
        /// <returns>True if the command existed, otherwise false.</returns>
        public bool CancelCurrentSync()
        {
            return CancelCommand(SynchronousCommandId);
        }

        /// <summary>
        /// Cancels an asynchronous command.
        /// </summary>
        /// <param name="commandId">
        /// Id of the command to cancel, it has been previously generated by the command executer.
        /// </param>
        /// <returns>True if the command existed, otherwise false.</returns>
        public bool CancelAsync(int commandId)
        {
            return CancelCommand(commandId);
        }

        /// <summary>
        /// Cancels the command.
        /// </summary>
        /// <param name="commandId">The ID of the command to cancel.</param>
        /// <returns>True if the command existed, otherwise false.</returns>        
        private bool CancelCommand(int commandId)
        {
            ICommand internalCommandReference;
            lock (_lock)
            {
                _runningCommands.TryGetValue(commandId, out internalCommandReference);
                // The entry is removed before cancelling, so a second cancel of the same ID
                // returns false and the owner sees the command as terminated.
                _runningCommands.Remove(commandId); 
            }

            // A missing ID leaves internalCommandReference null, so an unknown or finished command
            // returns false without side effects.
            if (internalCommandReference != null)
            {
                internalCommandReference.RequestCancel();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Removes the command from the running command list.
        /// </summary>
        /// <param name="commandId">The command ID.</param>
        /// <returns>True if command exist and was removed.</returns>
        private bool RemoveCommandFromRunningCommands(int commandId)
        {
            lock (_lock)
            {
                // Returning false means someone else already removed the entry, which in practice
                // means the command was cancelled.
                if (_runningCommands.ContainsKey(commandId))
                {
                    _runningCommands.Remove(commandId);
                    return true;
                }
            }

            return false;
        }
    }
}
