/*
 * Registers a device with a removal callback, a pin and a GPIO size through the driver access
 * features. When the request runs for an existing registration, the device entry is updated with
 * these values. Otherwise the code asks IsDeviceRegistered and either updates the device or
 * registers it fresh. Both paths log the identifier, pin and size at debug level and turn the
 * driver's bool into Success or Error.
 */
using log4net;
using System;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.OperatingSystemInterface.GpioControl;

namespace PRIRONOR.Spectra.OperatingSystemInterface.GpioControl
{
    internal class RegisterRequest : DriverRequest
    {
        #region Constructors and Destructors

        private static readonly ILog Logger = LogManager.GetLogger(typeof(RegisterRequest));
        public RegisterRequest(string deviceIdentifier, Action deviceRemovedCallback, int pinId, int gpioSize)
            : base(deviceIdentifier, pinId)
        {
            // DeviceRemovedCallback is passed through ThrowIfNull before it is stored, while
            // GpioSize is stored as given with no range check.
            this.DeviceRemovedCallback = deviceRemovedCallback.ThrowIfNull("deviceRemovedCallback");
            this.GpioSize = gpioSize;
        }

        #endregion

        #region Public Properties

        public Action DeviceRemovedCallback { get; private set; }

        public int GpioSize { get; private set; }

        #endregion

        #region Methods

        protected override RequestStatus ExecuteRequestForExistingRegistration(IDriverAccessServiceRequestFeatures driverAccessFeatures)
        {
            Logger.DebugFormat("Add new device removed callback for existing device with DeviceIdentifier {0}, Pin {1}, GpioSize {2}", this.DeviceIdentifier, this.PinId, this.GpioSize);
            var success = driverAccessFeatures.UpdateExistingDeviceRegistration(this.DeviceIdentifier, this.DeviceRemovedCallback, this.PinId, this.GpioSize);
            if (success)
            {
                return RequestStatus.Success;
            }

            return RequestStatus.Error;
        }

        protected override RequestStatus ExecuteRequestForNotExistingRegistration(IDriverAccessServiceRequestFeatures driverAccessFeatures)
        {
            Logger.DebugFormat("Connect to new device with DeviceIdentifier {0}, Pin {1}, GpioSize {2}", this.DeviceIdentifier, this.PinId, this.GpioSize);
            bool success = false;
            //This is needed when we're listening before this device is registered
            //Updates the existing registration + adds devcie
            if(driverAccessFeatures.IsDeviceRegistered(this.DeviceIdentifier))
            {
                success = driverAccessFeatures.UpdateExistingDeviceRegistration(this.DeviceIdentifier, this.DeviceRemovedCallback, this.PinId,this.GpioSize);
            }
            else 
            {
                // RegisterNewDevice is reached only when IsDeviceRegistered returned false for
                // this identifier, so an identifier the driver features already know is updated
                // instead of registered a second time.
                success = driverAccessFeatures.RegisterNewDevice(this.DeviceIdentifier, this.DeviceRemovedCallback, this.PinId, this.GpioSize);
            }

            if (success)
            {
                return RequestStatus.Success;
            }

            return RequestStatus.Error;
        }

        #endregion
    }
}
