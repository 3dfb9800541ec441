/*
 * Turns each weighing web-service call into a freshly built command and runs it through
 * ICommandExecutionFacade, returning whatever the facade returns. The service keeps only the
 * dependencies injected at construction and no per-request state. The two GetWeight*Async calls go
 * through ExecuteAsync and the other five through ExecuteSync. Zero and Tare receive the
 * legal-for-trade flag from the loadcell settings, which TareCommand uses to refuse an immediate
 * tare. Only GetWeight receives the adjustment service.
 */
using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Weighing.GetWeight;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.WebServiceContracts.Weighing;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Weighing
{
	internal class WeighingService : IWeighingService
	{
		private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;
		private readonly IRemoteWeighingService _remoteWeighingService;
		private readonly ILoadcellSettings _loadcellSettings;
		private readonly IWorker _businessWorker;
		private readonly ICommandExecutionFacade _commandExecutionFacade;
        private readonly IAdjustmentService _adjustmentService;

		/// <summary>
		/// All six dependencies go through ThrowIfNull here, so the methods below use the fields
		/// without further checks.
		/// </summary>
		public WeighingService(IWeighingTaskApplicationFacade weighingTaskApplicationFacade,
			IRemoteWeighingService remoteWeighingService, ILoadcellSettings loadcellSettings, IWorker businessWorker,
            ICommandExecutionFacade commandExecutionFacade, IAdjustmentService adjustmentService)
		{
			_weighingTaskApplicationFacade = weighingTaskApplicationFacade.ThrowIfNull("weighingTaskApplicationFacade");
			_remoteWeighingService = remoteWeighingService.ThrowIfNull("remoteWeighingService");
			_loadcellSettings = loadcellSettings.ThrowIfNull("loadcellSettings");
			_businessWorker = businessWorker.ThrowIfNull("businessWorker");
			_commandExecutionFacade = commandExecutionFacade.ThrowIfNull("commandExecutionFacade");
            _adjustmentService = adjustmentService.ThrowIfNull("adjustmentService");
		}

		public GetWeightRepeatedAsyncResponse GetWeightRepeatedAsync(GetWeightRepeatedAsyncRequest getWeightRepeatedAsyncRequest)
		{
			// A new command is created on every call, so no command instance is shared between
			// requests.
			var command = new GetWeightRepeatedAsyncCommand(_remoteWeighingService, _loadcellSettings, _businessWorker);

			// The request goes to the facade unchanged; the command never sees it until the facade
			// runs it.
			var response = _commandExecutionFacade.ExecuteAsync<GetWeightRepeatedAsyncRequest, GetWeightRepeatedAsyncResponse>(command, getWeightRepeatedAsyncRequest);

			return response;
		}

		public GetWeightAsyncResponse GetWeightAsync(GetWeightAsyncRequest getWeightAsyncRequest)
		{
			var command = new GetWeightAsyncCommand(_remoteWeighingService, _loadcellSettings, _businessWorker);

			var response = _commandExecutionFacade.ExecuteAsync<GetWeightAsyncRequest, GetWeightAsyncResponse>(command, getWeightAsyncRequest);

			return response;
		}

		public GetWeightResponse GetWeight(GetWeightRequest getWeightRequest)
		{
			var command = new GetWeightCommand(_remoteWeighingService, _adjustmentService, _loadcellSettings, _businessWorker);

			var response = _commandExecutionFacade.ExecuteSync<GetWeightRequest, GetWeightResponse>(command, getWeightRequest);

			return response;
		}

		public ZeroResponse Zero(ZeroRequest zeroRequest)
		{
			// IsLegalForTradeConfigured is read from the settings on each call rather than stored
			// in a field, so every command gets the value current at that moment.
			var command = new ZeroCommand(_weighingTaskApplicationFacade, _remoteWeighingService, _loadcellSettings.IsLegalForTradeConfigured, _businessWorker);

			var response = _commandExecutionFacade.ExecuteSync<ZeroRequest, ZeroResponse>(command, zeroRequest);

			return response;
		}

        public TareResponse Tare(TareRequest tareRequest)
		{
			// As with Zero, the legal-for-trade flag is read now. TareCommand uses it to reject
			// TareImmediately requests with an error response.
			var command = new TareCommand(_weighingTaskApplicationFacade, _remoteWeighingService, _loadcellSettings.IsLegalForTradeConfigured, _businessWorker);

			// TareCommand.Execute blocks on a wait handle until the tare process reports its
			// outcome. This call therefore returns only after that, or after an out-of-limit or
			// refused exception has been turned into a response.
			var response = _commandExecutionFacade.ExecuteSync<TareRequest, TareResponse>(command, tareRequest);

			return response;
		}

		public SetPretareValueResponse SetPretareValue(SetPretareValueRequest setPretareValueRequest)
		{
			// The pretare commands get no loadcell settings, unlike Zero and Tare.
			var command = new SetPretareValueCommand(_weighingTaskApplicationFacade, _remoteWeighingService, _businessWorker);

			var response = _commandExecutionFacade.ExecuteSync<SetPretareValueRequest, SetPretareValueResponse>(command, setPretareValueRequest);

			return response;
		}

		public ClearPretareValueResponse ClearPretareValue(ClearPretareValueRequest clearPretareValueRequest)
		{
			var command = new ClearPretareValueCommand(_weighingTaskApplicationFacade, _remoteWeighingService, _businessWorker);

			var response = _commandExecutionFacade.ExecuteSync<ClearPretareValueRequest, ClearPretareValueResponse>(command, clearPretareValueRequest);

			return response;
		}
	}
}
