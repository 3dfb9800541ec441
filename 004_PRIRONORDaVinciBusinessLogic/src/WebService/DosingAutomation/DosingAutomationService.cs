namespace PRIRONOR.DaVinci.BusinessLogic.WebService.DosingAutomation {
    using PRIRONOR.DaVinci.BusinessLogic.Dosing;
    using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.DosingJobList;
    using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
    using PRIRONOR.DaVinci.Devices.Loadcell;
    using PRIRONOR.DaVinci.WebServiceContracts.DosingAutomation;
    using PRIRONOR.Spectra.BaseFramework;

    /// <summary>
    /// Service for dosing automation. It provides reading and writing of dosing head data and
    /// the execution, confirmation and cancellation of dosing job lists.
    /// </summary>
    internal class DosingAutomationService : IDosingAutomationService {
        /// <summary>
        /// One static logger is used for the whole type. Each entry point logs its start at debug
        /// level, and nothing is logged on the way out.
        /// </summary>
        private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(typeof(DosingAutomationService));
        private readonly ICommandExecutionFacade _commandExecutionFacade;
        private readonly IDosingHeadConfigurationService _dosingHeadConfigurationService;
        private readonly IDosingHeadDataValidator _dosingHeadDataValidator;
        private readonly IDosingJobListValidator _dosingJobListValidator;
        private readonly IDosingJobListExecutor _dosingJobExecutor;
        private readonly ILoadcellSettings _loadcellSettings;
        private readonly ISessionFacade _sessionFacade;

        public DosingAutomationService(ICommandExecutionFacade commandExecutionFacade,
                                       IDosingHeadConfigurationService dosingHeadConfigurationService,
                                       IDosingHeadDataValidator dosingHeadDataValidator,
                                       IDosingJobListValidator dosingJobListValidator,
                                       IDosingJobListExecutor dosingJobListExecutor,
                                       ILoadcellSettings loadcellSettings,
                                       ISessionFacade sessionFacade) {
            // Every dependency is checked for null here, so a missing registration fails when the
            // service is built rather than on the first request. The name passed in matches the
            // parameter so the error can be traced.
            _commandExecutionFacade = commandExecutionFacade.ThrowIfNull("commandExecutionFacade");
            _dosingHeadConfigurationService = dosingHeadConfigurationService.ThrowIfNull("dosingHeadConfigurationService");
            _dosingHeadDataValidator = dosingHeadDataValidator.ThrowIfNull("dosingHeadDataValidator");
            _dosingJobListValidator = dosingJobListValidator.ThrowIfNull("dosingJobListValidator");
            // The field is named _dosingJobExecutor, but it holds the job list executor that the
            // start and confirm commands share.
            _dosingJobExecutor = dosingJobListExecutor.ThrowIfNull("dosingJobListExecutor");
            _loadcellSettings = loadcellSettings.ThrowIfNull("loadcellSettings");
            _sessionFacade = sessionFacade.ThrowIfNull("sessionFacade");
        }

        /// <summary>
        /// Reads the data of the dosing heads and returns the data in a <c><see cref="ReadDosingHeadResponse"/></c>.
        /// </summary>
        /// <param name="readDosingHeadRequest">The request of type <c><see cref="ReadDosingHeadRequest"/></c>.</param>
        public ReadDosingHeadResponse ReadDosingHead(ReadDosingHeadRequest readDosingHeadRequest) {
            Logger.Debug("Start ReadDosingHead.");
            // The command is disposed as soon as ExecuteSync returns. That is safe only because
            // the call blocks until the response is built, so nothing still uses the command
            // afterwards.
            using(var readDosingHeadCommandObj = new ReadDosingHeadCommand(_dosingHeadConfigurationService)){
                var result = _commandExecutionFacade.ExecuteSync<ReadDosingHeadRequest, ReadDosingHeadResponse>(readDosingHeadCommandObj, readDosingHeadRequest);
                return result;
            }
        }

        /// <summary>
        /// Writes the data of the dosing heads and returns the result in a <c><see cref="WriteDosingHeadResponse"/></c>.
        /// </summary>
        /// <param name="writeDosingHeadRequest">The request of type <c><see cref="WriteDosingHeadRequest"/></c>.</param>
        public WriteDosingHeadResponse WriteDosingHead(WriteDosingHeadRequest writeDosingHeadRequest) {
            Logger.Debug("Start WriteDosingHead.");
            // Validation is done inside the command by the dosing head data validator. This method
            // does no checking of the request itself.
            using(var writeDosingHeadCommandObj = new WriteDosingHeadCommand(_dosingHeadConfigurationService, _dosingHeadDataValidator)){
                var result = _commandExecutionFacade.ExecuteSync<WriteDosingHeadRequest, WriteDosingHeadResponse>(writeDosingHeadCommandObj, writeDosingHeadRequest);

                return result;
            }
        }

        /// <summary>
        /// Starts the execution of a dosing job list of several dosing jobs. The dosing jobs are executed asynchronously.
        /// </summary>
        /// <param name="executeDosingJobListAsyncRequest">The request of type <c><see cref="StartExecuteDosingJobListAsyncRequest"/></c> containing all data regarding the execution of
        /// the list of dosing jobs.</param>
        public StartExecuteDosingJobListAsyncResponse StartExecuteDosingJobListAsync(StartExecuteDosingJobListAsyncRequest executeDosingJobListAsyncRequest) {
            Logger.Debug("Start StartExecuteDosingJobListAsync.");
            // Unlike the synchronous calls, this command is not wrapped in a using block, because
            // ExecuteAsync returns before the job list has finished running and disposing the
            // command here could end that work early. Its lifetime is left to whatever runs it.
            var startExecuteDosingJobListAsyncCommand = new StartExecuteDosingJobListAsyncCommand(_dosingJobExecutor, _dosingJobListValidator, _loadcellSettings);
            var result = _commandExecutionFacade.ExecuteAsync<StartExecuteDosingJobListAsyncRequest, StartExecuteDosingJobListAsyncResponse>(startExecuteDosingJobListAsyncCommand, executeDosingJobListAsyncRequest);
            return result;
        }

        /// <summary>
        /// Confirms a dosing job action waiting for confirmation and returns the result in a <c><see cref="ConfirmDosingJobActionResponse"/></c>.
        /// </summary>
        /// <param name="confirmDosingJobActionRequest">The request of type <c>ConfirmDosingJobActionRequest</c>.</param>
        public ConfirmDosingJobActionResponse ConfirmDosingJobAction(ConfirmDosingJobActionRequest confirmDosingJobActionRequest) {
            Logger.Debug("Start ConfirmDosingJobAction.");
            // Confirming a step uses the same executor instance as the start command, so it acts
            // on the job list that StartExecuteDosingJobListAsync set running. The call is
            // synchronous and the command is disposed once the response exists.
            using(var confirmDosingJobActionCommandObj = new ConfirmDosingJobActionCommand(_dosingJobExecutor, _dosingJobListValidator)){
                var result = _commandExecutionFacade.ExecuteSync<ConfirmDosingJobActionRequest, ConfirmDosingJobActionResponse>(confirmDosingJobActionCommandObj, confirmDosingJobActionRequest);
                return result;
            }
        }

        /// <summary>
        /// Cancels the currently running dosing job list. The cancellation is executed asynchronously.
        /// </summary>
        /// <param name="cancelCurrentDosingJobListAsyncRequest">The request of type <c><see cref="CancelCurrentDosingJobListAsyncRequest"/></c>.</param>
        public CancelCurrentDosingJobListAsyncResponse CancelCurrentDosingJobListAsync(CancelCurrentDosingJobListAsyncRequest cancelCurrentDosingJobListAsyncRequest) {
            Logger.Debug("Start CancelCurrentDosingJobListAsync.");
            // Like the start command, this one is not disposed here, since the cancellation keeps
            // running after ExecuteAsync returns. It goes through the session facade, not the job
            // list executor, so it can reach the list that is running now.
            var cancelCurrentDosingJobListAsyncCommand = new CancelCurrentDosingJobListAsyncCommand(_sessionFacade);
            var result = _commandExecutionFacade.ExecuteAsync<CancelCurrentDosingJobListAsyncRequest, CancelCurrentDosingJobListAsyncResponse>(cancelCurrentDosingJobListAsyncCommand, cancelCurrentDosingJobListAsyncRequest);
            return result;
        }
    }
}
