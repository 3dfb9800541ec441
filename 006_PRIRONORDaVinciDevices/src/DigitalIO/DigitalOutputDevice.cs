/*
 * Wraps one GPIO control as a settable digital output. The control is requested from the service
 * using the USB descriptor's identifiers plus an output id and size. SetValue writes to the
 * hardware and caches the number only if the write succeeds; GetValue reports that cached number.
 * Both methods share one lock, and FTDI errors are logged rather than thrown. Dispose returns
 * dynamic controls to the service.
 */
using System;
using log4net;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.OperatingSystemInterface;

namespace PRIRONOR.DaVinci.Devices.DigitalIO
{
    public class DigitalOutputDevice : DigitalIODevice, IDigitalOutputDevice
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(DigitalOutputDevice));

        private readonly IGpioControlService _gpioControlService;
        private readonly object _lock = new object();
        private IGpioControl _gpioControl;
        private bool _disposed;
        /// <summary>
        /// Holds the last value written successfully, so GetValue returns null until the first
        /// SetValue succeeds.
        /// </summary>
        private int? _value;

        public DigitalOutputDevice(IGpioControlService gpioControlService, UsbDeviceDescriptor usbDeviceDescriptor, DigitalInputDeviceType deviceType, int outputId, int size)
            : base(deviceType, usbDeviceDescriptor.DeviceId)
        {
            _gpioControlService = ParameterHelper.ThrowIfNull(gpioControlService, "gpioControlService");
            _gpioControl = _gpioControlService.RequestGpioControl(
                usbDeviceDescriptor.DeviceId,
                usbDeviceDescriptor.VendorId,
                usbDeviceDescriptor.ProductId,
                usbDeviceDescriptor.SerialNumber,
                outputId,
                size);
            // A failure in ToOutput is logged and swallowed, so construction still completes;
            // exceptions from RequestGpioControl are not caught.
            try
            {
                _gpioControl.ToOutput();
            }
            catch (FtdiException e)
            {
                LogGpioError("initializing", e);
            }
        }

        private void LogGpioError(string action, Exception e)
        {
            // Placeholder {2} is the action, so a failed write of 1 logs "GpioControl error when
            // setting value to 1: type=…, id=…".
            var msg = StringHelper.Format("GpioControl error when {2}: type={0}, id={1}", DeviceType, DeviceId, action);
            Logger.Error(msg, e);
        }

        protected override void Dispose(bool disposing)
        {
            // The body runs only once and ignores the disposing flag; only a control that
            // implements IDynamicGpioControl is handed back to the service, and any other control
            // is just dropped.
            if (_disposed)
            {
                return;
            }
            _disposed = true;

            var dynamicGpio = _gpioControl as IDynamicGpioControl;
            if (dynamicGpio != null)
            {
                _gpioControlService.ReleaseGpioControl(dynamicGpio);
            }

            _gpioControl = null;
        }

        public int? GetValue()
        {
            int? returnValue;

            lock (_lock)
            {
                returnValue = _value;
            }

            return returnValue;
        }

        public void SetValue(int value)
        {
            try
            {
                // The lock covers the hardware write, so concurrent callers run one at a time and
                // the cache matches the last successful write.
                lock (_lock)
                {
                    Logger.InfoFormat("Setting value to '{0}'.", value);
                    _gpioControl.Value = value;

                    // This runs after the write, so an FtdiException skips it and the cache keeps
                    // its earlier value.
                    _value = value;
                }
            }
            catch (FtdiException e)
            {
                LogGpioError("setting value to " + value, e);
            }
        }
    }
}
