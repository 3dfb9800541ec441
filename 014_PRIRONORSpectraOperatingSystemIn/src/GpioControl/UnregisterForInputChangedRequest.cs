/*
 * Removes a pin value-changed callback from one pin of a device through
 * UnregisterPinInterruptInformation, the counterpart to RegisterForInputChangedRequest, and
 * reports Success or Error from the driver's bool result.
 */
using System;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.Spectra.OperatingSystemInterface.GpioControl
{
    internal class UnregisterForInputChangedRequest : DriverRequest
    {
        #region Constructors and Destructors

        public UnregisterForInputChangedRequest(
            string deviceIdentifier, int pinId, Action<int, int> pinValueChangedCallback)
            : base(deviceIdentifier, pinId)
        {
            // The callback is checked with ThrowIfNull and kept unchanged, so the exact delegate
            // given to the constructor is what UnregisterPinInterruptInformation receives along
            // with the identifier and pin.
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
            var success = driverAccessFeatures.UnregisterPinInterruptInformation(
                this.DeviceIdentifier, this.PinId, this.PinValueChangedCallback);

            if (success)
            {
                return RequestStatus.Success;
            }

            return RequestStatus.Error;
        }

        #endregion
    }
}
