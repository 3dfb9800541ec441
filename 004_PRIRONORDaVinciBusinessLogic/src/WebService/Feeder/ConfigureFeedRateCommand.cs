/*
 * Handles a synchronous web-service request to change the feeder's feed rate. If no feeder was
 * injected or it is not attached, it returns an Error response with FeederAttached false.
 * Otherwise it translates the contract feed-rate level into the device enum and reports
 * SetFeedRate's boolean result as Success or Error.
 */
using System;
using System.Globalization;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Feeder;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.WebServiceContracts.Feeder;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using DeviceFeedRateLevel = PRIRONOR.DaVinci.Devices.Feeder.Generated.FeedRateLevel;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Feeder
{
    internal class ConfigureFeedRateCommand : SyncCommand<ConfigureFeedRateRequest, ConfigureFeedRateResponse>
    {
        private readonly IFeeder _feeder;

        public ConfigureFeedRateCommand(IFeeder feeder)
        {
            _feeder = feeder;
        }

        public override ConfigureFeedRateResponse Execute(ConfigureFeedRateRequest request)
        {
            // The constructor accepts a null feeder, so null is handled here as "not connected".
            if (_feeder == null || !_feeder.IsAttached)
            {
                return new ConfigureFeedRateResponse{ FeederAttached = false, Outcome = Outcome.Error, ErrorMessage = WebServiceValidationResources.FeederNotConnected };
            }

            // Map runs before SetFeedRate, so an unknown level throws out of Execute instead of
            // producing an Error response.
            bool success = _feeder.SetFeedRate(Map(request.FeedRateLevel));
            // On failure, the message fills FeederCommandFailed with the command name
            // "ConfigureFeedRate".
            return new ConfigureFeedRateResponse
            {
                FeederAttached = true,
                Outcome = success ? Outcome.Success : Outcome.Error,
                ErrorMessage = success ? String.Empty : String.Format(CultureInfo.InvariantCulture, WebServiceValidationResources.FeederCommandFailed, "ConfigureFeedRate")
            };
        }

        /// <summary>
        /// Translates the web-service contract enum into the separately defined device enum,
        /// mapping Level1 through Level4 one to one.
        /// </summary>
        private static DeviceFeedRateLevel Map(WebServiceContracts.Feeder.FeedRateLevel feedRateLevel)
        {
            switch (feedRateLevel)
            {
                case WebServiceContracts.Feeder.FeedRateLevel.Level1:
                    return DeviceFeedRateLevel.Level1;
                case WebServiceContracts.Feeder.FeedRateLevel.Level2:
                    return DeviceFeedRateLevel.Level2;
                case WebServiceContracts.Feeder.FeedRateLevel.Level3:
                    return DeviceFeedRateLevel.Level3;
                case WebServiceContracts.Feeder.FeedRateLevel.Level4:
                    return DeviceFeedRateLevel.Level4;
                // Reached by any value outside the four listed members, such as an integer cast to
                // the enum.
                default:
                    throw new ArgumentOutOfRangeException("feedRateLevel", feedRateLevel.ToString());
            }
        }
    }
}
