/*
 * Unregisters a device pin through the driver access features by passing both the device-removed
 * callback and the pin value-changed callback in one UnregisterDevice call, and maps its bool
 * result to Success or Error.
 */
using System;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.Spectra.OperatingSystemInterface.GpioControl
{
    internal class UnregisterRequest : DriverRequest
    {
        #region Constructors and Destructors

        public UnregisterRequest(string deviceIdentifier, int pinId, Action deviceRemovedCallback, Action<int, int> pinValueChangedCallback)
            : base(deviceIdentifier, pinId)
        {
            // Both callbacks pass through ThrowIfNull before being stored.
            this.DeviceRemovedCallback = deviceRemovedCallback.ThrowIfNull("deviceRemovedCallback");
            this.PinValueChangedCallback = pinValueChangedCallback.ThrowIfNull("pinValueChangedCallback");
        }

        #endregion

        #region Public Properties

        public Action DeviceRemovedCallback { get; private set; }

        public Action<int, int> PinValueChangedCallback { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// ExecuteRequestForNotExistingRegistration is not overridden here, so that case is left to
        /// DriverRequest.
        /// </summary>
        protected override RequestStatus ExecuteRequestForExistingRegistration(IDriverAccessServiceRequestFeatures driverAccessFeatures)
        {
            var success = driverAccessFeatures.UnregisterDevice(this.DeviceIdentifier, this.PinId, this.DeviceRemovedCallback, this.PinValueChangedCallback);
            if (success)
            {
                return RequestStatus.Success;
            }

            return RequestStatus.Error;
        }

        #endregion
    }
}
