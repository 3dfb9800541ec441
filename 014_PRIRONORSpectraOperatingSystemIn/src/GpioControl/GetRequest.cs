/*
 * Reads the current value of one pin on one device through the driver access features and keeps it
 * in Result once the read succeeds. Result starts as int.MinValue and keeps that value when the
 * read fails, so callers should check the request status before using Result.
 */
using log4net;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.Spectra.OperatingSystemInterface.GpioControl
{
    /// <summary>
    /// Gets the value.
    /// </summary>
    /// <param name="deviceIdentifier">The device identifier.</param>
    /// <param name="pinId">The pin id.</param>
    /// <returns>The value of the pin.</returns>
    internal class GetRequest : DriverRequest
    {
        #region Private Fields

        private static readonly ILog Logger = LogManager.GetLogger(typeof(GetRequest));

        #endregion

        #region Constructors and Destructors

        public GetRequest(string deviceIdentifier, int pinId)
            : base(deviceIdentifier, pinId)
        {
            this.Result = int.MinValue;
        }

        #endregion

        #region Public Properties

        public int Result { get; private set; }

        #endregion

        #region Methods

        protected override RequestStatus ExecuteRequestForExistingRegistration(
            IDriverAccessServiceRequestFeatures driverAccessFeatures)
        {
            var result = int.MinValue;
            // GetValue fills result through ref, and its bool return decides success rather than
            // the value itself, so a real reading of int.MinValue is still stored and reported as
            // Success.
            var success =  driverAccessFeatures.GetValue(this.DeviceIdentifier, this.PinId, ref result);
            if (success)
            {
                Logger.DebugFormat("GetValue received: {0}", result);
                this.Result = result;
                return RequestStatus.Success;
            }

            return RequestStatus.Error;
        }

        #endregion
    }
}
