/*
 * Runs the feeder's Feed operation for a vibrate-until-light-barrier request and reports success
 * or failure as the response outcome.
 */
using System.Globalization;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.Devices.Peripherals;
using PRIRONOR.DaVinci.WebServiceContracts.Feeder;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Feeder
{
    internal class VibrateUntilLightBarrierSignalCommand : SyncCommand<VibrateUntilLightBarrierSignalRequest, VibrateUntilLightBarrierSignalResponse>
    {
        private readonly Peripherals.Feeder.IFeeder _feeder;

        public VibrateUntilLightBarrierSignalCommand(Peripherals.Feeder.IFeeder feeder)
        {
            _feeder = feeder;
        }

        public override VibrateUntilLightBarrierSignalResponse Execute(VibrateUntilLightBarrierSignalRequest request)
        {
            // A null or detached feeder returns an error with FeederAttached false and the
            // not-connected message, without touching the device.
            if (_feeder == null || !_feeder.IsAttached)
            {
                return new VibrateUntilLightBarrierSignalResponse
                {
                    FeederAttached = false,
                    Outcome = Outcome.Error,
                    ErrorMessage = Validation.WebServiceValidationResources.FeederNotConnected
                };
            }

            var success = false;
            // The outcome rests only on Feed's boolean return value; this command does no waiting
            // on a light barrier itself.
            success = _feeder.Feed();

            // On failure, the generic command-failed template receives Feed as the operation name;
            // on success the message is an empty string and FeederAttached is left unassigned.
            return new VibrateUntilLightBarrierSignalResponse
            {
                Outcome = success ? Outcome.Success : Outcome.Error,
                ErrorMessage = success ? string.Empty : string.Format(CultureInfo.InvariantCulture, Validation.WebServiceValidationResources.FeederCommandFailed, "Feed")
            };
        }
    }
}
