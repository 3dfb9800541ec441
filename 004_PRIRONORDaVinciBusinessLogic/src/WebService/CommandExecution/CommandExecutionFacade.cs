/*
 * Manages per-session state for a web service and routes command execution through it. Opening a
 * session creates a notification queue, then a command executer and an event notifier that share
 * that queue's producer. Command calls validate the session, refresh its keep-alive and ask a
 * restrictor whether the request may run. If it may, they optionally hide the on-screen keyboard
 * on the GUI worker and then hand the request to the session's executer. Every manager call
 * happens under one lock. Cancellation runs outside the lock, and a session timeout is routed into
 * the same close path as an explicit close.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using log4net;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.Base.Log;
    using PRIRONOR.DaVinci.BusinessLogic.CommandExecution;
    using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
    using PRIRONOR.DaVinci.BusinessLogic.WebService.Event;
    using PRIRONOR.DaVinci.BusinessLogic.WebService.Notification;
    using PRIRONOR.DaVinci.BusinessLogic.WebService.Session;
    using PRIRONOR.DaVinci.WebServiceContracts;
    using PRIRONOR.DaVinci.WebServiceContracts.Requests;
    using PRIRONOR.DaVinci.WebServiceContracts.Responses;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard;
    using PRIRONOR.Spectra.WebService;
    using Key = PRIRONOR.DaVinci.BusinessLogic.Peripherals.Key;

    /// <summary>
    /// Facade over the session, command executer, notification queue and event notifier managers,
    /// all keyed by session id. Methods that need a session's objects fetch them under _lock and
    /// release it before calling into them, so a long-running cancel or execution does not block
    /// other sessions' lock-guarded calls.
    /// </summary>
    internal class CommandExecutionFacade : ISessionFacade, ICommandExecutionFacade, IDisposable, 
        INotificationConsumerProvider, IEventNotifierProvider
    {
        /// <summary>
        /// Records the request type and then the response type around every ExecuteSync and
        /// ExecuteAsync call.
        /// </summary>
        private static readonly IHighFrequencyLogger HighFrequencyLogger = LogHelper.CreateHighFrequencyLogger<CommandExecutionFacade>();

        private static readonly ILog Logger = LogManager.GetLogger(typeof(CommandExecutionFacade));

        private readonly IKeyConfigurator _keyConfigurator;
        /// <summary>
        /// Single monitor guarding all manager lookups, creations and removals. Monitor locks are
        /// reentrant, so the loops below can call the public IsSessionValid while already holding
        /// it.
        /// </summary>
        private readonly object _lock = new object();
        private readonly ICommandHideKeyboard _commandHideKeyboard;
        private readonly ICommandExecuterManager _commandExecuterManager;
        private readonly INotificationQueueManager _notificationQueueManager;
        private readonly IEventNotifierManager _eventNotifierManager;
        private readonly ISessionManager _sessionManager;
        private readonly ICommandRestrictor _commandRestrictor;
        /// <summary>
        /// Held as a factory and invoked only inside the GUI worker task, so the keyboard service
        /// is resolved on that thread each time it is used.
        /// </summary>
        private readonly Func<IKeyboardService> _keyboardService;
        private readonly ISyncWorker _guiWorker;

        private volatile bool _disposed;

        public CommandExecutionFacade(ICommandExecuterManager commandExecuterManager, INotificationQueueManager notificationQueueManager,
            IEventNotifierManager eventNotifierManager, ISessionManager sessionManager, ICommandRestrictor commandRestrictor,
            ICommandHideKeyboard commandHideKeyboard, Func<IKeyboardService> keyboardService,
            IKeyConfigurator keyConfigurator, ISyncWorker guiWorker)
        {
            _commandExecuterManager = ParameterHelper.ThrowIfNull(commandExecuterManager, "commandExecuterManager");
            _notificationQueueManager = ParameterHelper.ThrowIfNull(notificationQueueManager, "notificationQueueManager");
            _eventNotifierManager = ParameterHelper.ThrowIfNull(eventNotifierManager, "eventNotifierManager");
            _sessionManager = ParameterHelper.ThrowIfNull(sessionManager, "sessionManager");
            _commandRestrictor = ParameterHelper.ThrowIfNull(commandRestrictor, "commandRestrictor");
            _commandHideKeyboard = ParameterHelper.ThrowIfNull(commandHideKeyboard, "commandHideKeyboard");
            _keyboardService = ParameterHelper.ThrowIfNull(keyboardService, "keyboardService");
            _keyConfigurator = ParameterHelper.ThrowIfNull(keyConfigurator, "keyConfigurator");
            _guiWorker = ParameterHelper.ThrowIfNull(guiWorker, "guiWorker");

            // Timeout notifications run the full CloseSession path, so a timed-out session gets
            // the same cancellation, key-mode reset and removal as an explicit close.
            _sessionManager.SessionTimedOut += OnSessionManagerSessionTimedOut;
        }

        /// <summary>
        /// The queue must exist before the producer is fetched, and the executer and notifier are
        /// both bound to that same producer. Doing all of this under one lock means other calls,
        /// which validate under the same lock, cannot observe the new id before its resources
        /// exist.
        /// </summary>
        public string OpenSession()
        {
            lock (_lock)
            {
                string sessionID = _sessionManager.OpenSession();

                _notificationQueueManager.CreateNotificationQueue(sessionID);
                INotificationProducer notificationProducer = _notificationQueueManager.GetNotificationProducer(sessionID);
                _commandExecuterManager.CreateCommandExecuter(sessionID, notificationProducer);
                _eventNotifierManager.CreateEventNotifier(sessionID, notificationProducer);

                return sessionID;
            }
        }

        public void KeepAlive(string sessionId)
        {
            lock (_lock)
            {
                ValidateSessionId(sessionId);
                _sessionManager.KeepAlive(sessionId);
            }
        }

        /// <summary>
        /// Works in three phases. Under the lock it validates the id and fetches the consumer and
        /// executer. Outside the lock it cancels pending notifications and commands and restores
        /// key execution. Under the lock again it removes the session and its three resources. An
        /// unknown or null id throws from ValidateSessionId before anything is cancelled.
        /// </summary>
        public void CloseSession(string sessionId)
        {
            INotificationConsumer notificationConsumer;
            ICommandExecuter commandExecuter;

            lock (_lock)
            {
                ValidateSessionId(sessionId);

                notificationConsumer = _notificationQueueManager.GetNotificationConsumer(sessionId);
                commandExecuter = _commandExecuterManager.GetCommandExecuter(sessionId);
            }

            notificationConsumer.RequestCancel();
            commandExecuter.CancelAll();
            EnableExecutionKeyMode();

            lock (_lock)
            {
                _sessionManager.CloseSession(sessionId);
                _commandExecuterManager.RemoveCommandExecuter(sessionId);
                _notificationQueueManager.RemoveNotificationQueue(sessionId);
                _eventNotifierManager.RemoveEventNotifier(sessionId);
            }
        }

        /// <summary>
        /// Turns execution back on for every configurable key while keeping each key's notify
        /// setting. Disabled becomes ExecuteOnly, NotifyOnly becomes NotifyAndExecute, and modes
        /// that already execute stay the same.
        /// </summary>
        private void EnableExecutionKeyMode()
        {
            Logger.Info("Enabling execution for all keys.");

            // Only keys that are both available and configurable are touched; other Key values are
            // skipped.
            var configurableKeys = EnumHelper.GetValues<Key>().Where(IsKeyConfigurable);

            foreach (Key key in configurableKeys)
            {
                KeyMode currentMode = _keyConfigurator.GetKeyMode(key);

                KeyMode requiredMode;
                switch (currentMode)
                {
                    case KeyMode.Disabled:
                    case KeyMode.ExecuteOnly:
                        requiredMode = KeyMode.ExecuteOnly;
                        break;

                    case KeyMode.NotifyOnly:
                    case KeyMode.NotifyAndExecute:
                        requiredMode = KeyMode.NotifyAndExecute;
                        break;

                    default:
                        // An unrecognised mode throws partway through the loop, so keys handled
                        // earlier keep their new mode. In CloseSession this exception also skips
                        // the removal phase.
                        throw new ArgumentOutOfRangeException("keyMode", StringHelper.Format("Key mode '{0}' is not supported.", currentMode));
                }

                _keyConfigurator.SetKeyMode(key, requiredMode);
            }
        }

        private bool IsKeyConfigurable(Key key)
        {
            // The && short-circuits, so IsConfigurable is only asked about keys that are
            // available.
            bool result = _keyConfigurator.IsAvailable(key) && _keyConfigurator.IsConfigurable(key);
            return result;
        }

        /// <summary>
        /// Takes a snapshot of the ids, then handles each session separately, with its own lock
        /// acquisitions. Unlike CloseSession, it does not reset key modes.
        /// </summary>
        public void CloseAllSessions()
        {
            string[] sessionIds;

            lock (_lock)
            {
                sessionIds = _sessionManager.SessionIds;
            }

            foreach (string sessionId in sessionIds)
            {
                // get interfaces as late as possible
                // because another thread can close a session 
                // very shortly after the list was read above
                INotificationConsumer notificationConsumer = null;
                ICommandExecuter commandExecuter = null;

                lock (_lock)
                {
                    // A session closed by another thread since the snapshot fails this check. Both
                    // references then stay null and that session is skipped.
                    if (IsSessionValid(sessionId))
                    {
                        notificationConsumer = _notificationQueueManager.GetNotificationConsumer(sessionId);
                        commandExecuter = _commandExecuterManager.GetCommandExecuter(sessionId);
                    }
                }

                if (commandExecuter != null && notificationConsumer != null)
                {
                    notificationConsumer.RequestCancel();
                    commandExecuter.CancelAll();

                    lock (_lock)
                    {
                        _sessionManager.CloseSession(sessionId);
                        _commandExecuterManager.RemoveCommandExecuter(sessionId);
                        _notificationQueueManager.RemoveNotificationQueue(sessionId);
                        _eventNotifierManager.RemoveEventNotifier(sessionId);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike ValidateSessionId, this reports validity as a bool instead of throwing.
        /// </summary>
        public bool IsSessionValid(string sessionId)
        {
            bool result;

            lock (_lock)
            {
                result = _sessionManager.IsSessionValid(sessionId);
            }

            return result;
        }

        /// <summary>
        /// Cancels the session's pending notifications and commands but leaves the session open,
        /// refreshing its keep-alive first.
        /// </summary>
        public void CancelAll(string sessionId)
        {
            INotificationConsumer notificationConsumer;
            ICommandExecuter commandExecuter;

            lock (_lock)
            {
                ValidateSessionId(sessionId);
                _sessionManager.KeepAlive(sessionId);

                notificationConsumer = _notificationQueueManager.GetNotificationConsumer(sessionId);
                commandExecuter = _commandExecuterManager.GetCommandExecuter(sessionId);
            }

            notificationConsumer.RequestCancel();
            commandExecuter.CancelAll();
        }

        /// <summary>
        /// Collects async commands of type TCommand from every session that is still valid when
        /// reached. The result is a new list, empty when there are no sessions or no matches.
        /// </summary>
        public IEnumerable<TCommand> GetAsyncCommands<TCommand>() where TCommand : ICommand
        {
            string[] sessionIds;

            lock (_lock)
            {
                sessionIds = _sessionManager.SessionIds;
            }

            var result = new List<TCommand>();

            foreach (string sessionId in sessionIds)
            {
                // get interfaces as late as possible
                // because another thread can close a session 
                // very shortly after the list was read above
                ICommandExecuter commandExecuter = null;

                lock (_lock)
                {
                    // Re-checked per id because the session may have been closed after the
                    // snapshot was taken.
                    if (IsSessionValid(sessionId))
                    {
                        commandExecuter = _commandExecuterManager.GetCommandExecuter(sessionId);
                    }
                }

                if (commandExecuter != null)
                {
                    IEnumerable<TCommand> sessionAsyncCommands = commandExecuter.GetAsyncCommands<TCommand>();
                    result.AddRange(sessionAsyncCommands);
                }
            }

            return result;
        }

        /// <summary>
        /// Same snapshot and recheck pattern as CloseAllSessions, but it only cancels and leaves
        /// every session registered.
        /// </summary>
        private void CancelAllCommandsOnAllSessions()
        {
            string[] sessionIds;

            lock (_lock)
            {
                sessionIds = _sessionManager.SessionIds;
            }

            foreach (string sessionId in sessionIds)
            {
                // get interfaces as late as possible
                // because another thread can close a session 
                // very shortly after the list was read above
                INotificationConsumer notificationConsumer = null;
                ICommandExecuter commandExecuter = null;

                lock (_lock)
                {
                    if (IsSessionValid(sessionId))
                    {
                        notificationConsumer = _notificationQueueManager.GetNotificationConsumer(sessionId);
                        commandExecuter = _commandExecuterManager.GetCommandExecuter(sessionId);
                    }
                }

                if (commandExecuter != null && notificationConsumer != null)
                {
                    notificationConsumer.RequestCancel();
                    commandExecuter.CancelAll();
                }
            }
        }

        /// <summary>
        /// Returns whatever the session's executer reports for cancelling its current synchronous
        /// command.
        /// </summary>
        public bool CancelCurrentSync(string sessionId)
        {
            ICommandExecuter commandExecuter;

            lock (_lock)
            {
                ValidateSessionId(sessionId);
                _sessionManager.KeepAlive(sessionId);

                commandExecuter = _commandExecuterManager.GetCommandExecuter(sessionId);
            }

            bool result = commandExecuter.CancelCurrentSync();

            return result;
        }

        /// <summary>
        /// Cancels one async command by its id within the given session and returns the executer's
        /// result.
        /// </summary>
        public bool CancelAsync(string sessionId, int commandId)
        {
            ICommandExecuter commandExecuter;

            lock (_lock)
            {
                ValidateSessionId(sessionId);
                _sessionManager.KeepAlive(sessionId);

                commandExecuter = _commandExecuterManager.GetCommandExecuter(sessionId);
            }

            bool result = commandExecuter.CancelAsync(commandId);

            return result;
        }

        /// <summary>
        /// The restrictor returns null when the request may run; otherwise its error response is
        /// returned as is. In that case the keyboard is left alone and the executer is never
        /// called. The restriction check and execution run outside the lock, after the session was
        /// validated and kept alive.
        /// </summary>
        public TResponse ExecuteSync<TRequest, TResponse>(ISyncCommand<TRequest, TResponse> syncCommand, TRequest request)
            where TRequest : BaseRequest
            where TResponse : BaseResponse, new()
        {
            HighFrequencyLogger.Log(typeof(TRequest));
            ICommandExecuter commandExecuter;

            lock (_lock)
            {
                ValidateSessionId(request.SessionId);
                _sessionManager.KeepAlive(request.SessionId);

                commandExecuter = _commandExecuterManager.GetCommandExecuter(request.SessionId);
            }

            TResponse result = _commandRestrictor.GetErrorResponseIfNotAllowedToExecute<TResponse>(request);
            if (result == null)
            {
                if (_commandHideKeyboard.IsKeyboardToHide(request))
                {
                    // Runs before execution, so a visible keyboard is dismissed before the command
                    // starts.
                    HideKeyboardWhenShown();
                }
                result = commandExecuter.ExecuteSync(syncCommand, request);
            }

            HighFrequencyLogger.Log(typeof(TResponse));
            return result;
        }

        /// <summary>
        /// Mirrors ExecuteSync for async commands. The response type must derive from
        /// AsynchronousResponse, and a refused request still yields the restrictor's error
        /// response.
        /// </summary>
        public TResponse ExecuteAsync<TRequest, TResponse>(IAsyncCommand<TRequest, TResponse> asyncCommand, TRequest request)
            where TRequest : BaseRequest
            where TResponse : AsynchronousResponse, new()
        {
            HighFrequencyLogger.Log(typeof(TRequest));
            ICommandExecuter commandExecuter;

            lock (_lock)
            {
                ValidateSessionId(request.SessionId);
                _sessionManager.KeepAlive(request.SessionId);

                commandExecuter = _commandExecuterManager.GetCommandExecuter(request.SessionId);
            }

            TResponse result = _commandRestrictor.GetErrorResponseIfNotAllowedToExecute<TResponse>(request);
            if (result == null)
            {
                if (_commandHideKeyboard.IsKeyboardToHide(request))
                {
                    HideKeyboardWhenShown();
                }
                result = commandExecuter.ExecuteAsync(asyncCommand, request);
            }

            HighFrequencyLogger.Log(typeof(TResponse));
            return result;
        }

        /// <summary>
        /// Validates the session under the lock and returns its notification consumer.
        /// </summary>
        public INotificationConsumer GetNotificationConsumer(string sessionId)
        {
            INotificationConsumer result;

            lock (_lock)
            {
                ValidateSessionId(sessionId);

                result = _notificationQueueManager.GetNotificationConsumer(sessionId);
            }

            return result;
        }

        /// <summary>
        /// Validates the session under the lock and returns its event notifier.
        /// </summary>
        public IEventNotifier GetEventNotifier(string sessionId)
        {
            IEventNotifier result;

            lock (_lock)
            {
                ValidateSessionId(sessionId);

                result = _eventNotifierManager.GetEventNotifier(sessionId);
            }

            return result;
        }

        /// <summary>
        /// Callers hold _lock. A null id throws a NullSessionId fault before the session manager is
        /// consulted; an id the manager does not know throws InvalidSessionId, with the id included
        /// in the message.
        /// </summary>
        private void ValidateSessionId(string sessionId)
        {
            if (sessionId == null)
            {
                throw new FaultException<SessionIdFault>(SessionIdFault.NullSessionId, "No session ID provided.");
            }

            bool isValidSessionId = _sessionManager.IsSessionValid(sessionId);
            if (isValidSessionId == false)
            {
                throw new FaultException<SessionIdFault>(SessionIdFault.InvalidSessionId, "No session with ID '{0}' exists.", sessionId);
            }
        }

        /// <summary>
        /// Queues the check on the GUI worker. The factory is invoked once to read IsKeyboardShown
        /// and again to hide, and HideAnyKeyboard is only called when a keyboard is shown.
        /// </summary>
        private void HideKeyboardWhenShown()
        {
            _guiWorker.DoTask(() =>
            {
                if (_keyboardService != null)
                {
                    bool isKeyboardShown = _keyboardService().IsKeyboardShown;
                    if (isKeyboardShown)
                    {
                        _keyboardService().HideAnyKeyboard(false);
                    }
                }
            });
        }

        /// <summary>
        /// The id carried by the timeout event goes straight to CloseSession, including its
        /// validation.
        /// </summary>
        private void OnSessionManagerSessionTimedOut(object sender, SessionTimeoutEventArgs sessionTimeoutEventArgs)
        {
            CloseSession(sessionTimeoutEventArgs.SessionId);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// _disposed is set only on the disposing path, so a second Dispose() does nothing. Only
        /// the notification queue manager and the event notifier manager are disposed here.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed == false)
            {
                if (disposing)
                {
                    _disposed = true;
                    _notificationQueueManager.Dispose();
                    _eventNotifierManager.Dispose();
                }
            }
        }
    }
}
