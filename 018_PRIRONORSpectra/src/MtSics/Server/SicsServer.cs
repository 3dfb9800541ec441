/*
 * Receives SICS commands from a client port, dispatches each one to a registered action by command
 * name, and sends replies back through the port. The ClientPort setter moves the CommandReceived
 * subscription between ports. Each received command is queued on the command worker, looked up in
 * the action map, and checked against locked categories and lock exceptions before it runs.
 * Replies are sent directly when the caller already has access to the response worker, and queued
 * on it otherwise. Unknown or locked commands get UnknownCommandResponse, which defaults to "ES",
 * unless it is null. Argument errors get "L", SpectraException gets "I", and any other exception
 * is passed to OnUnhandledException. Three separate locks guard the action map, the category and
 * exception maps, and port swaps.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtSics.Core;
using log4net;

namespace PRIRONOR.Spectra.MtSics.Server
{
    public class SicsServer : ISicsServer, IDisposable
    {
        /// <summary>
        /// Passes the same worker for both roles, so command handling and replies share one worker.
        /// </summary>
        public SicsServer(IWorker worker) : this(worker, worker)
        {}

        private readonly object _commandLock = new object();
        /// <summary>
        /// Keyed by the descriptor's CommandName, so only one action can be registered per name.
        /// </summary>
        private readonly IDictionary<string, ISicsCommandAction> _commandActions = new Dictionary<string, ISicsCommandAction>();
        private readonly object _commandCategoryLockingLock = new object();
        /// <summary>
        /// Only the presence of a key matters here; the stored true value is never read.
        /// </summary>
        private readonly IDictionary<string, bool> _lockedCommandCategories = new Dictionary<string, bool>();
        private readonly IDictionary<string, bool> _lockExceptions = new Dictionary<string, bool>();
        private readonly object _sicsPortLock = new object();
        private readonly ILog _logger;
        private readonly IWorker _commandWorker;
        private readonly IWorker _responseWorker;
        /// <summary>
        /// Volatile so that senders can read the current port without taking _sicsPortLock.
        /// </summary>
        private volatile ISicsPort _clientPort;

        public SicsServer(IWorker commandWorker, IWorker responseWorker)
        {
            _commandWorker = ParameterHelper.ThrowIfNull<IWorker>(commandWorker, "commandWorker");
            _responseWorker = ParameterHelper.ThrowIfNull<IWorker>(responseWorker, "responseWorker");
            _logger = LogManager.GetLogger(GetType());
            UnknownCommandResponse = CommandError;
        }

        public string UnknownCommandResponse { get; set; }

        protected IWorker CommandWorker
        {
            get { return _commandWorker; }
        }

        public void AddCommandAction(ISicsCommandAction commandAction)
        {
            lock (_commandLock)
            {
                // Dictionary.Add throws on a duplicate command name, so a second action with the
                // same name is rejected rather than replacing the first.
                _commandActions.Add(commandAction.Descriptor.CommandName, commandAction);
            }
        }

        public void RemoveCommandAction(ISicsCommandAction commandAction)
        {
            lock (_commandLock)
            {
                // Removing through the KeyValuePair overload deletes the entry only when both the
                // name and the stored action match. A different action instance with the same name
                // is left in place.
                _commandActions.Remove(new KeyValuePair<string, ISicsCommandAction>(commandAction.Descriptor.CommandName, commandAction));
            }
        }

        public ISicsPort ClientPort
        {
            get { return _clientPort; }
            set
            {
                lock (_sicsPortLock)
                {
                    // Assigning the same port again returns early, which avoids a double
                    // subscription and a spurious ClientPortChanged.
                    if (_clientPort == value)
                    {
                        return;
                    }

                    if (_clientPort != null)
                    {
                        // The old port is unhooked before the swap so that it can no longer feed
                        // commands in.
                        _clientPort.CommandReceived -= ClientPortOnCommandReceived;
                    }

                    _clientPort = value;
                    // The event is raised while _sicsPortLock is held and before the new port is
                    // subscribed, so handlers must not set ClientPort from another thread and wait
                    // on it.
                    if (ClientPortChanged != null)
                    {
                        ClientPortChanged(this, new EventArgs());
                    }
                    if (_clientPort != null)
                    {
                        _clientPort.CommandReceived += ClientPortOnCommandReceived;
                    }
                }
            }
        }

        public IEnumerable<SicsCommandDescriptor> HandledCommands
        {
            get
            {
                IEnumerable<SicsCommandDescriptor> commands;
                lock (_commandLock)
                {
                    // Copies the descriptors inside the lock, so callers can enumerate the
                    // snapshot while actions are added or removed.
                    commands = new List<SicsCommandDescriptor>(_commandActions.Values.Select(command => command.Descriptor));
                }
                return commands;
            }
        }

        public void LockCommandCategory(string commandCategory)
        {
            ParameterHelper.ThrowIfNull<string>(commandCategory, "commandCategory");
            lock (_commandCategoryLockingLock)
            {
                // Repeated locking is harmless, because the indexer just overwrites the entry.
                _lockedCommandCategories[commandCategory] = true;
            }
        }

        public void UnlockCommandCategory(string commandCategory)
        {
            ParameterHelper.ThrowIfNull<string>(commandCategory,"commandCategory");
            lock (_commandCategoryLockingLock)
            {
                // Unlocking a category that is not locked does nothing.
                _lockedCommandCategories.Remove(commandCategory);
            }
        }

        public bool IsCommandCategoryLocked(string commandCategory)
        {
            ParameterHelper.ThrowIfNull<string>(commandCategory, "commandCategory");
            bool isLocked;
            lock (_commandCategoryLockingLock)
            {
                isLocked = _lockedCommandCategories.ContainsKey(commandCategory);
            }
            return isLocked;
        }

        public bool IsCommandLocked(string commandName, string commandCategory)
        {
            ParameterHelper.ThrowIfNull(commandName, "commandName");
            ParameterHelper.ThrowIfNull(commandCategory, "commandCategory");
            bool isLocked;
            lock (_commandCategoryLockingLock)
            {
                // A lock exception exempts a command by name in any category. For example, with
                // category "X" locked and "S" excepted, ("S","X") is unlocked and ("T","X") is
                // locked.
                isLocked = !_lockExceptions.ContainsKey(commandName) && _lockedCommandCategories.ContainsKey(commandCategory);
            }
            return isLocked;
        }

        public void AddLockException(string commandName)
        {
            ParameterHelper.ThrowIfNull<string>(commandName, "commandName");
            lock (_commandCategoryLockingLock)
            {
                _lockExceptions[commandName] = true;
            }
        }

        public void RemoveLockException(string commandName)
        {
            ParameterHelper.ThrowIfNull<string>(commandName, "commandName");
            lock (_commandCategoryLockingLock)
            {
                _lockExceptions.Remove(commandName);
            }
        }

        public const string CommandError = "ES";
        public const string CommandLogicalError = "EL";
        public const string CommandCannotExecuteArg = "I";
        public const string CommandInvalidParametersArg = "L";

        public virtual void TrySendCommandToClient(string name, string arguments)
        {
            // Reads the volatile field once, so the port that is null-checked is the same port
            // that gets used.
            var port = _clientPort;
            if (port != null)
            {
                // When the caller already has access to the response worker the reply is sent at
                // once; otherwise it is queued. The captured port is used even if ClientPort
                // changes before the queued send runs.
                if (_responseWorker.CheckAccess())
                {
                    TrySendCommandToClient(port, name, arguments);
                }
                else
                {
                    _responseWorker.DoTask(() => TrySendCommandToClient(port, name, arguments));
                }
            }
            else
            {
                _logger.DebugFormat("Command not sent, no client port set: CommandName: {0}, CommandArguments: {1}", name, arguments);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Not being able to send response should not take down the application")]
        private void TrySendCommandToClient(ISicsPort port, string name, string arguments)
        {
            try
            {
                // Send failures are only logged, so a broken port never propagates an exception to
                // callers.
                port.SendCommand(name, arguments);
                _logger.DebugFormat("Command sent to client: CommandName: {0}, CommandArguments: {1}", name, arguments);
            }
            catch (Exception ex)
            {
                _logger.ErrorFormat("Error trying to send command ({0} {1}) to client: {2}", name, arguments, ex.Message);
            }
        }

        private void ClientPortOnCommandReceived(SicsCommand command)
        {
            // Moves processing off the port's event thread onto the command worker, which
            // serializes it with other work on that worker.
            _commandWorker.DoTask(() =>
            {
                _logger.DebugFormat("Processing message: {0}", command);
                if (!ProcessCommand(command))
                {
                    // A null UnknownCommandResponse means unknown commands get no reply at all.
                    if (UnknownCommandResponse != null)
                    {
                        _logger.DebugFormat("Unknown client command; sending {0} response: {1}", UnknownCommandResponse, command);
                        TrySendCommandToClient(UnknownCommandResponse, String.Empty);
                    }
                }
            });
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Incorrect handling of command should not take down application")]
        protected virtual bool ProcessCommand(SicsCommand command)
        {
            ISicsCommandAction commandAction;
            bool isMapped;
            lock (_commandLock)
            {
                // Only the lookup holds _commandLock; Execute runs outside it.
                isMapped = _commandActions.TryGetValue(command.CommandName, out commandAction);
            }

            if (isMapped)
            {
                // The category comes from the registered action's descriptor, not from the
                // incoming command.
                if (!IsCommandLocked(command.CommandName, commandAction.Descriptor.CommandCategory))
                {
                    _logger.DebugFormat("Executing client command: {0}", command);
                    try
                    {
                        // Replies from the action go through the public TrySendCommandToClient, so
                        // they follow the same worker routing and null-port handling.
                        commandAction.Execute(command, new CommandSender(TrySendCommandToClient));
                    }
                    catch (SicsCommandArgumentsException ex)
                    {
                        // The reply echoes the command name with "L"; a command named "XY" gets
                        // "XY L".
                        _logger.DebugFormat("Invalid arguments for command; sending {0} {1} response: {2}", command.CommandName, CommandInvalidParametersArg, ex.Message);
                        TrySendCommandToClient(command.CommandName, SicsServer.CommandInvalidParametersArg);
                    }
                    catch(SpectraException ex)
                    {
                        // A SpectraException replies with the command name and "I"; a command
                        // named "XY" gets "XY I".
                        _logger.ErrorFormat("Logical error executing command; sending {0} {1} response: {2}", command.CommandName, CommandCannotExecuteArg, ex.Message);
                        TrySendCommandToClient(command.CommandName, SicsServer.CommandCannotExecuteArg);
                    }
                    catch(Exception ex)
                    {
                        // Here no reply goes to the client; the failure is only logged and raised
                        // as an event.
                        _logger.ErrorFormat("Critical error executing command; sending {0}. Cause: {1}", command.CommandName, ex.Message);
                        RaiseUnhandledExceptionEvent(ex);
                    }
                }
                else if (UnknownCommandResponse != null)
                {
                    // A locked command is answered like an unknown one, but the method still
                    // returns true, so the caller does not send a second reply.
                    _logger.DebugFormat("Locked client command; sending {0} response: {1}", UnknownCommandResponse, command);
                    TrySendCommandToClient(UnknownCommandResponse, String.Empty);
                }
            }
            // True for every mapped command, whether it ran, was locked or failed; false only when
            // no action has that name.
            return isMapped;
        }

        #region event ClientPortChanged

        public event EventHandler<EventArgs> ClientPortChanged;

        #endregion

        #region event OnUnhandledException

        public event EventHandler<UnhandledExceptionEventArgs> OnUnhandledException;

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Handlers are cleared first, so setting ClientPort to null below notifies no one.
                ClientPortChanged = null;
                // Goes through the setter, which unsubscribes from the current port.
                ClientPort = null;
            }
        }

        #endregion

        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "By Design -- see the method comment.")]
        protected void RaiseUnhandledExceptionEvent(Exception exception)
        {
            // Copying the delegate first keeps a concurrent unsubscribe from leaving a null
            // between the check and the call.
            var handler = OnUnhandledException;
            if (handler != null)
            {
                handler(this, new UnhandledExceptionEventArgs(exception));
            }
        }
    }
}
