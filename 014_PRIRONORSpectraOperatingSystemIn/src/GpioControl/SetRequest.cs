using log4net;

namespace PRIRONOR.Spectra.OperatingSystemInterface.GpioControl
{
    /// <summary>
    /// Sends a request to Set the value of a specific pin on a specific device
    /// </summary>
    /// <param name="deviceIdentifier">The device identifier.</param>
    /// <param name="pinId">The pin id.</param>
    /// <param name="valueToSet">Value to set.</param>
    internal class SetRequest : DriverRequest
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(SetRequest));
        /// <summary>
        /// ValueToSet is forwarded without range checks; the driver decides which values the pin
        /// accepts.
        /// </summary>
        public SetRequest(string deviceIdentifier, int pinId, int valueToSet)
            : base(deviceIdentifier, pinId)
        {
            this.ValueToSet = valueToSet;
        }

        public int ValueToSet { get; private set; }

        protected override RequestStatus ExecuteRequestForExistingRegistration(
            IDriverAccessServiceRequestFeatures driverAccessFeatures)
        {
            // Logged before the call so the attempted value appears even when the write fails.
            Logger.DebugFormat("SetValue requested on the device with DeviceIdentifier {0}, Pin {1}, Value {2}", DeviceIdentifier, PinId, ValueToSet);
            var success = driverAccessFeatures.SetValue(this.DeviceIdentifier, this.PinId, this.ValueToSet);
            if (success)
            {
                return RequestStatus.Success;
            }

            return RequestStatus.Error;
        }
    }
}
