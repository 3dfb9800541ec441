namespace PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using log4net;
    using PRIRONOR.DaVinci.BusinessLogic.WebService.Notification;
    using PRIRONOR.Spectra.BaseFramework;

    /// <summary>
    /// Manager responsible for managing command executer instances.
    /// </summary> 
    internal class CommandExecuterManager : ICommandExecuterManager
    {
        /// <summary>
        /// Gets the logger.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(CommandExecuterManager));

        /// <summary>
        /// Delegate for creating the command executer.
        /// </summary>
        private readonly Func<INotificationProducer, ICommandExecuter> _createCommandExecuter;

        /// <summary>
        /// The available command executers. 
        /// </summary>
        private readonly IDictionary<string, ICommandExecuter> _commandExecuters = new Dictionary<string, ICommandExecuter>();
        /// <summary>
        /// Guards _commandExecuters, which is shared across all session threads.
        /// </summary>
        private readonly object _lock = new object();

        /// <summary>
        /// Initializes a new instance of the CommandExecuterManager class.
        /// </summary>
        public CommandExecuterManager(Func<INotificationProducer, ICommandExecuter> createCommandExecuter)
        {
            _createCommandExecuter = createCommandExecuter.ThrowIfNull("createCommandExecuter");
        }

        /// <summary>
        /// Creates the command executer.
        /// </summary>
        /// <param name="sessionId">The session ID where this executer is used in.</param>
        /// <param name="notificationProducer">The notification producer.</param>
        public void CreateCommandExecuter(string sessionId, INotificationProducer notificationProducer)
        {
            lock (_lock)
            {
                // One executer per session. Creating a second one throws instead of replacing the
                // first, so running commands are never orphaned.
                if (_commandExecuters.ContainsKey(sessionId))
                {
                    var error = string.Format(CultureInfo.InvariantCulture, "Command executer for session ID {0} already exists.", sessionId);
                    throw new InvalidOperationException(error);
                }
                
                // The factory runs inside the lock, so a slow factory delays every session lookup
                // until it returns.
                var commandExecuter = _createCommandExecuter(notificationProducer);

                // Add to the storage
                _commandExecuters.Add(sessionId, commandExecuter);
            }
        }

        /// <summary>
        /// Gets the command executer for a session.
        /// </summary>
        /// <param name="sessionId">The ID of the session.</param>
        /// <returns>Command executer for that session.</returns>
        public ICommandExecuter GetCommandExecuter(string sessionId)
        {
            // A null session ID is rejected here before the dictionary lookup, which would throw
            // ArgumentNullException instead.
            sessionId.ThrowIfNull("sessionId");
            ICommandExecuter commandExecuter;
            bool exists;
            lock (_lock)
            {
                // Only the lookup is done under the lock; an unknown session raises
                // InvalidOperationException outside it.
                exists = _commandExecuters.TryGetValue(sessionId, out commandExecuter);
            }

            if (!exists)
            {
                string error = string.Format(CultureInfo.InvariantCulture, "No command executer available for session ID {0}.", sessionId);
                throw new InvalidOperationException(error);
            }

            return commandExecuter;
        }

        /// <summary>
        /// Removes the command executer from the available command executers.
        /// </summary>
        /// <param name="sessionId">The ID of the session.</param>
        public void RemoveCommandExecuter(string sessionId)
        {
            lock (_lock)
            {
                // Removing an unknown session is not an error; it is only logged, so repeated
                // removals are harmless.
                if (!_commandExecuters.ContainsKey(sessionId))
                {
                    Logger.DebugFormat("No command executer available for session ID {0}.", sessionId);
                    return;
                }

                // The executer is only dropped from the map; its running commands are not
                // cancelled here.
                _commandExecuters.Remove(sessionId);
            }
        }
    }
}
