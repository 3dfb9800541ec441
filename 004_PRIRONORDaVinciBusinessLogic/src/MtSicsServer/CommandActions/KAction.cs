namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using log4net;
    using PRIRONOR.DaVinci.BusinessLogic.CommandExecution;
    using PRIRONOR.DaVinci.BusinessLogic.Inactivity;
    using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
    using PRIRONOR.DaVinci.Base.Collections;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtSics.Core;
    using PRIRONOR.Spectra.MtSics.Server;

    /// <summary>
    /// Defines the PRIRONOR SICS "K" ApplicationCommandAction class.
    /// </summary>
    public class KAction : ICancelableSicsCommandAction, IDisposable
    {
        /// <summary>
        /// Event Id for [Key-Released] Command.
        /// </summary>
        public const char KeyReleasedEventId = 'C';

        /// <summary>
        /// Event Id for [Key-Long Press] Command.
        /// </summary>
        public const char KeyLongPressEventId = 'R';

        /// <summary>
        /// Defines the logger.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(KAction));

        /// <summary>
        /// Defines the command descriptor of the KAction command.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("K", 1);

        /// <summary>
        /// Defines the response sender.
        /// </summary>
        private CommandSender _responseSender;

        /// <summary>
        /// Defines the configurable keys.
        /// </summary>
        private readonly IList<Key> _configurableKeys;

        /// <summary>
        /// Defines the key configurator.
        /// </summary>
        private readonly IKeyConfigurator _keyConfigurator;

        /// <summary>
        /// Defines the key event handling service.
        /// </summary>
        private readonly IKeyEventHandlerService _eventHandlerService;

        /// <summary>
        /// Defines the standby service.
        /// </summary>
        private readonly IStandbyService _standbyService;

        /// <summary>
        /// The currently applied key control mode. Null if <see cref="KeyControlMode.ExecutionWithoutIndication"/>.
        /// </summary>
        private KeyControlMode? _appliedKeyControlMode;

        /// <summary>
        /// Defines whether this action has been disposed.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="KAction" /> class.
        /// </summary>
        /// <param name="keyConfigurator">The key configurator.</param>
        /// <param name="eventHandlerService">The event handling service.</param>
        /// <param name="standbyService">The standby service.</param>
        public KAction(IKeyConfigurator keyConfigurator, IKeyEventHandlerService eventHandlerService, IStandbyService standbyService)
        {
            _keyConfigurator = keyConfigurator.ThrowIfNull("keyConfigurator");
            _eventHandlerService = eventHandlerService.ThrowIfNull("eventHandlerService");
            _standbyService = standbyService.ThrowIfNull("standbyService");
            // This subscription keeps the instance referenced by the standby service until Dispose
            // removes it.
            _standbyService.Standby += StandbyServiceOnStandby;

            _configurableKeys = new List<Key>
            {
                Key.TopFlyIn,
                Key.RightFlyIn,
                Key.LeftFlyIn,
                Key.Standby,
                Key.Tare,
                Key.Zero,
                Key.Home,
                Key.AddResult,
                Key.LightBarrier
            };
        }

        /// <summary>
        /// Gets the command descriptor of this action.
        /// </summary>
        public SicsCommandDescriptor Descriptor
        {
            get { return CommandDescriptor; }
        }

        /// <summary>
        /// Handles the case when inactivity has occurred and sets back all key control modes, if necessary.
        /// </summary>
        private void StandbyServiceOnStandby(object sender, StandbyEventArgs standbyEventArgs)
        {
            // Only entering standby resets the mode. Leaving standby does not re-apply the
            // previous mode.
            if (standbyEventArgs.IsStandbyActive)
            {
                ResetKeyControlModeIfApplied();
            }
        }

        /// <summary>
        /// Executes the PRIRONOR SICS "K" application command.
        /// </summary>
        /// <param name="command">Contains the data of the PRIRONOR SICS command to execute.</param>
        /// <param name="responseSender">The sender that can handle entity for sending responses.</param>
        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            // An argument count other than one, or a mode that is not one of the four named
            // values, is answered with "L". In that case no key mode, handler or stored sender is
            // changed.
            if (!ValidateArguments(command))
            {
                responseSender(Descriptor.CommandName, "L");
                return;
            }

            bool success = false;
            // After validation this count is always one. The check only guards the call to
            // GetMode.
            IList<string> arguments = command.ParseArgumentList();
            if (arguments.Count == 1)
            {
                success = SetKeyControlMode(GetMode(command));
            }

            // The sender is stored only after the mode and handlers have been applied. A handler
            // is therefore registered before any sender is stored, and the handlers return early
            // while it is still null. Once a valid command has run, the sender is kept even if
            // applying the mode fails, and later notifications go to the latest one.
            _responseSender = responseSender;
            // "A" means every configurable key took the mode. "I" means an
            // InvalidOperationException was caught while applying it.
            responseSender(Descriptor.CommandName, success ? "A" : "I");
        }

        /// <summary>
        /// Converts the key control mode to the corresponding key mode.
        /// </summary>
        /// <param name="mode">The mode to convert.</param>
        /// <returns>
        /// The resulting key mode.
        /// </returns>
        private static KeyMode Convert(KeyControlMode mode)
        {
            switch (mode)
            {
                case KeyControlMode.ExecutionWithoutIndication:
                    return KeyMode.ExecuteOnly;

                case KeyControlMode.NoExecutionWithoutIndication:
                    return KeyMode.Disabled;

                case KeyControlMode.NoExecutionWithIndication:
                    return KeyMode.NotifyOnly;

                case KeyControlMode.ExecutionWithIndication:
                    return KeyMode.NotifyAndExecute;
            }

            // Execute cannot reach this, because ValidateModeArgument allows only the four cases
            // above. SetKeyControlMode catches the exception and returns false.
            throw new InvalidOperationException($"PRIRONOR-SICS K: Setting Key control with unknown Mode '{mode}'.");
        }

        /// <summary>
        /// Gets the mode that has been entered.
        /// </summary>
        /// <param name="command">The command that contains the command arguments.</param>
        /// <returns>The mode to use.</returns>
        private static KeyControlMode GetMode(SicsCommand command)
        {
            KeyControlMode mode;
            // The result of the parse is ignored. This is only correct after ValidateArguments has
            // accepted the same command.
            command.TryGetEnumArgument(0, out mode);
            return mode;
        }

        /// <summary>
        /// Validates if the command arguments are correct
        /// </summary>
        /// <param name="command">The command that contains the arguments to validate.</param>
        /// <returns><c>true</c> if the arguments are correct, otherwise <c>false</c></returns>
        private static bool ValidateArguments(SicsCommand command)
        {
            IList<string> arguments = command.ParseArgumentList();
            if (arguments.Count != 1)
            {
                return false;
            }

            KeyControlMode mode;
            if (!command.TryGetEnumArgument(0, out mode))
            {
                return false;
            }

            return ValidateModeArgument(mode);
        }

        /// <summary>
        /// Validates the mode argument.
        /// </summary>
        /// <param name="mode">The mode to validate.</param>
        /// <returns><c>true</c> if the mode is valid, otherwise <c>false</c></returns>
        private static bool ValidateModeArgument(KeyControlMode mode)
        {
            // Any value outside these four modes is rejected here, so Convert never has to throw
            // for input coming from Execute.
            return mode == KeyControlMode.ExecutionWithoutIndication
                   || mode == KeyControlMode.NoExecutionWithoutIndication
                   || mode == KeyControlMode.NoExecutionWithIndication
                   || mode == KeyControlMode.ExecutionWithIndication;
        }

        /// <summary>
        /// Sets the key control mode of all configured keys.
        /// </summary>
        /// <param name="mode">The mode to set.</param>
        /// <returns><c>true</c> if operation was successful, <c>false</c> otherwise</returns>
        private bool SetKeyControlMode(KeyControlMode mode)
        {
            try
            {
                KeyMode keyMode = Convert(mode);
                // Every key in the list gets the mode, including the fly-in keys. Their events are
                // never reported, because KeyEventShouldBeNotified filters them out. If SetKeyMode
                // throws an InvalidOperationException partway through, the keys already set keep
                // the new mode. The handlers and _appliedKeyControlMode stay as they were.
                _configurableKeys.DoForEach(key => _keyConfigurator.SetKeyMode(key, keyMode));

                // Handlers are removed before the new ones are added. This keeps repeated K
                // commands from stacking subscriptions and stops a mode switch from leaving the
                // previous mode's handler active.
                UnregisterAllEvents();

                RegisterEvents(keyMode);

                // This is recorded last, so it is only updated once all keys and handlers reflect
                // the mode. Exceptions other than InvalidOperationException are not caught and
                // propagate to the caller.
                _appliedKeyControlMode = mode;
            }
            catch (InvalidOperationException ex)
            {
                Logger.Error(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Unregisters all key event handler.
        /// </summary>
        private void UnregisterAllEvents()
        {
            _eventHandlerService.KeyEvent -= EventHandlerServiceOnKeyEvent;
            _eventHandlerService.ZeroTareCommandExecutionEvent -= EventHandlerServiceOnZeroTareCommandExecutionEvent;
        }

        /// <summary>
        /// Registers all key event handler for <paramref name="keyMode"/>.
        /// </summary>
        /// <param name="keyMode">Dispatch mode for key event notifications. <see cref="KeyMode.NotifyOnly"/> for key event notification, <see cref="KeyMode.NotifyAndExecute"/> for command execution event notification, anything else for no events.</param>
        private void RegisterEvents(KeyMode keyMode)
        {
            // ExecuteOnly and Disabled register nothing, so in those modes the host receives no
            // key or zero/tare indications.
            switch (keyMode)
            {
                case KeyMode.NotifyOnly:
                    _eventHandlerService.KeyEvent += EventHandlerServiceOnKeyEvent;
                    break;
                case KeyMode.NotifyAndExecute:
                    _eventHandlerService.ZeroTareCommandExecutionEvent += EventHandlerServiceOnZeroTareCommandExecutionEvent;
                    break;
            }
        }

        /// <summary>
        /// Handles a key event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="keyEventArgs">The event arguments that identify the key and the type of event that occurred.</param>
        private void EventHandlerServiceOnKeyEvent(object sender, KeyEventArgs keyEventArgs)
        {
            // KeyEventShouldBeNotified must stay in step with ConvertToKeyId. Any key passed
            // through here that the switch does not map would throw inside the event handler.
            if (_responseSender == null || !KeyEventShouldBeNotified(keyEventArgs.Key))
            {
                return;
            }

            _responseSender(Descriptor.CommandName, CreateKeyPressedEventIndication(keyEventArgs.KeyEvent, ConvertToKeyId(keyEventArgs.Key)));
        }

        /// <summary>
        /// Determines whether [a certain key event shall be notified].
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>
        ///   <c>true</c> if the key event shall be notified, otherwise <c>false</c>.
        /// </returns>
        private static bool KeyEventShouldBeNotified(Key key)
        {
            // The fly-in keys are configurable but deliberately absent from this list. Their
            // presses are never reported.
            return key == Key.Home ||
                   key == Key.Zero ||
                   key == Key.Tare ||
                   key == Key.Standby ||
                   key == Key.AddResult ||
                   key == Key.LightBarrier;
        }

        /// <summary>
        /// Converts the <see cref="Key"/> to a <see cref="KeyId"/>.
        /// </summary>
        /// <param name="key">The key to convert.</param>
        /// <returns>The converted key id.</returns>
        /// <exception cref="System.InvalidOperationException">Key cannot be converted.</exception>
        private static KeyId ConvertToKeyId(Key key)
        {
            switch (key)
            {
                case Key.Standby:
                    return KeyId.Tare;

                case Key.Tare:
                    return KeyId.Tare;

                case Key.Zero:
                    return KeyId.Zero;

                case Key.Home:
                    return KeyId.Home;

                case Key.AddResult:
                    return KeyId.AddResult;

                case Key.LightBarrier:
                    return KeyId.LightBarrier;

                default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Handles a zero or tare command execution event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="commandExecutionEventArgs">The <see cref="CommandExecutionEventArgs"/> instance containing the event data.</param>
        private void EventHandlerServiceOnZeroTareCommandExecutionEvent(object sender, CommandExecutionEventArgs commandExecutionEventArgs)
        {
            if (_responseSender == null || !CommandExecutionEventShouldBeNotified(commandExecutionEventArgs.Key))
            {
                return;
            }

            // As with key events, this filter must cover only the keys that ConvertToFunctionId
            // maps, otherwise the handler throws.
            _responseSender(Descriptor.CommandName, CreateFunctionInvokedIndication(ConvertToFunctionId(commandExecutionEventArgs.Key), commandExecutionEventArgs.CommandExecutionEvent));
        }

        /// <summary>
        /// Determines whether [command execution event shall be notified].
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>
        ///   <c>true</c> if the command execution event shall be notified, otherwise <c>false</c>.
        /// </returns>
        private static bool CommandExecutionEventShouldBeNotified(Key key)
        {
            return key == Key.Zero ||
                   key == Key.Tare;
        }

        /// <summary>
        /// Converts the <see cref="Key"/> to a <see cref="FunctionId"/>.
        /// </summary>
        /// <param name="command">The command to convert.</param>
        /// <returns>The converted command id.</returns>
        private static FunctionId ConvertToFunctionId(Key command)
        {
            switch (command)
            {
                case Key.Tare:
                    return FunctionId.Tare;
                case Key.Zero:
                    return FunctionId.Zero;
                default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Creates the indication for a key event.
        /// </summary>
        /// <param name="keyId">The key id.</param>
        /// <param name="eventId">The event id.</param>
        /// <returns>Key-Pressed event indication.</returns>
        private static string CreateKeyPressedEventIndication(KeyEvent eventId, KeyId keyId)
        {
            // The event character comes first, then the integer value of the KeyId. For example, a
            // released key whose KeyId value is n gives "C n". InvariantCulture keeps the number
            // free of culture-specific formatting.
            return string.Format(CultureInfo.InvariantCulture, "{0} {1}", Convert(eventId), (int)keyId);
        }

        /// <summary>
        /// Converts the <see cref="KeyEvent"/> to a <see cref="char"/>.
        /// </summary>
        /// <param name="eventId">The event to convert.</param>
        /// <returns>
        /// The converted event id.
        /// </returns>
        private static char Convert(KeyEvent eventId)
        {
            switch (eventId)
            {
                case KeyEvent.Released:
                    return KeyReleasedEventId;
                case KeyEvent.LongPress:
                    return KeyLongPressEventId;
                default:
                    throw new InvalidOperationException("Invalid eventId.");
            }
        }

        /// <summary>
        /// Creates the indication for a function execution event.
        /// </summary>
        /// <param name="functionId">The function id.</param>
        /// <param name="executionEvent">The event id.</param>
        /// <returns>Function-Executed event indication.</returns>
        private static string CreateFunctionInvokedIndication(FunctionId functionId, CommandExecutionEvent executionEvent)
        {
            string eventId;
            switch (executionEvent)
            {
                case CommandExecutionEvent.Started:
                    eventId = "B";
                    break;
                case CommandExecutionEvent.Terminated:
                    eventId = "A";
                    break;
                case CommandExecutionEvent.Failed:
                    eventId = "I";
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(executionEvent));
            }

            // For example, a tare that has started gives "B" followed by a space and the integer
            // value of FunctionId.Tare.
            return string.Format(CultureInfo.InvariantCulture, "{0} {1}", eventId, (int)functionId);
        }

        /// <summary>
        /// Immediately stops ongoing processing, resets the key control mode if it has been changed by this action and
        /// then calls the cancel completed callback.
        /// </summary>
        /// <param name="cancelCompletedCallback">The cancel completed callback handler.</param>
        public void RequestCancel(Action cancelCompletedCallback)
        {
            // The reset runs before the callback, so the caller is only told of completion once
            // the default mode has been restored or its restoration attempted. A null callback
            // would throw after the reset.
            ResetKeyControlModeIfApplied();
            cancelCompletedCallback();
        }

        #region setback of applied key control mode

        /// <summary>
        /// Sets back the applied key control mode if it is different from the standard mode <see cref="KeyControlMode.ExecutionWithoutIndication"/>.
        /// </summary>
        private void ResetKeyControlModeIfApplied()
        {
            // Nothing happens if no mode was ever applied, if the default was already reset, or if
            // the default mode was explicitly set. Standby and cancel therefore do not touch keys
            // that are already in the default mode.
            if (_appliedKeyControlMode.HasValue && (_appliedKeyControlMode != KeyControlMode.ExecutionWithoutIndication))
            {
                SetKeyControlMode(KeyControlMode.ExecutionWithoutIndication);
                // The field is cleared whatever SetKeyControlMode returned. A failed reset is not
                // retried by a later standby or cancel.
                _appliedKeyControlMode = null;
            }
        }

        #endregion

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            // _disposed is set only on this path, so a call with disposing false changes nothing
            // and a later Dispose() still unsubscribes. Disposing removes the handlers but does
            // not restore the default key mode; only standby and cancel do that.
            if (disposing)
            {
                _disposed = true;
                _standbyService.Standby -= StandbyServiceOnStandby;
                UnregisterAllEvents();
            }
        }
    }
}
