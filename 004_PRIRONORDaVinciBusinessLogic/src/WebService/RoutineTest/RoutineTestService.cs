/*
 * Implements the routine-test web-service contract by building a new command object for each call
 * and running it through the command execution facade. The list request runs synchronously, while
 * both start requests go through ExecuteAsync and return its response directly. The class holds no
 * per-request state and only forwards its injected services to the commands. The test-weight and
 * permission services go to the routine-test start command, and the loadcell settings, weighing
 * service and timer factory to the built-in-weight command.
 */
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.WebServiceContracts.RoutineTest;
using PRIRONOR.Spectra.BaseFramework;
using IRoutineTestService = PRIRONOR.DaVinci.WebServiceContracts.RoutineTest.IRoutineTestService;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.RoutineTest
{
    internal class RoutineTestService : IRoutineTestService
    {
        private readonly ICommandExecutionFacade _commandExecutionFacade;
        private readonly IRoutineTestApplicationFacade _routineTestApplicationFacade;
        private readonly ITestWeightService _testWeightService;
        private readonly IPermissionService _permissionService;
        private readonly IDaVinciWeighingService _weighingService;
        private readonly ILoadcellSettings _loadcellSettings;
        private readonly ITimerFactory _timerFactory;

        /// <summary>
        /// Every dependency is checked for null here, so a missing one fails at construction rather
        /// than on the first request that needs it.
        /// </summary>
        public RoutineTestService(
            ICommandExecutionFacade commandExecutionFacade,
            IRoutineTestApplicationFacade routineTestApplicationFacade,
            ITestWeightService testWeightService,
            IPermissionService permissionService,
            IDaVinciWeighingService weighingService,
            ILoadcellSettings loadcellSettings,
            ITimerFactory timerFactory)
        {
            _commandExecutionFacade = ParameterHelper.ThrowIfNull(commandExecutionFacade, "commandExecutionFacade");
            _routineTestApplicationFacade = ParameterHelper.ThrowIfNull(
                routineTestApplicationFacade,
                "routineTestApplicationFacade");
            _testWeightService = ParameterHelper.ThrowIfNull(testWeightService, "testWeightService");
            _permissionService = ParameterHelper.ThrowIfNull(permissionService, "permissionService");
            _weighingService = ParameterHelper.ThrowIfNull(weighingService, "weighingService");
            _loadcellSettings = ParameterHelper.ThrowIfNull(loadcellSettings, "loadcellSettings");
            _timerFactory = ParameterHelper.ThrowIfNull(timerFactory, "timerFactory");
        }

        public GetListOfRoutineTestsResponse GetListOfRoutineTests(GetListOfRoutineTestsRequest request)
        {
            // A fresh command per call means no command instance is shared between concurrent
            // requests.
            var command = new GetListOfRoutineTestsCommand(
                _routineTestApplicationFacade);

            var response = _commandExecutionFacade.ExecuteSync<GetListOfRoutineTestsRequest, GetListOfRoutineTestsResponse>(
                command,
                request);

            return response;
        }

        public StartRoutineTestAsyncResponse StartRoutineTestAsync(StartRoutineTestAsyncRequest request)
        {
            var command = new StartRoutineTestAsyncCommand(
                _routineTestApplicationFacade,
                _testWeightService,
                _permissionService);

            var response = _commandExecutionFacade.ExecuteAsync<StartRoutineTestAsyncRequest, StartRoutineTestAsyncResponse>(
                command,
                request);

            return response;
        }

        public StartTestWithBuiltInWeightAsyncResponse StartTestWithBuiltInWeightAsync(StartTestWithBuiltInWeightAsyncRequest request)
        {
            // The internal weight value is read from the loadcell settings when the request
            // arrives, before the command exists, and the command receives that value rather than
            // the settings object.
            WeightValue weight = _loadcellSettings.GetInternalWeightsValue();               
            var command = new StartTestWithBuiltInWeightAsyncCommand(
                _routineTestApplicationFacade,
                _weighingService,
                weight,
                _timerFactory);

            var response = _commandExecutionFacade.ExecuteAsync<StartTestWithBuiltInWeightAsyncRequest,
                StartTestWithBuiltInWeightAsyncResponse>(command, request);

            return response;
        }
    }
}
