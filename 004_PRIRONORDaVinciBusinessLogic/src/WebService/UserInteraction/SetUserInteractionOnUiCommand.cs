/*
 * Turns execution on or off for the available, configurable keys while keeping each key's
 * notification setting. Execute passes the request flag to UpdateExecutionKeyModes, which picks
 * two target modes and moves each filtered key to one of them by whether its current mode
 * notifies. All reads and writes go through the injected IKeyConfigurator. The response reports
 * Success whenever no exception escapes.
 */
using System;
using System.Linq;

using log4net;
using PRIRONOR.DaVinci.BusinessLogic.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.WebServiceContracts.UserInteraction;

using StringHelper = PRIRONOR.Spectra.BaseFramework.StringHelper;
using PRIRONOR.DaVinci.Base.Helpers;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.UserInteraction
{
    class SetUserInteractionOnUiCommand : SyncCommand<SetUserInteractionOnUiRequest, SetUserInteractionOnUiResponse>
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(RedirectUiKeyPressEventsAsyncCommand));

        private readonly IKeyConfigurator _keyConfigurator;

        public SetUserInteractionOnUiCommand(IKeyConfigurator keyConfigurator)
        {
            _keyConfigurator = keyConfigurator;
        }

        public override SetUserInteractionOnUiResponse Execute(SetUserInteractionOnUiRequest request)
        {
            UpdateExecutionKeyModes(request.EnableUserInteractionOnUi);

            return new SetUserInteractionOnUiResponse { Outcome = WebServiceContracts.Responses.Outcome.Success};
        }

        /// <summary>
        /// The notify half of each mode is kept and only the execute half follows enableExecution.
        /// Example: with true, a NotifyOnly key becomes NotifyAndExecute and a Disabled key becomes
        /// ExecuteOnly; with false, NotifyAndExecute becomes NotifyOnly and ExecuteOnly becomes
        /// Disabled.
        /// </summary>
        private void UpdateExecutionKeyModes(bool enableExecution)
        {	
            KeyMode modeWhenNotifying;
            KeyMode modeWhenNotNotifying;
            if (enableExecution)
            {
                Logger.Info("Enabling execution for all keys.");
                modeWhenNotifying = KeyMode.NotifyAndExecute;
                modeWhenNotNotifying = KeyMode.ExecuteOnly;
            }
            else
            {
                Logger.Info("Disabling execution for all keys.");
                modeWhenNotifying = KeyMode.NotifyOnly;
                modeWhenNotNotifying = KeyMode.Disabled;
            }

            // The query is deferred, so the availability and configurability checks run key by key
            // during the foreach, interleaved with the reads and writes.
            var configurableKeys = 
				from entity in EnumHelper.GetValues<Key>()
				where IsKeyConfigurable(entity)
				select entity;

            foreach (Key key in configurableKeys)
            {
                var keyMode = _keyConfigurator.GetKeyMode(key);
                KeyMode modeToSet;
                switch (keyMode)
                {
                    case KeyMode.Disabled:
                    case KeyMode.ExecuteOnly:
                        modeToSet = modeWhenNotNotifying;
                        break;
                    case KeyMode.NotifyAndExecute:
                    case KeyMode.NotifyOnly:
                        modeToSet = modeWhenNotifying;
                        break;
                    // A mode outside the four handled ones aborts the loop, and keys enumerated
                    // before it keep their new modes.
                    default:
                        throw new ArgumentOutOfRangeException("keyMode", StringHelper.Format("Key mode '{0}' is not supported.", keyMode));
                }

                _keyConfigurator.SetKeyMode(key, modeToSet);
            }
        }

        private bool IsKeyConfigurable(Key key)
        {
            // && short-circuits, so IsConfigurable is asked only about keys that IsAvailable
            // accepts.
            bool isKeyConfigurable = _keyConfigurator.IsAvailable(key) && _keyConfigurator.IsConfigurable(key);
            return isKeyConfigurable;
        }
    }
}
