/*
 * Builds the list of allowed request types for each web service operating mode, then starts and
 * stops the web service host and session manager as the configured web service mode moves to or
 * from Inactive. While running, it listens to application, service mode, standby and transfer
 * events and queues a recomputation of the operating mode on the worker for each one.
 * UpdateOperatingMode is the only place that writes the command set manager's OperatingMode, and
 * it also closes all sessions on entering Disabled. The command sets are filled once in the
 * constructor. Activate and Deactivate then drive the start and stop logic, and _running keeps
 * both idempotent.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Inactivity;
using PRIRONOR.DaVinci.BusinessLogic.Service;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Session;
using PRIRONOR.DaVinci.WebServiceContracts.Authentication;
using PRIRONOR.DaVinci.WebServiceContracts.Basic;
using PRIRONOR.DaVinci.WebServiceContracts.DosingAutomation;
using PRIRONOR.DaVinci.WebServiceContracts.DraftShields;
using PRIRONOR.DaVinci.WebServiceContracts.Feeder;
using PRIRONOR.DaVinci.WebServiceContracts.Mcp;
using PRIRONOR.DaVinci.WebServiceContracts.MCLink;
using PRIRONOR.DaVinci.WebServiceContracts.Notification;
using PRIRONOR.DaVinci.WebServiceContracts.RoutineTest;
using PRIRONOR.DaVinci.WebServiceContracts.Session;
using PRIRONOR.DaVinci.WebServiceContracts.ToleranceProfile;
using PRIRONOR.DaVinci.WebServiceContracts.UserInteraction;
using PRIRONOR.DaVinci.WebServiceContracts.Weighing;
using PRIRONOR.DaVinci.WebServiceContracts.WeighingTask;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.WebServiceContracts.Adjustment;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    internal class WebService : IWebService, IActivatableService
    {
        /// <summary>
        /// True between a successful StartWebServiceAndUpdateOperatingMode and the next
        /// StopWebService. It stops the host from being activated twice and event handlers from
        /// being subscribed twice.
        /// </summary>
        private bool _running;
        /// <summary>
        /// Holds one command set per WebServiceOperatingMode and the current OperatingMode, which
        /// UpdateOperatingMode assigns.
        /// </summary>
        private readonly ICommandSetManager<WebServiceOperatingMode> _commandSetManager;
        private readonly IWebServiceHost _webServiceHost;
        private readonly ISessionManager _sessionManager;
        /// <summary>
        /// Every event handler in this class hands its work to this worker rather than acting on
        /// the thread that raised the event.
        /// </summary>
        private readonly IWorker _worker;
        private readonly IDaVinciApplication _application;
        private readonly ICommunicationSettings _communicationSettings;
        private readonly ISessionFacade _sessionFacade;
        private readonly IServiceModeController _serviceModeController;
        private readonly IStandbyService _standbyService;
        private readonly PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer.ITransferService _transferService;

        /// <summary>
        /// Each dependency is checked with ThrowIfNull, so a null argument fails construction
        /// before any command set is touched. The command sets are filled here, before Activate, so
        /// each mode's set exists whenever UpdateOperatingMode later selects it.
        /// </summary>
        internal WebService(IWebServiceHost webServiceHost, ISessionManager sessionManager, IWorker worker, IDaVinciApplication application,
            ICommunicationSettings communicationSettings, ICommandSetManager<WebServiceOperatingMode> commandSetManager, ISessionFacade sessionFacade, IServiceModeController serviceModeController,
            IStandbyService standbyService, PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer.ITransferService transferService)
        {
            _webServiceHost = webServiceHost.ThrowIfNull("webServiceHost");
            _sessionManager = sessionManager.ThrowIfNull("sessionManager");
            _worker = worker.ThrowIfNull("worker");
            _application = application.ThrowIfNull("application");
            _communicationSettings = communicationSettings.ThrowIfNull("communicationSettings");
            _commandSetManager = commandSetManager.ThrowIfNull("commandSetManager");
            _sessionFacade = sessionFacade.ThrowIfNull("sessionFacade");
            _serviceModeController = serviceModeController.ThrowIfNull("serviceModeController");
            _standbyService = standbyService.ThrowIfNull("standbyService");
            _transferService = transferService.ThrowIfNull("transferService");

            SetupStandbyCommandSet();
            SetupLoggedOutCommandSet();
            // The public set is built before the MCLink set because the MCLink set embeds it.
            var publicCommandSet = SetupPublicCommandSet();
            SetupMcLinkCommandSet(publicCommandSet);
        }

        /// <summary>
        /// Standby accepts only four request types: opening and closing a session, polling
        /// notifications and waking up. Going to standby is not allowed in this mode.
        /// </summary>
        private void SetupStandbyCommandSet()
        {
            var standbyCommandSet = _commandSetManager.GetCommandSet(WebServiceOperatingMode.Standby);
            standbyCommandSet.Add(typeof(OpenSessionRequest));
            standbyCommandSet.Add(typeof(CloseSessionRequest));
            standbyCommandSet.Add(typeof(GetNotificationsRequest));
            standbyCommandSet.Add(typeof(WakeupFromStandbyRequest));
        }

        /// <summary>
        /// When no GUI user is logged in, clients can open a session, read device information, go
        /// to standby and log a user in, but no weighing or task commands are listed.
        /// </summary>
        private void SetupLoggedOutCommandSet()
        {
            var loggedOutCommandSet = _commandSetManager.GetCommandSet(WebServiceOperatingMode.LoggedOut);
            loggedOutCommandSet.Add(typeof(OpenSessionRequest));
            loggedOutCommandSet.Add(typeof(CloseSessionRequest));
            loggedOutCommandSet.Add(typeof(GetNotificationsRequest));
            loggedOutCommandSet.Add(typeof(GoToStandbyRequest));
            loggedOutCommandSet.Add(typeof(GetDeviceInformationRequest));
            loggedOutCommandSet.Add(typeof(LoginUserRequest));
        }

        /// <summary>
        /// This set is used when a GUI user is logged in and the web service mode is not MCLink. It
        /// replaces LoginUserRequest with LogoutUserRequest and adds the weighing, task,
        /// adjustment, routine test, feeder, draft shield, user interaction and dosing requests.
        /// WakeupFromStandbyRequest is not listed here.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        private ICommandSet SetupPublicCommandSet()
        {
            var publicCommandSet = _commandSetManager.GetCommandSet(WebServiceOperatingMode.Public);
            publicCommandSet.Add(typeof(OpenSessionRequest));
            publicCommandSet.Add(typeof(CloseSessionRequest));
            publicCommandSet.Add(typeof(CancelRequest));
            publicCommandSet.Add(typeof(GetNotificationsRequest));
            publicCommandSet.Add(typeof(GoToStandbyRequest));
            publicCommandSet.Add(typeof(ShowCustomTextOnDisplayRequest));
            publicCommandSet.Add(typeof(ClearCustomTextOnDisplayRequest));
            publicCommandSet.Add(typeof(PrintTextOnStripPrinterRequest));
            publicCommandSet.Add(typeof(BeepRequest));
            publicCommandSet.Add(typeof(SetDateAndTimeRequest));
            publicCommandSet.Add(typeof(GetDeviceInformationRequest));
            publicCommandSet.Add(typeof(RegisterForEventsRequest));
            publicCommandSet.Add(typeof(LogoutUserRequest));
            publicCommandSet.Add(typeof(GetWeightRequest));
            publicCommandSet.Add(typeof(GetWeightAsyncRequest));
            publicCommandSet.Add(typeof(GetWeightRepeatedAsyncRequest));
            publicCommandSet.Add(typeof(TareRequest));
            publicCommandSet.Add(typeof(ZeroRequest));
            publicCommandSet.Add(typeof(ClearPretareValueRequest));
            publicCommandSet.Add(typeof(SetPretareValueRequest));
            publicCommandSet.Add(typeof(GetListOfMethodsRequest));
            publicCommandSet.Add(typeof(StartTaskRequest));
            publicCommandSet.Add(typeof(ResumeTaskRequest));
            publicCommandSet.Add(typeof(CompleteCurrentTaskRequest));
            publicCommandSet.Add(typeof(CancelCurrentTaskRequest));
            publicCommandSet.Add(typeof(GetTargetValueAndTolerancesRequest));
            publicCommandSet.Add(typeof(SetTargetValueAndTolerancesRequest));
            publicCommandSet.Add(typeof(ClearTargetValueAndTolerancesRequest));
            publicCommandSet.Add(typeof(GetTaskAndResultIdsRequest));
            publicCommandSet.Add(typeof(SetTaskAndResultIdsRequest));
            publicCommandSet.Add(typeof(SetUnitRequest));
            publicCommandSet.Add(typeof(AddToProtocolRequest));
            publicCommandSet.Add(typeof(GetWeighingItemsRequest));
            publicCommandSet.Add(typeof(SetActiveWeighingItemRequest));
            publicCommandSet.Add(typeof(GetActiveProfileRequest));
            publicCommandSet.Add(typeof(SetActiveProfileRequest));
            publicCommandSet.Add(typeof(GetListOfProfilesRequest));
            publicCommandSet.Add(typeof(GetSettingsRequest));
            publicCommandSet.Add(typeof(GetAdjustmentStrategyRequest));
            publicCommandSet.Add(typeof(SetAdjustmentStrategyRequest));
            publicCommandSet.Add(typeof(StartAdjustmentAsyncRequest));
            publicCommandSet.Add(typeof(GetListOfRoutineTestsRequest));
            publicCommandSet.Add(typeof(StartRoutineTestAsyncRequest));
            publicCommandSet.Add(typeof(StartTestWithBuiltInWeightAsyncRequest));
            publicCommandSet.Add(typeof(ConfigureFeedRateRequest));
            publicCommandSet.Add(typeof(DischargeRequest));
            publicCommandSet.Add(typeof(StopFeederRequest));
            publicCommandSet.Add(typeof(VibrateUntilLightBarrierSignalRequest));
            publicCommandSet.Add(typeof(VibrateUntilStopRequest));
            publicCommandSet.Add(typeof(GetPositionRequest));
            publicCommandSet.Add(typeof(SetPositionRequest));
            publicCommandSet.Add(typeof(RedirectUiKeyPressEventsAsyncRequest));
            publicCommandSet.Add(typeof(SetUserInteractionOnUiRequest));
            publicCommandSet.Add(typeof(ForwardBarcodeScannerInputAsyncRequest));
            publicCommandSet.Add(typeof(ReadDosingHeadRequest));
            publicCommandSet.Add(typeof(WriteDosingHeadRequest));
            publicCommandSet.Add(typeof(ConfirmDosingJobActionRequest));
            publicCommandSet.Add(typeof(StartExecuteDosingJobListAsyncRequest));
            publicCommandSet.Add(typeof(CancelCurrentDosingJobListAsyncRequest));
            publicCommandSet.Add(typeof(GetContainerPositionRequest));
            publicCommandSet.Add(typeof(MoveToContainerPositionRequest));

            return publicCommandSet;
        }

        /// <summary>
        /// MCLink mode adds the internal weight control and the two authentication requests on top
        /// of every request of the public set, which is passed in as a whole through
        /// Add(ICommandSet). No set is filled here for WebServiceOperatingMode.Disabled.
        /// </summary>
        private void SetupMcLinkCommandSet(ICommandSet publicCommandSet)
        {
            var mcLinkCommandSet = _commandSetManager.GetCommandSet(WebServiceOperatingMode.MCLink);
            mcLinkCommandSet.Add(typeof(ControlInternalWeightsRequest));
            mcLinkCommandSet.Add(typeof(RequestAuthenticationInformationRequest));
            mcLinkCommandSet.Add(typeof(AuthenticateRequest));
            mcLinkCommandSet.Add(publicCommandSet);
        }

        public void Activate()
        {
            // The subscription is made even when the mode is Inactive, so switching the setting
            // away from Inactive later starts the service through SetupWebService.
            _communicationSettings.PropertyChanged += CommunicationSettingsPropertyChanged;
            if (_communicationSettings.WebServiceMode != WebServiceMode.Inactive)
            {
                StartWebServiceAndUpdateOperatingMode();
            }
        }

        /// <summary>
        /// Removes the settings subscription first so that no further start is queued.
        /// StopWebService does nothing if the service was never started.
        /// </summary>
        public void Deactivate()
        {
            _communicationSettings.PropertyChanged -= CommunicationSettingsPropertyChanged;
            StopWebService();
        }

        private void CommunicationSettingsPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            // The event args are captured in the lambda, so SetupWebService runs later on the
            // worker with the same args.
            _worker.DoTask(() => SetupWebService(args));
        }

        /// <summary>
        /// Only changes of WebServiceMode matter; other settings changes are ignored. Example:
        /// switching from Public to MCLink while running skips the activation block in
        /// StartWebServiceAndUpdateOperatingMode, because _running is already true, and only
        /// recomputes the operating mode, which then becomes MCLink if a GUI user is logged in.
        /// </summary>
        private void SetupWebService(System.ComponentModel.PropertyChangedEventArgs args)
        {
            if (args.IsPropertyNotified("WebServiceMode"))
            {
                if (_communicationSettings.WebServiceMode == WebServiceMode.Inactive)
                {
                    StopWebService();
                }
                else
                {
                    StartWebServiceAndUpdateOperatingMode();
                }
            }
        }

        /// <summary>
        /// Restarts the host and drops every open session in between, so clients must reconnect and
        /// open new sessions. This does nothing while the mode is Inactive. The session manager and
        /// event subscriptions stay as they are.
        /// </summary>
        public void UpdateConnection()
        {
            if (_communicationSettings.WebServiceMode != WebServiceMode.Inactive)
            {
                _webServiceHost.Deactivate();
                _sessionFacade.CloseAllSessions();
                _webServiceHost.Activate();
            }
        }

        private void StartWebServiceAndUpdateOperatingMode()
        {
            // Host and session manager are activated before the event subscriptions, and _running
            // is set only after all of them are in place.
            if (!_running)
            {
                _webServiceHost.Activate();
                _sessionManager.Activate();
                _application.OperationStateChanged += ApplicationOnOperationStateChanged;
                _serviceModeController.IsLarsConnectedChanged += ServiceModeControllerOnIsLarsConnectedChanged;
                _application.BlockStateChanged += ApplicationOnBlockStateChanged;
                _application.GuiUserChanged += ApplicationGuiUserChanged;
                _standbyService.Standby += StandbyServiceOnStandby;
                _transferService.IsImportRunningChanged += TransferServiceOnIsImportRunningChanged;
                _running = true;
            }

            // Runs whether or not the service was already running, so repeated calls still bring
            // the operating mode in line with the current state.
            UpdateOperatingMode();
        }

        private void StopWebService()
        {
            // Unsubscribing comes first so that no handler queues another UpdateOperatingMode
            // while the host is being shut down. Sessions are closed after the host is deactivated
            // and before the session manager is. The command set manager's OperatingMode is left
            // at its last value.
            if (_running)
            {
                _application.OperationStateChanged -= ApplicationOnOperationStateChanged;
                _serviceModeController.IsLarsConnectedChanged -= ServiceModeControllerOnIsLarsConnectedChanged;
                _application.BlockStateChanged -= ApplicationOnBlockStateChanged;
                _application.GuiUserChanged -= ApplicationGuiUserChanged;
                _standbyService.Standby -= StandbyServiceOnStandby;
                _transferService.IsImportRunningChanged -= TransferServiceOnIsImportRunningChanged;
                _webServiceHost.Deactivate();
                _sessionFacade.CloseAllSessions();
                _sessionManager.Deactivate();
                _running = false;
            }
        }

        /// <summary>
        /// This and the five handlers below ignore their event args. Each queues a full
        /// recomputation, so the result depends only on the state read when the worker runs it, not
        /// on which event fired.
        /// </summary>
        private void ApplicationOnOperationStateChanged(object sender, OperationStateChangedEventArgs e)
        {
            _worker.DoTask(new Action(UpdateOperatingMode));
        }

        private void ServiceModeControllerOnIsLarsConnectedChanged(object sender, IsLarsConnectedChangedEventArgs e)
        {
            _worker.DoTask(new Action(UpdateOperatingMode));
        }

        private void StandbyServiceOnStandby(object sender, StandbyEventArgs e)
        {
            _worker.DoTask(new Action(UpdateOperatingMode));
        }

        private void ApplicationGuiUserChanged(object sender, GuiUserChangedEventArgs e)
        {
            _worker.DoTask(new Action(UpdateOperatingMode));
        }

        private void ApplicationOnBlockStateChanged(object sender, EventArgs e)
        {
            _worker.DoTask(new Action(UpdateOperatingMode));
        }

        private void TransferServiceOnIsImportRunningChanged(object sender, EventArgs e)
        {
            _worker.DoTask(new Action(UpdateOperatingMode));
        }

        /// <summary>
        /// Conditions are checked in priority order: standby, then anything that disables the
        /// service, then no GUI user, then the configured mode. Example: standby is active while an
        /// import is running, which gives Standby, and sessions are not closed. Example: operation
        /// state User, IsLarsConnected false, no import, a GUI user set and web service mode
        /// MCLink, which gives MCLink.
        /// </summary>
        private void UpdateOperatingMode()
        {
            WebServiceOperatingMode newOperatingMode;

            if (_standbyService.IsStandbyActive)
            {
                newOperatingMode = WebServiceOperatingMode.Standby;
            }
            else if (_application.OperationState != OperationState.User || _serviceModeController.IsLarsConnected || _transferService.IsImportRunning)
            {
                newOperatingMode = WebServiceOperatingMode.Disabled;
                // Sessions are closed only on the transition into Disabled. Later events that
                // recompute Disabled again leave the session list alone.
                if (_commandSetManager.OperatingMode != newOperatingMode)
                {
                    _sessionFacade.CloseAllSessions();
                }

            }
            else if (_application.GuiUser == null)
            {
                newOperatingMode = WebServiceOperatingMode.LoggedOut;
            }
            else if (_communicationSettings.WebServiceMode == WebServiceMode.MCLink)
            {
                newOperatingMode = WebServiceOperatingMode.MCLink;
            }
            else
            {
                newOperatingMode = WebServiceOperatingMode.Public;
            }

            // The mode is assigned even when it has not changed, and this is the only place in
            // this class that sets it.
            _commandSetManager.OperatingMode = newOperatingMode;
        }
    }
}
