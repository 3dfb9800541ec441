/*
 * Extends SicsServer so that client commands picked by an ICommandForwardingStrategy go to a
 * separate forwarding port, and commands arriving from that port are relayed back to the client.
 * On the request path, ProcessCommand asks the strategy, checks the category lock, then sends the
 * command to the port directly or through a request interceptor; any command not taken here falls
 * through to base processing. On the response path, the port's CommandReceived queues work on the
 * command worker, which relays forwarded commands to the client, again through an optional
 * interceptor. The port listener is attached only while a client port exists and is rechecked
 * whenever either port changes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.PellaLix.Core;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.Spectra.PellaLix.Server
{
    public class ForwardingSicsServer : SicsServer, IForwardingSicsServer
    {
        #region Constructor, instance fields and destructor

        /// <summary>
        /// Uses one worker for both command and response work.
        /// </summary>
        public ForwardingSicsServer(IWorker worker) : this(worker, worker)
        {
        }

        private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(typeof(ForwardingSicsServer));            
        /// <summary>
        /// Guards the strategy read and both interceptor maps.
        /// </summary>
        private readonly object _forwardedCommandsLock = new object();
        /// <summary>
        /// Response interceptors, keyed by command name, applied to commands coming from the
        /// forwarding port.
        /// </summary>
        private readonly IDictionary<string, ICommandInterceptor> _interceptedResponseCommands = new Dictionary<string, ICommandInterceptor>();
        /// <summary>
        /// Request interceptors, keyed by command name, applied to client commands before they are
        /// sent to the forwarding port.
        /// </summary>
        private readonly IDictionary<string, ICommandInterceptor> _interceptedRequestCommands = new Dictionary<string, ICommandInterceptor>();

        public ForwardingSicsServer(IWorker commandWorker, IWorker responseWorker) : base(commandWorker, responseWorker)
        {
            // Keeps the forwarding port listener in step with the client port: attached while one
            // is set, detached when it is cleared.
            ClientPortChanged += OnClientPortChanged;
        }

        #endregion

        #region IForwardingSicsServer Members

        /// <summary>
        /// Volatile so ProcessCommand can read the current port without taking _forwardingPortLock.
        /// </summary>
        private volatile ISicsPort _forwardingPort;
        private readonly object _forwardingPortLock = new object();

        /// <summary>
        /// Sets the port on which to forward commands that the server cannot handel itself.
        /// </summary>
        /// <value>The forwarding port.</value>
        public ISicsPort ForwardingPort
        {
            get
            {
                return _forwardingPort;
            }
            set
            {
                lock (_forwardingPortLock)
                {
                    // Assigning the same port again does nothing, so the handler is not subscribed
                    // twice.
                    if (_forwardingPort == value)
                        return;

                    if (_forwardingPort!=null)
                    {
                        // Detach from the old port first so it stops relaying responses once
                        // replaced.
                        _forwardingPort.CommandReceived -= ForwardingPortOnCommandReceived;
                    }
                    _forwardingPort = value;

                    // Attaches the handler to the new port only if a client port is set.
                    UpdateForwardingPortListeners();
                }
            }
        }

        private ICommandForwardingStrategy _forwardingStrategy;

        public ICommandForwardingStrategy ForwardingStrategy
        {
            get
            {
                lock (_forwardedCommandsLock)
                {
                    return _forwardingStrategy;
                }
            }
            set
            {
                _forwardingStrategy = value;
            }
        }

        #endregion

        #region Implementation of IForwardingSicsServer

        public void AddResponseCommandInterceptor(ICommandInterceptor responseCommandInterceptor)
        {
            ParameterHelper.ThrowIfNull(responseCommandInterceptor, "responseCommandInterceptor");
            lock(_forwardedCommandsLock)
            {
                // Dictionary.Add throws when an interceptor is already registered under this
                // command name, so there is at most one per name.
                _interceptedResponseCommands.Add(responseCommandInterceptor.InterceptedCommand.CommandName, responseCommandInterceptor);
            }
        }

        public void RemoveResponseCommandInterceptor(ICommandInterceptor responseCommandInterceptor)
        {
            ParameterHelper.ThrowIfNull(responseCommandInterceptor, "responseCommandInterceptor");
            lock(_forwardedCommandsLock)
            {
                // Removing by key-value pair deletes the entry only when both the name and the
                // interceptor match, so a different interceptor under the same name stays.
                _interceptedResponseCommands.Remove(new KeyValuePair<string, ICommandInterceptor>(responseCommandInterceptor.InterceptedCommand.CommandName,responseCommandInterceptor));
            }   
        }

        public void AddRequestCommandInterceptor(ICommandInterceptor requestCommandInterceptor)
        {
            ParameterHelper.ThrowIfNull(requestCommandInterceptor, "requestCommandInterceptor");
            lock(_forwardedCommandsLock)
            {
                _interceptedRequestCommands.Add(requestCommandInterceptor.InterceptedCommand.CommandName, requestCommandInterceptor);
            }
        }

        public void RemoveRequestCommandInterceptor(ICommandInterceptor requestCommandInterceptor)
        {
            ParameterHelper.ThrowIfNull(requestCommandInterceptor, "requestCommandInterceptor");
            lock(_forwardedCommandsLock)
            {
                _interceptedRequestCommands.Remove(new KeyValuePair<string, ICommandInterceptor>(requestCommandInterceptor.InterceptedCommand.CommandName, requestCommandInterceptor));
            }
        }

        #endregion

        #region Forwarding port

        /// <summary>
        /// Takes the port lock because the ForwardingPort setter may be changing subscriptions at
        /// the same time.
        /// </summary>
        private void OnClientPortChanged(object sender, EventArgs eventArgs)
        {
            lock(_forwardingPortLock)
            {
                UpdateForwardingPortListeners();
            }
        }

        /// <summary>
        /// Callers must hold _forwardingPortLock. The handler is removed before it is added, so
        /// it stays subscribed at most once however often the client port changes.
        /// </summary>
        private void UpdateForwardingPortListeners()
        {
            if (_forwardingPort != null)
            {
                if (ClientPort != null)
                {
                    _forwardingPort.CommandReceived -= ForwardingPortOnCommandReceived;
                    _forwardingPort.CommandReceived += ForwardingPortOnCommandReceived;
                }
                else
                {
                    // With no client port there is nowhere to relay responses, so the listener is
                    // detached.
                    _forwardingPort.CommandReceived -= ForwardingPortOnCommandReceived;
                }
            }
        }

        #endregion

        #region Response command forwarding

        private void ForwardingPortOnCommandReceived(SicsCommand command)
        {
            if(Logger.IsDebugEnabled)
            {
                Logger.DebugFormat("Command received from forwarding port: {0}", command);
            }
            // Queues the command on CommandWorker so the port's receive callback returns at once;
            // the actual handling runs on the worker.
            CommandWorker.DoTask(new Action(() => ProcessForwardingPortCommand(command)));
        }

        private void ProcessForwardingPortCommand(SicsCommand command)
        {
            if(Logger.IsDebugEnabled)
            {
                Logger.DebugFormat("Processing forwarding port command: {0}", command);
            }

            bool commandForwarded;
            ICommandInterceptor commandInterceptor = null;

            lock(_forwardedCommandsLock)
            {
                // Commands from the port that the strategy does not forward are dropped here and
                // go nowhere.
                commandForwarded = _forwardingStrategy != null && _forwardingStrategy.IsForwarded(command.CommandName);
                if (commandForwarded)
                    _interceptedResponseCommands.TryGetValue(command.CommandName, out commandInterceptor);
            }

            if (commandForwarded)
            {
                if(commandInterceptor != null)
                {
                    if(Logger.IsDebugEnabled)
                    {
                        Logger.DebugFormat("Intercepting response command: CommandName: {0}, CommandArguments: {1}", command.CommandName,
                                        command.CommandArguments);
                    }
                    // The interceptor gets TrySendCommandToClient as its sender, so it decides
                    // what, if anything, reaches the client.
                    commandInterceptor.Intercept(command, TrySendCommandToClient);
                }
                else
                {
                    TrySendCommandToClient(command.CommandName, command.CommandArguments);
                }
            }
        }

        #endregion

        #region Client request command forwarding

        protected static void ForwardCommand(ISicsPort forwardingPort, string name, string arguments)
        {
            // Sends before logging, so a failing SendCommand throws straight into ProcessCommand's
            // catch clauses.
            forwardingPort.SendCommand(name, arguments);
            Logger.DebugFormat("Forwarded client command to device: CommandName: {0}, CommandArguments: {1}", name, arguments);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Server malfunction should be caught here.")]
        protected override bool ProcessCommand(SicsCommand command)
        {
            bool commandForwarded;
            string currentCommandCategory = null;
            bool commandForwarding = false;
            ICommandInterceptor requestCommandInterceptor;

            lock(_forwardedCommandsLock) 
            {
                commandForwarded = _forwardingStrategy != null && _forwardingStrategy.IsForwarded(command.CommandName);
                if (commandForwarded)
                {
                    currentCommandCategory = _forwardingStrategy.GetCommandCategory(command);
                }
            }

            if (commandForwarded) 
            {
                // Copied into a local so a concurrent change of ForwardingPort cannot turn it null
                // between the check and the send.
                ISicsPort forwardingPort = _forwardingPort;
                // A missing port or a locked command skips forwarding and leaves the command to
                // base processing.
                if (forwardingPort != null && !IsCommandLocked(command.CommandName, currentCommandCategory))
                {
                    _interceptedRequestCommands.TryGetValue(command.CommandName, out requestCommandInterceptor);

                    try
                    {
                        if(requestCommandInterceptor == null)
                        {
                            ForwardCommand(forwardingPort, command.CommandName, command.CommandArguments);
                            commandForwarding = true;
                        }
                        else
                        {
                            if (Logger.IsDebugEnabled)
                            {
                                Logger.DebugFormat("Intercepting client request command: CommandName: {0}, CommandArguments: {1}", command.CommandName,
                                                   command.CommandArguments);
                            }

                            // The interceptor's sender forwards to the captured port, letting it
                            // rewrite the command or send several commands in its place.
                            requestCommandInterceptor.Intercept(command, (name, arguments) => ForwardCommand(forwardingPort, name, arguments));
                            commandForwarding = true;
                        }
                    }
                    catch (SicsCommandArgumentsException e)
                    {
                        Logger.DebugFormat("Invalid arguments for command; sending {0} {1} response: {2}", command.CommandName, "L", e.Message);
                        // Bad arguments are answered with "L" and counted as handled, so base
                        // processing does not answer as well.
                        TrySendCommandToClient(command.CommandName, "L");
                        commandForwarding = true;
                    }
                    catch (SpectraException e)
                    {
                        Logger.ErrorFormat("Logical error executing command; sending {0} {1} response: {2}", command.CommandName, "I", e.Message);
                        // Other SpectraException failures are answered with "I", also counted as
                        // handled.
                        TrySendCommandToClient(command.CommandName, "I");
                        commandForwarding = true;
                    }
                    catch (Exception e)
                    {
                        Logger.ErrorFormat(CultureInfo.InvariantCulture, "Error forwarding or intercepting client command ({0} {1}) to device: {2}", command.CommandName, command.CommandArguments, e.Message);
                        // Any other failure raises the unhandled-exception event and leaves
                        // commandForwarding false, so base processing still runs for this command.
                        RaiseUnhandledExceptionEvent(e);
                    }
                }
                // A null port here means the strategy chose forwarding but no port was set, so the
                // command is handled locally.
                if (commandForwarded && forwardingPort == null)
                {
                    Logger.DebugFormat("No forwarding port set, handling forwarding command locally: {0} {1}", command.CommandName, command.CommandArguments);
                }
            }

            // Short-circuits: base.ProcessCommand runs only when nothing above handled the
            // command.
            return commandForwarding || base.ProcessCommand(command);
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // Clearing ForwardingPort through its setter detaches the response handler from the
            // port before base disposal.
            if (disposing)
            {
                // get rid of managed resources
                ForwardingPort = null;
            }

            base.Dispose(disposing);
        }
    }
}
