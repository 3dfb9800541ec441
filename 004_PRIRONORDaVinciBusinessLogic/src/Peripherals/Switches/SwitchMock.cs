/*
 * Puts a USB switch peripheral in the weighing application's business logic without touching
 * hardware. Attach state only flips a flag. Execute reads the stored switch action and sends the
 * matching key to the injected command service, marked as coming from a switch. Action and the USB
 * identity values are read from and written to the peripheral's database entity.
 */
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.DaVinci.BusinessLogic.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Switches;
using PRIRONOR.DaVinci.Database;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.Switches
{
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly",
         Justification = "It is only a Mock and not used in the Application")]
    public class SwitchMock : Peripheral, ISwitch
    {
        /// <summary>
        /// Injected command service that receives every key this switch produces; the constructor
        /// throws if it is null.
        /// </summary>
        private readonly ICommandService _commandService;

        public SwitchMock(PeripheralEntity entity, ICommandService commandService)
            : base(entity)
        {
            _commandService = commandService.ThrowIfNull("commandService");
        }

        public SwitchAction Action
        {
            get
            {
                // A null SwitchAction in the entity maps to the enum value 0, so an unconfigured
                // switch still has a defined action.
                return (SwitchAction)(Entity.SwitchAction ??  0);
            }
            set
            {
                SwitchAction oldAction = Action;
                // Writes the entity and registers a change only when the value really differs, so
                // setting the same action again records nothing.
                if (value != oldAction)
                {
                    Entity.SwitchAction = (int)value;
                    RegisterChange("Action", oldAction, value);
                }
            }
        }

        public override bool Reconnect()
        {
            // Sets the flag directly and always reports success; this override does not call
            // OnReconnect.
            IsAttached = true;
            return true;
        }

        public override void Disconnect()
        {
            IsAttached = false;
        }

        protected override bool OnReconnect()
        {
            return true;
        }

        protected override void OnDisconnect()
        {
        }

        public void Execute()
        {
            // Only the four listed actions send a key; any other action value makes Execute do
            // nothing.
            switch (Action)
            {
                case SwitchAction.Zero:
                    StartZero();
                    break;
                case SwitchAction.Tare:
                    StartTare();
                    break;
                case SwitchAction.AddResult:
                    StartAddResult();
                    break;
                case SwitchAction.Door:
                    StartDoorAutomation();
                    break;
            }
        }

        protected virtual void StartTare()
        {
            ExecuteKeyOnCommandService(Key.Tare);
        }

        protected virtual void StartZero()
        {
            ExecuteKeyOnCommandService(Key.Zero);
        }

        protected virtual void StartDoorAutomation()
        {
            ExecuteKeyOnCommandService(Key.Door);
        }

        protected virtual void StartAddResult()
        {
            ExecuteKeyOnCommandService(Key.AddResult);
        }

        /// <summary>
        /// Every switch key goes through here, tagged with RequestSource.Switch, so the command
        /// service can tell it apart from other request sources.
        /// </summary>
        protected void ExecuteKeyOnCommandService(Key key)
        {
            _commandService.Execute(key, RequestSource.Switch);
        }

        #region IUsbPeripheral Members

        public int ProductId
        {
            // int.MinValue stands for an unset USB id here and in VendorId.
            get { return Entity.UsbProductId ?? int.MinValue; }
        }

        public string SerialNumber
        {
            get { return Entity.UsbSerialNumber; }
        }

        public int VendorId
        {
            get { return Entity.UsbVendorId ?? int.MinValue; }
        }

        #endregion
    }
}
