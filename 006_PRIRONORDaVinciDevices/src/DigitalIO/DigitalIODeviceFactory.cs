namespace PRIRONOR.DaVinci.Devices.DigitalIO
{
    using Spectra.BaseFramework;
    using Spectra.OperatingSystemInterface;

    /// <summary>
    /// Factory for creating Digital input/output devices.
    /// </summary>
    public class DigitalIODeviceFactory : IDigitalIODeviceFactory
    {
        private readonly IGpioControlService _gpioControlService;

        /// <summary>
        /// Initializes a new instance of the <see cref="DigitalIODeviceFactory"/> class.
        /// </summary>
        /// <param name="gpioControlService">The GPIO control service instance.</param>
        public DigitalIODeviceFactory(IGpioControlService gpioControlService)
        {
            _gpioControlService = gpioControlService.ThrowIfNull("gpioControlService");
        }

        /// <summary>
        /// Creates a digital input device.
        /// </summary>
        /// <param name="usbDeviceDescriptor">USB device descriptor.</param>
        /// <param name="deviceType">See <see cref="DigitalInputDeviceType"/>.</param>
        /// <param name="inputId">The numerical identifier of this input device.</param>
        /// <param name="size">The number of GPIO connections to configure.</param>
        /// <returns>The created digital input device.</returns>
        public IDigitalInputDevice CreateDigitalInputDevice(UsbDeviceDescriptor usbDeviceDescriptor, DigitalInputDeviceType deviceType, int inputId, int size)
        {
            // Each call makes a new device that requests its own GPIO control from the shared
            // service; the caller owns it and must dispose it to release that control.
            return new DigitalInputDevice(_gpioControlService, usbDeviceDescriptor, deviceType, inputId, size);
        }

        /// <summary>
        /// Creates a digital output device.
        /// </summary>
        /// <param name="usbDeviceDescriptor">USB device descriptor.</param>
        /// <param name="deviceType">See <see cref="DigitalInputDeviceType"/>.</param>
        /// <param name="inputId">The numerical identifier of this input device.</param>
        /// <param name="size">The number of GPIO connections to configure.</param>
        /// <returns>The created digital output device.</returns>
        public IDigitalOutputDevice CreateDigitalOutputDevice(UsbDeviceDescriptor usbDeviceDescriptor, DigitalInputDeviceType deviceType, int inputId, int size)
        {
            // Output devices take the same DigitalInputDeviceType and inputId as inputs and are
            // handed to DigitalOutputDevice as they are.
            return new DigitalOutputDevice(_gpioControlService, usbDeviceDescriptor, deviceType, inputId, size);
        }
    }
}
