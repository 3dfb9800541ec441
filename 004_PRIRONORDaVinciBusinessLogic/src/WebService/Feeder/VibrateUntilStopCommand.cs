/*
 * Starts the feeder through its Start call for a vibrate-until-stop request and reports the
 * boolean result as the response outcome.
 */
using System.Globalization;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.Devices.Peripherals;
using PRIRONOR.DaVinci.WebServiceContracts.Feeder;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Feeder
{
    internal class VibrateUntilStopCommand : SyncCommand<VibrateUntilStopRequest, VibrateUntilStopResponse>
    {
        private readonly Peripherals.Feeder.IFeeder _feeder;

        public VibrateUntilStopCommand(Peripherals.Feeder.IFeeder feeder)
        {
            _feeder = feeder;
        }

        public override VibrateUntilStopResponse Execute(VibrateUntilStopRequest request)
        {
            // An absent or detached feeder yields an error response with FeederAttached false
            // before Start is attempted.
            if (_feeder == null || !_feeder.IsAttached)
            {
                return new VibrateUntilStopResponse 
                { 
                    FeederAttached = false, 
                    Outcome = Outcome.Error, 
                    ErrorMessage = Validation.WebServiceValidationResources.FeederNotConnected 
                };
            }

            var success = false;
            if (_feeder != null)
            {
                // Start's return value alone decides the outcome, and the command returns as soon
                // as Start does, without waiting for the vibration to end.
                success = _feeder.Start();
            }

            // A failure message names Start as the failed operation, while success leaves
            // ErrorMessage empty and FeederAttached unassigned.
            return new VibrateUntilStopResponse
            {
                Outcome = success ? Outcome.Success : Outcome.Error,
                ErrorMessage = success ? string.Empty : string.Format(CultureInfo.InvariantCulture, Validation.WebServiceValidationResources.FeederCommandFailed, "Start")
            };
        }
    }
}
