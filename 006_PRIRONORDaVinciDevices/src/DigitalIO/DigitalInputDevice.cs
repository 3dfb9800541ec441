namespace PRIRONOR.DaVinci.Devices.DigitalIO
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using log4net;
    using Spectra.BaseFramework;
    using Spectra.OperatingSystemInterface;

    /// <summary>
    /// Implements a digital input device.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces")]
    public sealed class DigitalInputDevice : DigitalIODevice, IDigitalInputDevice
    {
        private readonly IGpioControlService _gpioControlService;
        private static readonly ILog Logger = LogManager.GetLogger(typeof(DigitalInputDevice));
        /// <summary>
        /// Start, Stop and Dispose all lock on this object; Dispose calls Stop while holding the
        /// lock, which works because Monitor locks are reentrant.
        /// </summary>
        private object _lockObject = new object();
        private IGpioControl _gpioControl;
        private bool _disposed;
        private bool _isRunning;

        /// <summary>
        /// Initializes a new instance of the <see cref="DigitalInputDevice"/> class.
        /// </summary>
        /// <param name="gpioControlService">The GPIO control service instance.</param>
        /// <param name="usbDeviceDescriptor">The USB device descriptor.</param>
        /// <param name="deviceType">See <see cref="IDigitalIODevice.DeviceType"/>.</param>
        /// <param name="inputId">The numerical identifier of this input device.</param>
        /// <param name="size">The number of GPIO connections to configure.</param>
        public DigitalInputDevice(
            IGpioControlService gpioControlService,
            UsbDeviceDescriptor usbDeviceDescriptor,
            DigitalInputDeviceType deviceType,
            int inputId,
            int size)
            : base(deviceType, usbDeviceDescriptor.DeviceId)
        {
            _gpioControlService = gpioControlService.ThrowIfNull("gpioControlService");

            SupportsInterrupt = true;

            // The control is requested inside the constructor; an exception here escapes to the
            // caller, while FTDI errors during setup below are only logged.
            _gpioControl = _gpioControlService.RequestGpioControl(
                                  usbDeviceDescriptor.DeviceId,
                                  usbDeviceDescriptor.VendorId,
                                  usbDeviceDescriptor.ProductId,
                                  usbDeviceDescriptor.SerialNumber,
                                  inputId,
                                  size);
            try
            {
                // If this setup fails, the device is still built and Start can still attach the
                // handler, but it may never report input.
                _gpioControl.InputMask = InputEvent.Status;
                _gpioControl.ToInput();
            }
            catch (FtdiException e)
            {
                LogGpioError("initializing", e);
            }
        }

        private void LogGpioError(string action, Exception e)
        {
            var message = StringHelper.Format(
                "GpioControl error when {2}: type={0}, id={1}",
                DeviceType,
                DeviceId,
                action);
            Logger.Error(message, e);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the device supports interrupt.
        /// </summary>
        public bool SupportsInterrupt { get; set; }

        /// <summary>
        /// Starts receiving input.
        /// </summary>
        public void Start()
        {
            lock (_lockObject)
            {
                if (_disposed)
                {
                    return;
                }

                // The _isRunning guard keeps repeated Start calls from adding the handler more
                // than once, which would raise InputSet several times for one change.
                if (!_isRunning)
                {
                    _gpioControl.ValueChanged += GpioControlOnValueChanged;
                    try
                    {
                        _gpioControl.InputMask = InputEvent.Status;
                    }
                    catch (FtdiException e)
                    {
                        LogGpioError("starting", e);
                    }

                    _isRunning = true;
                }
            }
        }

        /// <summary>
        /// Every value change raises InputSet with no look at the new value, so the InputMask set
        /// earlier decides which changes arrive here.
        /// </summary>
        private void GpioControlOnValueChanged(object sender, GpioControlValueChangedEventArgs gpioControlValueChangedEventArgs)
        {
            OnInputSet();
        }

        /// <summary>
        /// Stops receiving input.
        /// </summary>
        public void Stop()
        {
            lock (_lockObject)
            {
                // _gpioControl is null after Dispose, so Stop can be called later without a null
                // reference; _isRunning is still cleared.
                if (_gpioControl != null)
                {
                    try
                    {
                        _gpioControl.ValueChanged -= GpioControlOnValueChanged;
                        // Setting the mask to None stops events at the control as well as
                        // detaching the handler; a later Start reattaches the handler and
                        // sets the mask back to Status.
                        _gpioControl.InputMask = InputEvent.None;
                    }
                    catch (FtdiException e)
                    {
                        LogGpioError("stopping", e);
                    }
                }
                _isRunning = false;
            }
        }

        /// <summary>
        /// Event raised when an input is set (active state).
        /// </summary>
        public event EventHandler<DigitalInputDeviceEventArgs> InputSet;

        private void OnInputSet()
        {
            // The handler is copied to a local first so a subscriber leaving between the null
            // check and the call cannot cause a null reference.
            var handler = InputSet;
            if (handler != null)
            {
                handler(this, new DigitalInputDeviceEventArgs(DeviceType, DeviceId));
            }
        }

        /// <summary>
        /// Dispose of instance.
        /// </summary>
        /// <param name="disposing">True if disposing, false otherwise.</param>
        protected override void Dispose(bool disposing)
        {
            lock (_lockObject)
            {
                if (_disposed)
                {
                    return;
                }

                // The flag is set before Stop runs, so a Start waiting on the lock returns early
                // instead of reattaching to a control that is being released.
                _disposed = true;
                Stop();

                // Only a control that is an IDynamicGpioControl is given back to the service; any
                // other kind is just dropped.
                var dynamicGpioControl = _gpioControl as IDynamicGpioControl;
                if (dynamicGpioControl != null)
                {
                    _gpioControlService.ReleaseGpioControl(dynamicGpioControl);
                }

                _gpioControl = null;
            }
        }
    }
}
