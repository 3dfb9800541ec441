/*
 * Serves feeder web-service calls by turning each request into a synchronous command against the
 * lab's feeder peripheral. Each of the five operations first looks the feeder up afresh from the
 * peripheral manager. It then wraps the feeder in the matching command object and passes command
 * and request to the command execution facade, returning whatever response comes back. Apart from
 * the two injected dependencies no state is kept between calls, so a feeder that is added or
 * removed is picked up on the next request. When no feeder is found, the command receives null and
 * reports the not-connected error itself.
 */
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.Devices.Peripherals;
using PRIRONOR.DaVinci.WebServiceContracts.Feeder;
using PRIRONOR.Spectra.BaseFramework;
using FeederType = PRIRONOR.DaVinci.Database.PeripheralType;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Feeder
{
    internal class FeederService : IFeederService
    {
        private readonly IPeripheralManager _peripheralManager;
        private readonly ICommandExecutionFacade _commandExecutionFacade;

        public FeederService(IPeripheralManager peripheralManager, ICommandExecutionFacade commandExecutionFacade)
        {
            // Both dependencies are required, so a null argument fails construction instead of
            // surfacing later inside a request.
            _peripheralManager = ParameterHelper.ThrowIfNull(peripheralManager, "peripheralManager");
            _commandExecutionFacade = ParameterHelper.ThrowIfNull(commandExecutionFacade, "commandExecutionFacade");
        }

        public ConfigureFeedRateResponse ConfigureFeedRate(ConfigureFeedRateRequest configureFeedRateRequest)
        {
            // The feeder is resolved on every call rather than cached in the constructor, so the
            // current peripheral list is used; the result may be null.
            var feeder = GetFeeder(_peripheralManager);

            var command = new ConfigureFeedRateCommand(feeder);
            var response = _commandExecutionFacade.ExecuteSync<ConfigureFeedRateRequest, ConfigureFeedRateResponse>(
                command, 
                configureFeedRateRequest);

            return response;
        }

        public VibrateUntilLightBarrierSignalResponse VibrateUntilLightBarrierSignal(VibrateUntilLightBarrierSignalRequest vibrateUntilLightBarrierSignalRequest)
        {
            var feeder = GetFeeder(_peripheralManager);

            var command = new VibrateUntilLightBarrierSignalCommand(feeder);
            var response = _commandExecutionFacade.ExecuteSync<VibrateUntilLightBarrierSignalRequest, VibrateUntilLightBarrierSignalResponse>(
                command, 
                vibrateUntilLightBarrierSignalRequest);

            return response;
        }

        public VibrateUntilStopResponse VibrateUntilStop(VibrateUntilStopRequest vibrateUntilStopRequest)
        {
            var feeder = GetFeeder(_peripheralManager);

            var command = new VibrateUntilStopCommand(feeder);
            var response = _commandExecutionFacade.ExecuteSync<VibrateUntilStopRequest, VibrateUntilStopResponse>(
                command, 
                vibrateUntilStopRequest);

            return response;
        }

        public DischargeResponse Discharge(DischargeRequest dischargeRequest)
        {
            var feeder = GetFeeder(_peripheralManager);

            var command = new DischargeCommand(feeder);
            var response = _commandExecutionFacade.ExecuteSync<DischargeRequest, DischargeResponse>(
                command,
                dischargeRequest);

            return response;
        }

        public StopFeederResponse StopFeeder(StopFeederRequest stopFeederRequest)
        {
            var feeder = GetFeeder(_peripheralManager);

            var command = new StopFeederCommand(feeder);
            var response = _commandExecutionFacade.ExecuteSync<StopFeederRequest, StopFeederResponse>(
                command,
                stopFeederRequest);

            return response;
        }

        /// <summary>
        /// Returns the first peripheral whose type is the feeder type, cast with as. The result is
        /// therefore null both when no such peripheral exists and when the match does not implement
        /// IFeeder.
        /// </summary>
        private static Peripherals.Feeder.IFeeder GetFeeder(IPeripheralManager peripheralManager)
        {
            var feeder = peripheralManager.Peripherals.FirstOrDefault(peripheral => peripheral.PeripheralType == FeederType.LabXFeederType);

            return feeder as Peripherals.Feeder.IFeeder;
        }
    }
}
