/*
 * Base class for switch peripherals that turns a hardware input into a key command. A derived
 * class assigns InputDevice, whose setter wires the device's InputSet event to this switch. When
 * the device reports a press, the handler hands Execute to the blockable business worker; Execute
 * reads the configured Action and sends the matching Key to the command service with
 * RequestSource.Switch. Action and the USB identity (vendor, product, serial) are read from and
 * written to the PeripheralEntity.
 */
using System;
using log4net;
using PRIRONOR.DaVinci.BusinessLogic.CommandExecution;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.DigitalIO;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.Switches
{
    /// <summary>
    /// Encapsulates the hardware switches on the system.
    /// </summary>
    public abstract class Switch : Peripheral, ISwitch
    {
        #region private fields

        private static readonly ILog Logger = LogManager.GetLogger(typeof(Switch));
        /// <summary>
        /// Stays null until a derived class assigns InputDevice; change it only through that setter
        /// so the event subscription stays in step with the field.
        /// </summary>
        private IDigitalInputDevice _inputDevice;        
        private readonly IWorker _blockableBusinessWorker;
        private readonly ICommandService _commandService;
        private readonly IDigitalIODeviceFactory _digitalIODeviceFactory;

        #endregion 
        
        #region internal ctor
        /// <inheritdoc />
        internal Switch(PeripheralEntity entity, ICommandService commandService, IWorker blockableBusinessWorker, IDigitalIODeviceFactory digitalIODeviceFactory)
            : base(entity)
        {
            // Each dependency passes through ParameterHelper.ThrowIfNull before it is stored in a
            // readonly field.
            _digitalIODeviceFactory = ParameterHelper.ThrowIfNull(digitalIODeviceFactory, "digitalIODeviceFactory");
            _commandService = ParameterHelper.ThrowIfNull(commandService, "commandService");
            _blockableBusinessWorker = ParameterHelper.ThrowIfNull(blockableBusinessWorker, "blockableBusinessWorker");
        }
        
        #endregion 

        #region protected members

        protected IDigitalIODeviceFactory DigitalIODeviceFactory
        {
            get { return _digitalIODeviceFactory; }
        }
        
        /// <summary>
        /// The hardware which is instantiated by the derived swicth class.
        /// </summary>
        protected IDigitalInputDevice InputDevice
        {
            get { return _inputDevice; }
            set
            {
                // Assigning the device that is already set returns early, so the handler is never
                // subscribed twice to the same device.
                if (value == _inputDevice)
                {
                    return;
                }

                // The old device is unsubscribed before it is replaced, so its presses stop
                // reaching this switch; assigning null just detaches.
                if (_inputDevice != null)
                {
                    _inputDevice.InputSet -= InputDeviceInputSet;
                }

                _inputDevice = value;

                if (_inputDevice != null)
                {
                    _inputDevice.InputSet += InputDeviceInputSet;
                }
            }
        }

        #endregion 

        #region propertys

        /// <summary>
        /// The switch action is stored persistent in the database.
        /// </summary>
        public SwitchAction Action
        {
            // When the entity has no stored action, default(int), which is 0, is cast to
            // SwitchAction.
            get { return (SwitchAction) (Entity.SwitchAction ?? default(int)); }
            set
            {
                // The comparison goes through the getter, so a null stored action and the value 0
                // count as equal and cause no write or RegisterChange.
                var oldValue = Action;
                if (value == oldValue)
                {
                    return;
                }

                Entity.SwitchAction = (int) value;
                RegisterChange("Action", oldValue, value);
            }
        }

        public int VendorId
        {
            // int.MinValue is returned when no vendor id is stored, so it can be told apart from a
            // stored 0.
            get { return Entity.UsbVendorId ?? int.MinValue; }
            private set
            {              
                // The HasValue check is needed because GetValueOrDefault returns 0 for null:
                // setting 0 on an entity with no vendor id would otherwise be skipped. With it,
                // null becomes 0 and a property change is raised.
                if(value != Entity.UsbVendorId.GetValueOrDefault() || !Entity.UsbVendorId.HasValue)
                {
                    Entity.UsbVendorId = value;
                    OnPropertyChanged("VendorId");
                } 
            }
        }

        public int ProductId
        {
            get { return Entity.UsbProductId ?? int.MinValue; }
            private set
            {
                // Same rule as VendorId: a null product id is always overwritten, even by 0.
                if (value != Entity.UsbProductId.GetValueOrDefault() || !Entity.UsbProductId.HasValue)
                {
                    Entity.UsbProductId = value;
                    OnPropertyChanged("ProductId");
                }
            }
        }

        public string SerialNumber
        {
           get { return Entity.UsbSerialNumber; }
            private set
            {
                // Plain string comparison, so null to null makes no change, while null to empty
                // does.
                if (value != Entity.UsbSerialNumber)
                {
                    Entity.UsbSerialNumber = value;
                    OnPropertyChanged("SerialNumber");
                }
            }
        }

        #endregion

        #region action execution

        /// <summary>
        /// Execute the defined action for a pushed switch.
        /// </summary>
        protected virtual void Execute()
        {
            Logger.InfoFormat("Executing action '{0}'...", Action);
            // Action values other than these four are only logged and send no command.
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

        #endregion

        #region protected methodss

        /// <summary>
        /// Starts the process for a Tare
        /// </summary>
        protected virtual void StartTare()
        {
            ExecuteKeyCommandRequest(Key.Tare);
        }

        /// <summary>
        /// Starts the process for a Zero 
        /// </summary>
        protected virtual void StartZero()
        {
            ExecuteKeyCommandRequest(Key.Zero);
        }


        /// <summary>
        /// Starts the process for the door automation
        /// </summary>
        protected virtual void StartDoorAutomation()
        {
            ExecuteKeyCommandRequest(Key.Door);
        }


        protected virtual void StartAddResult()
        {
            ExecuteKeyCommandRequest(Key.AddResult);
        }


        /// <summary>
        /// The command request (Key) is transfered to the CommandService on RequestSource Switch.
        /// </summary>
        /// <param name="key">command request</param>
        protected void ExecuteKeyCommandRequest(Key key)
        {
            // Every key sent from a switch is tagged RequestSource.Switch.
            _commandService.Execute(key, RequestSource.Switch);
        }

        /// <summary>
        /// The processing of the input 'set' is passed to the _blockableBusinessWorker.
        /// </summary>
        protected virtual void OnInputSet() 
        {
            // Execute runs as a task on the worker instead of on the device's event thread, and it
            // reads Action when the task runs, not when the press happens.
            _blockableBusinessWorker.DoTask(() => Execute());
        }

        /// <summary>
        /// Is raised if _inputDevice is set when the hardware evalutes a switch press.
        /// </summary>
        private void InputDeviceInputSet(object sender, DigitalInputDeviceEventArgs args)
        {
            Logger.DebugFormat("InputDeviceInputSet of device {0} with id {1}.", args.DeviceType, args.DeviceId);
            // The press goes through the virtual OnInputSet, so a derived class can change how
            // presses are dispatched.
            OnInputSet();
        }

        #endregion
    }
}
