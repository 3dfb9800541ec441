/*
 * Asks the driver access features to attach a value-changed callback to one pin of a device, and
 * maps the driver's true or false answer to Success or Error.
 */
using System;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.Spectra.OperatingSystemInterface.GpioControl
{
    internal class RegisterForInputChangedRequest : DriverRequest
    {
        #region Constructors and Destructors

        public RegisterForInputChangedRequest(string deviceIdentifier, int pinId, Action<int, int> pinValueChangedCallback)
            : base(deviceIdentifier, pinId)
        {
            // The callback goes through ThrowIfNull before it is stored, and the stored delegate
            // is the one handed unchanged to UpdatePinInterruptInformation along with the
            // identifier and pin.
            this.PinValueChangedCallback = pinValueChangedCallback.ThrowIfNull("pinValueChangedCallback");
        }

        #endregion

        #region Public Properties

        public Action<int, int> PinValueChangedCallback { get; private set; }

        #endregion

        #region Methods

        protected override RequestStatus ExecuteRequestForExistingRegistration(
            IDriverAccessServiceRequestFeatures driverAccessFeatures)
        {
            var success = driverAccessFeatures.UpdatePinInterruptInformation(this.DeviceIdentifier, this.PinId, this.PinValueChangedCallback);
            if (success)
            {
                return RequestStatus.Success;
            }

            return RequestStatus.Error;
        }

        #endregion
    }
}
