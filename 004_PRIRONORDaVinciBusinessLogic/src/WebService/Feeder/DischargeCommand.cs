/*
 * Handles a synchronous discharge request. If no feeder was injected or it is not attached, it
 * returns an Error response marked as not connected. Otherwise the feeder's Discharge result alone
 * decides Success or Error.
 */
using System;
using System.Globalization;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Feeder;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.WebServiceContracts.Feeder;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Feeder
{
    internal class DischargeCommand : SyncCommand<DischargeRequest, DischargeResponse>
    {
        private readonly IFeeder _feeder;

        public DischargeCommand(IFeeder feeder)
        {
            _feeder = feeder;
        }

        public override DischargeResponse Execute(DischargeRequest request)
        {
            if (_feeder == null || !_feeder.IsAttached)
            {
                return new DischargeResponse { FeederAttached = false, Outcome = Outcome.Error, ErrorMessage = WebServiceValidationResources.FeederNotConnected };
            }

            // Defaults to failure, so the response is Error unless Discharge returns true.
            bool success = false;
            if (_feeder != null)
            {
                success = _feeder.Discharge();
            }
            // On failure, the message fills FeederCommandFailed with the command name "Discharge".
            return new DischargeResponse
            {
                Outcome = success ? Outcome.Success : Outcome.Error,
                ErrorMessage = success ? String.Empty : String.Format(CultureInfo.InvariantCulture, WebServiceValidationResources.FeederCommandFailed, "Discharge")
            };
        }
    }
}
