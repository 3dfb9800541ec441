/*
 * Asks the driver access features to terminate everything with a single TerminateAll call; the
 * request is built with the identifier "All" and pin 0.
 */
namespace PRIRONOR.Spectra.OperatingSystemInterface.GpioControl
{
    internal class TerminateRequest : DriverRequest
    {
        #region Constructors and Destructors

        public TerminateRequest()
            : base("All", default(int))
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Replaces the whole execution step without calling the base implementation, and completes
        /// the request itself with Success or Error from TerminateAll.
        /// </summary>
        protected override void InternalRequestExecution(IDriverAccessServiceRequestFeatures driverAccessFeatures)
        {
            var success = driverAccessFeatures.TerminateAll();
            if (success)
            {
                this.Complete(RequestStatus.Success);
            }
            else
            {
                this.Complete(RequestStatus.Error);
            }
        }

        protected override RequestStatus ExecuteRequestForExistingRegistration(IDriverAccessServiceRequestFeatures driverAccessFeatures)
        {
            // Returns Error if this path is ever reached.
            return RequestStatus.Error;
        }

        #endregion
    }
}
