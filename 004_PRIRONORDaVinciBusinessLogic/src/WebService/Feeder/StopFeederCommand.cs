/*
 * Stops the feeder for a web-service request and maps the device's boolean result onto the
 * response outcome.
 */
using System.Globalization;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.Devices.Peripherals;
using PRIRONOR.DaVinci.WebServiceContracts.Feeder;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Feeder
{
    internal class StopFeederCommand : SyncCommand<StopFeederRequest, StopFeederResponse>
    {
        private readonly Peripherals.Feeder.IFeeder _feeder;

        public StopFeederCommand(Peripherals.Feeder.IFeeder feeder)
        {
            _feeder = feeder;
        }

        public override StopFeederResponse Execute(StopFeederRequest feederRequest)
        {
            // A missing or detached feeder returns at once with FeederAttached set to false and
            // the not-connected message, so Stop is never called on it.
            if (_feeder == null || !_feeder.IsAttached)
            {
                return new StopFeederResponse
                {
                    FeederAttached = false,
                    Outcome = Outcome.Error,
                    ErrorMessage = Validation.WebServiceValidationResources.FeederNotConnected
                };
            }

            var success = false;
            if (_feeder != null)
            {
                success = _feeder.Stop();
            }

            // FeederAttached is not assigned in this response. On failure, the command-failed
            // template is filled with the operation name Stop using invariant culture, and on
            // success the message is an empty string.
            return new StopFeederResponse
            {
                Outcome = success ? Outcome.Success : Outcome.Error,
                ErrorMessage = success ? string.Empty : string.Format(CultureInfo.InvariantCulture, Validation.WebServiceValidationResources.FeederCommandFailed, "Stop")
            };
        }
    }
}
