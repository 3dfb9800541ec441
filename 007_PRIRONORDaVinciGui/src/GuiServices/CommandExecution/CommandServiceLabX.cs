using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.Gui.GuiServices.LabX;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Gui.GuiServices.CommandExecution
{
    using PRIRONOR.DaVinci.BusinessLogic.Inactivity;

    using log4net;

    /// <summary>
    ///     logic for DaVinci-LabX remote connected mode.
    /// </summary>
    public class CommandServiceLabX : CommandServiceStandalone
    {
        /// <summary>
        /// Hides the base logger so entries from this class's own methods carry its name.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(CommandServiceLabX));

        private ILabXGuiNotifier _labXGuiNotifier;

        private IStandbyService _standbyService;

        private ILabXAddResultHandler _addResultHandler;

        /// <summary>
        /// Set by OnHandleAddResult. IsNotificationEnabled reads it right after execution to
        /// suppress the generic AddResult notification.
        /// </summary>
        private bool _isAddResultHandled;

        /// <summary>
        ///     Configures RemoteMode specific dependencies.
        /// </summary>
        protected override void ConfigureSpecificDependencies()
        {
            base.ConfigureSpecificDependencies();

            this._labXGuiNotifier = ServiceLocator.Default.GetInstance<ILabXGuiNotifier>();
            this._standbyService = ServiceLocator.Default.GetInstance<IStandbyService>();
            this._addResultHandler = ServiceLocator.Default.GetInstance<ILabXAddResultHandler>();
        }

        /// <summary>
        ///     Gets the name of the KeyConfigurator used within the CommandServiceLabX.
        /// </summary>
        protected override string KeyConfiguratorName
        {
            get
            {
                return "KeyConfiguratorLabX";
            }
        }

        /// <summary>
        ///     Tests if the execution should be performed.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>True if the execution should be performed. Otherwise false.</returns>
        protected override bool IsExecutionEnabled(Key key)
        {
            // Standby is suppressed while already in standby, and power-on is suppressed while not
            // in standby, so the key never requests the current state.
            if (this.SuppressPowerStandbyKey(key))
            {
                return false;
            }

            return base.IsExecutionEnabled(key);
        }

        protected override bool IsNotificationEnabled(Key key)
        {
            if (this.SuppressPowerStandbyKey(key))
            {
                return false;
            }

            // The AddResult handler answers LabX itself, so a hard-key notification would
            // duplicate it. The flag comes from the OnHandleAddResult call made just before in
            // Execute.
            if (this.IsAddResultHandled(key))
            {
                return false;
            }

            return base.IsNotificationEnabled(key);
        }

        /// <summary>
        ///     Checks if a key that results in a execution or notification is handled by a LabX NOTIFY command.
        ///     This is mainly the case for AddResult or Door keys.
        ///     For instane if an AddResult is handled by a LabXAddResult notification then DaVinci shall not only execute the key but must comply with the awaited answers.
        /// </summary>
        /// <param name="key">The key which should be executed or notified.</param>
        /// <returns>True if the key is handled otherwise false.</returns>
        private bool IsAddResultHandled(Key key)
        {
            // Requires execution to be enabled, so a stale flag from an earlier press is ignored
            // when this press was not executed.
            return key == Key.AddResult
                && this.IsExecutionEnabled(Key.AddResult)
                && this._isAddResultHandled;
        }

        private bool SuppressPowerStandbyKey(Key key)
        {
            switch (key)
            {
                case Key.Standby:
                    return this._standbyService.IsStandbyActive;
                case Key.PowerOn:
                    return !this._standbyService.IsStandbyActive;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Sends <see cref="HardKeyNotification"/> action for given key.
        /// </summary>
        /// <param name="key">The Key instance the message should be send for.</param>
        protected override void OnNotify(Key key)
        {
            // Both power keys are sent as ManualStandby and therefore as SoftPower.
            key = MapToLabXCommand(key);
            this.Notify(key);
        }

        /// <summary>
        /// Intentionally empty: LabX receives no Zero or Tare completion events, and the overridden
        /// Tare and Zero handlers never report a result.
        /// </summary>
        protected override void OnNotifyCommandTermination(Key key, bool successful)
        {
        }

        /// <summary>
        /// There is no difference in LabX between Manual Power and Standby key, therefore map this key to Standby key.
        /// </summary>
        /// <param name="key">The key to map.</param>
        /// <returns>The mapped key value.</returns>
        private static Key MapToLabXCommand(Key key)
        {
            return key == Key.PowerOn ? Key.Standby : key;
        }

        private void Notify(Key key)
        {
            // After mapping, only ManualStandby reaches this point. The current standby state is
            // sent before the hard-key event.
            if (key == Key.PowerOn || key == Key.Standby)
            {
                this._labXGuiNotifier.SendStandbyStateChangedNotification(this._standbyService.IsStandbyActive);
            }

            this._labXGuiNotifier.SendHardKeyNotification(new HardKeyNotification
                                                              {
                                                                  HardKey = ToLabXHardKey(key)
                                                              });
        }

        /// <summary>
        /// Maps a DaVinci key to a LabX hard key.
        /// </summary>
        /// <param name="key">The key to map.</param>
        /// <returns>The mapped key value.</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">The specified key cannot be mapped to a LabX hard key.</exception>
        private static HardKey ToLabXHardKey(Key key)
        {
            switch (key)
            {
                case Key.PowerOn:
                case Key.Standby:
                    return HardKey.SoftPower;
                case Key.Tare:
                    return HardKey.Tare;
                case Key.Zero:
                    return HardKey.Zero;
                case Key.Home:
                    return HardKey.Home;
                case Key.DoorLeft:
                case Key.DoorRight:
                case Key.WeighingChamberDoor:
                case Key.AltDoor:
                    return HardKey.Door;
                case Key.AddResult:
                    return HardKey.AddResult;
                default:
                    // Fly-in keys have no LabX equivalent. They must be kept out of notification
                    // by the LabX key mode, or this will throw.
                    throw new System.ArgumentOutOfRangeException("key", "The key " + key + " cannot be notified by LabX.");
            }
        }

        /// <summary>
        /// Kbd_F3 key handler for daVinci-connected mode.
        /// </summary>
        protected override void OnHandleRightFlyIn()
        {
            // In connected mode the right panel rests at Hidden; from LowDetail the key closes it.
            if (this.FlyInGuiService.RightFlyInState == RightFlyInState.Hidden)
            {
                if (!ServiceLocator.Default.GetInstance<PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard.IKeyboardService>().HideAnyKeyboard(
                    ServiceLocator.Default.GetInstance<BusinessLogic.Application.IDaVinciApplication>().OperationState != BusinessLogic.Application.OperationState.Busy))
                {
                    return;
                }

                this.HideAllFlyIns();
                this.FlyInGuiService.RightFlyInState = RightFlyInState.HighDetail;
            }
            else
            {
                this.HideAllFlyIns();
            }
        }

        /// <summary>
        /// Hides the base method of the same name rather than overriding it. The base fly-in
        /// handlers still call the base version, which leaves the right panel at LowDetail.
        /// </summary>
        private void HideAllFlyIns()
        {
            this.FlyInGuiService.TopFlyInState = FlyInState.Hidden;
            this.FlyInGuiService.LeftFlyInState = FlyInState.Hidden;
            this.FlyInGuiService.RightFlyInState = RightFlyInState.Hidden;
        }

        /// <summary>
        /// Kbd_F11 key handler for daVinci-connected mode.
        /// </summary>
        protected override void OnHandleAddResult()
        {
            // The result is remembered so IsNotificationEnabled can suppress the duplicate
            // hard-key notification for this press.
            this._isAddResultHandled = this._addResultHandler.Handle();
        }

        /// <summary>
        /// Kbd_F5 key handler for daVinci-connected mode.
        /// </summary>
        protected override void OnHandleStandby()
        {
            Log.Debug("Empty implementation for Power key in LabX Connected mode.");
        }

        /// <summary>
        /// Kbd_F6 key handler for daVinci-connected mode.
        /// </summary>
        protected override void OnHandlePowerOn()
        {
            Log.Debug("Empty implementation for Power key in LabX Connected mode.");
        }

        /// <summary>
        /// Kbd_F12 key handler for daVinci-connected mode.
        /// </summary>
        protected override void OnHandleHome()
        {
            Log.Debug("Empty implementation for Home key in LabX Connected mode.");
        }

        /// <summary>
        /// Kbd_F7 key handler for daVinci-connected mode.
        /// </summary>
        protected override void OnHandleTare()
        {
            Log.Debug("Empty implementation for Tare key in LabX Connected mode.");
        }

        /// <summary>
        /// Kbd_F8 key handler for daVinci-connected mode.
        /// </summary>
        protected override void OnHandleZero()
        {
            Log.Debug("Empty implementation for Zero key in LabX Connected mode.");
        }
    }
}
