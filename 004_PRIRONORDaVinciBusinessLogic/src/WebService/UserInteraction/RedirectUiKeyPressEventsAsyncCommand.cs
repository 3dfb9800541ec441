/*
 * Runs the asynchronous web service command that forwards hardware key presses to the client as
 * notifications. Execute switches each available and configurable key into a notifying mode and
 * subscribes to the key event service; Cancel unsubscribes and switches those keys back out of the
 * notifying modes. While subscribed, each key event is filtered against a fixed list, converted to
 * a contract KeyId and sent as a RedirectUiKeyPressEventsAsyncNotification. The key modes are held
 * by the IKeyConfigurator passed in, so the changes made by Execute stay visible to other users of
 * that configurator until Cancel runs.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.WebService.UserInteraction
{
    using System;
    using System.Linq;
    using log4net;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.BusinessLogic.CommandExecution;
    using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
    using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
    using PRIRONOR.DaVinci.BusinessLogic.WebService.Notification;
    using PRIRONOR.DaVinci.WebServiceContracts.Notification;
    using PRIRONOR.DaVinci.WebServiceContracts.Responses;
    using PRIRONOR.DaVinci.WebServiceContracts.UserInteraction;

    internal class RedirectUiKeyPressEventsAsyncCommand : AsyncCommand<RedirectUiKeyPressEventsAsyncRequest, RedirectUiKeyPressEventsAsyncResponse, AsynchronousNotification>
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(RedirectUiKeyPressEventsAsyncCommand));

        private readonly IKeyConfigurator _keyConfigurator;
        private readonly IKeyEventHandlerService _eventHandlerService;

        public RedirectUiKeyPressEventsAsyncCommand(IKeyConfigurator keyConfigurator, IKeyEventHandlerService eventHandlerService)
        {
            _keyConfigurator = keyConfigurator;
            _eventHandlerService = eventHandlerService;
        }

        // Instructs the device interfaces of the requested keys to send a notification.
        protected override RedirectUiKeyPressEventsAsyncResponse Execute(RedirectUiKeyPressEventsAsyncRequest request, INotificationProducer notificationProducer)
        {
            // Unsubscribing first keeps a repeated Execute on the same instance from attaching the
            // handler twice, which would send each key press twice.
            UnregisterEvent();
            // If a key reports an unsupported mode, this call throws before RegisterEvent, so no
            // handler is attached, while keys switched earlier in the loop keep their new mode.
            EnableNotificationKeyMode();
            RegisterEvent();

            return new RedirectUiKeyPressEventsAsyncResponse { Outcome = Outcome.Success };
        }

        // Enables the notifications for keys which are configurable using the IKeyConfigurator.
        private void EnableNotificationKeyMode()
        {
            Logger.Info("Enabling notifications for all keys.");

            // Only keys that the configurator reports as both available and configurable are
            // touched; every other Key value keeps whatever mode it had.
            var keys = EnumHelper.GetValues<Key>()
                .Where(IsKeyConfigurable);

            foreach (var key in keys)
            {
                var keyMode = _keyConfigurator.GetKeyMode(key);

                KeyMode notificationMode;
                // Notification is added and execution kept: Disabled becomes NotifyOnly,
                // ExecuteOnly becomes NotifyAndExecute, and keys already notifying keep their
                // mode.
                switch (keyMode)
                {
                    case KeyMode.Disabled:
                    case KeyMode.NotifyOnly:
                        notificationMode = KeyMode.NotifyOnly;
                        break;

                    case KeyMode.NotifyAndExecute:
                    case KeyMode.ExecuteOnly:
                        notificationMode = KeyMode.NotifyAndExecute;
                        break;

                    default:
                        throw new ArgumentOutOfRangeException("keyMode", StringHelper.Format("Key mode '{0}' is not supported.", keyMode));
                }

                _keyConfigurator.SetKeyMode(key, notificationMode);
            }
        }

        private bool IsKeyConfigurable(Key key)
        {
            // With short-circuit evaluation, IsConfigurable is asked only for keys that
            // IsAvailable accepts.
            var keyConfigurable = _keyConfigurator.IsAvailable(key) && _keyConfigurator.IsConfigurable(key);

            return keyConfigurable;
        }

        /// <summary>
        /// This methods removes and deactivates the key notifications.
        /// </summary>
        protected override bool Cancel()
        {
            // From this point key events no longer reach this command, even if resetting a key
            // mode below throws.
            UnregisterEvent();
            DisableNotificationKeyMode();

            // True is returned whenever the method completes; an exception from
            // DisableNotificationKeyMode propagates instead of producing false.
            return true;
        }

        // Disables the notifications for keys which are configurable using the IKeyConfigurator.
        private void DisableNotificationKeyMode()
        {
            Logger.Info("Disabling notifications for all keys.");

            var keys = EnumHelper.GetValues<Key>()
                .Where(IsKeyConfigurable);

            foreach (var key in keys)
            {
                var keyMode = _keyConfigurator.GetKeyMode(key);
                KeyMode applicationMode;
                // Inverse of the enable mapping: notification is removed and execution kept.
                // Worked case: a key at ExecuteOnly goes to NotifyAndExecute on Execute and back
                // to ExecuteOnly here, while a key that was already NotifyOnly before Execute ends
                // up Disabled.
                switch (keyMode)
                {
                    case KeyMode.Disabled:
                    case KeyMode.NotifyOnly:
                        applicationMode = KeyMode.Disabled;
                        break;

                    case KeyMode.NotifyAndExecute:
                    case KeyMode.ExecuteOnly:
                        applicationMode = KeyMode.ExecuteOnly;
                        break;

                    default:
                        throw new ArgumentOutOfRangeException("keyMode", StringHelper.Format("Key mode '{0}' is not supported.", keyMode));
                }

                _keyConfigurator.SetKeyMode(key, applicationMode);
            }
        }

        /// <summary>
        /// Remove the key press event handler. 
        /// </summary>
        private void UnregisterEvent()
        {
            _eventHandlerService.KeyEvent -= EventHandlerServiceOnKeyEvent;
        }

        /// <summary>
        /// Register for the key press event.
        /// </summary>
        private void RegisterEvent()
        {
            _eventHandlerService.KeyEvent += EventHandlerServiceOnKeyEvent;
        }

        /// <summary>
        /// Handles the keyboard/keypad key events.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="keyEventArgs">Key event arguments.</param>
        private void EventHandlerServiceOnKeyEvent(object sender, KeyEventArgs keyEventArgs)
        {            
            // PowerOn is the only key with a ToContract case that this filter rejects, so presses
            // of it are dropped here.
            if (!ShouldKeyEventBeNotified(keyEventArgs.Key))
            {
                return;
            }

            // Conversion runs only after filtering, so ToContract receives only keys it has a case
            // for and does not throw here.
            SendKeyEventNotification(keyEventArgs.Key.ToContract());
        }

        /// <summary>
        /// Create notification and send it to the client.
        /// </summary>
        /// <param name="keyId">Key id to pass to the notification.</param>
        private void SendKeyEventNotification(KeyId keyId)
        {
            var notification = new RedirectUiKeyPressEventsAsyncNotification { KeyId = keyId };

            SendNotification(notification, false);
        }

        private static bool ShouldKeyEventBeNotified(Key key)
        {
            // Nine keys pass; the list must stay within the keys ToContract handles, or the
            // handler would throw during conversion.
            return key == Key.Home
                   || key == Key.Zero
                   || key == Key.Tare
                   || key == Key.Standby
                   || key == Key.AddResult
                   || key == Key.DoorLeft
                   || key == Key.DoorRight
                   || key == Key.Door
                   || key == Key.LightBarrier;
        }
    }
}
