/*
 * Connects a pass-through peripheral to LabX. SendCommand forwards a text command to the first
 * IPassThroughDevice the peripheral manager lists, and the device's MessageSent and
 * MessageReceived events come back as LabX device notifications. The device is chosen in Activate
 * and again on each Peripherals change, and Deactivate clears it, so SendCommand fails until
 * Activate has run. Each notification is queued on the business worker instead of being sent from
 * inside the device's event handler. The PassThroughDevice setter is the single place where device
 * event subscriptions move between instances.
 */
using System;
using System.ComponentModel;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.PassThrough;
using PRIRONOR.DaVinci.Devices.Peripherals;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.PeripheralService
{
    internal class LabXPassThroughService : IActivatableService, IDisposable
    {
        #region Fields

        private static readonly ILog Log = LogManager.GetLogger(typeof (LabXPassThroughService));

        private readonly IPeripheralManager _peripheralManager;
        private IPassThroughDevice _activePassThroughDevice;
        private readonly IWorker _businessWorker;
        private readonly ILabXPeripheralNotifier _labXPeripheralNotifier;

        #endregion

        #region Constructors

        public LabXPassThroughService(IPeripheralManager peripheralManager, IWorker businessWorker, ILabXPeripheralNotifier labXPeripheralNotifier)
        {
            _peripheralManager = ParameterHelper.ThrowIfNull(peripheralManager, "peripheralManager");
            _businessWorker = ParameterHelper.ThrowIfNull(businessWorker, "businessWorker");
            _labXPeripheralNotifier = ParameterHelper.ThrowIfNull(labXPeripheralNotifier, "labXPeripheralNotifier");
        }

        #endregion

        #region Methods

        public void SendCommand(string command)
        {
            // A device counts as usable only if it is present, attached and enabled; otherwise the
            // error is logged and PlugAndPlayDeviceException is thrown to the caller.
            if (PassThroughDevice == null || !PassThroughDevice.IsAttached || !PassThroughDevice.IsEnabled)
            {
                Log.Error("No passthrough device is available.");
                throw new PlugAndPlayDeviceException();
            }
            PassThroughDevice.SendToDevice(command);               
        }

        public void Activate()
        {
            // Because the subscription comes before the first lookup, a peripheral list change
            // that lands between the two still triggers a lookup.
            _peripheralManager.PropertyChanged += HandlePeripheralManagerOnPropertyChanged;
            PassThroughDevice = GetPassThroughDevice();
        }

        public void Deactivate()
        {
            // Clearing the device through the setter detaches its message events before the
            // manager subscription is removed.
            PassThroughDevice = null;
            _peripheralManager.PropertyChanged -= HandlePeripheralManagerOnPropertyChanged;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private IPassThroughDevice GetPassThroughDevice()
        {
            // Returns null when no pass-through device is listed; the setter and the attach and
            // detach helpers accept that.
            return _peripheralManager.Peripherals.OfType<IPassThroughDevice>().FirstOrDefault();
        }

        private void AttachEvents(IPassThroughDevice passThroughDevice)
        {
            // Null is allowed so the setter can pass an empty old or new device without its own
            // checks.
            if (passThroughDevice != null)
            {
                passThroughDevice.MessageSent += OnPassThroughDeviceMessageSent;
                passThroughDevice.MessageReceived += OnPassThroughDeviceMessageReceived;
            }
        }

        private void DetachEvents(IPassThroughDevice passThroughDevice)
        {
            if (passThroughDevice != null)
            {
                passThroughDevice.MessageSent -= OnPassThroughDeviceMessageSent;
                passThroughDevice.MessageReceived -= OnPassThroughDeviceMessageReceived;
            }
        }

        private void OnPassThroughDeviceMessageSent(object sender,
            MessageSentEventArgs messageSentEventArgs)
        {
            // Maps the send outcome to two LabX states: SendOk gives SuccessfullySent, while
            // SendNotOk and SendTimeout both give SendingOfStringFailed.
            switch (messageSentEventArgs.MessageSentEvent)
            {
                case MessageSentEvent.SendOk:
                    SendDeviceNotification(StringToDeviceStatus.SuccessfullySent);
                    break;
                case MessageSentEvent.SendNotOk:
                case MessageSentEvent.SendTimeout:
                    SendDeviceNotification(StringToDeviceStatus.SendingOfStringFailed);
                    break;
                // Any other value is rejected with InvalidOperationException, which is raised
                // inside the device's event handler.
                default:                   
                    throw new InvalidOperationException("No valid message sent event was received.");
            }
        }

        private void SendDeviceNotification(StringToDeviceStatus stringToDeviceStatus)
        {
            // Only the status value is captured, so the queued task does not hold on to the event
            // arguments.
            _businessWorker.DoTask(() =>
                {                    
                    _labXPeripheralNotifier.SendDeviceNotification(new DeviceNotification
                        {StringToDeviceStatus = stringToDeviceStatus});
                });
        }

        private void OnPassThroughDeviceMessageReceived(object sender, MessageReceivedEventArgs e)
        {
            // The lambda captures the event arguments, so MessageLine is read when the worker runs
            // the task rather than when the event fires.
            _businessWorker.DoTask(
                () => _labXPeripheralNotifier.SendTextDeviceNotification(new TextDeviceNotification
                    {
                        StringFromDevice = e.MessageLine
                    }));
        }

        private void HandlePeripheralManagerOnPropertyChanged(object sender, PropertyChangedEventArgs eventArgs)
        {
            // Only a change reported for the Peripherals list triggers a new lookup of the first
            // pass-through device.
            if (eventArgs.IsPropertyNotified("Peripherals"))
            {
                PassThroughDevice = GetPassThroughDevice();
            }
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Deactivate both drops the device events and unsubscribes from the manager, so
                // disposing needs no separate step.
                Deactivate();
            }
        }

        #endregion

        #region Properties

        private IPassThroughDevice PassThroughDevice
        {
            get { return _activePassThroughDevice; }
            set
            {
                // For the same instance nothing happens, so events are never attached twice.
                if (value != _activePassThroughDevice)
                {
                    DetachEvents(_activePassThroughDevice);
                    _activePassThroughDevice = value;
                    AttachEvents(_activePassThroughDevice);
                }
            }
        }

        #endregion
    }
}
