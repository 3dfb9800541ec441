/*
 * Exposes the basic web-service operations: beep, device information, standby, date and time,
 * custom display text, strip printing and event registration. Each call builds a fresh command and
 * runs it synchronously through the command-execution facade, returning the facade's response. The
 * constructor holds every device and service any command needs and gives each command only its own
 * subset. No command outlives its call, so state carried between requests lives in the shared
 * services, such as the display used by both display-text operations or the standby service used
 * by both standby operations.
 */
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater;
using PRIRONOR.DaVinci.BusinessLogic.Inactivity;
using PRIRONOR.DaVinci.BusinessLogic.Printing;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.SystemIntegration;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Event;
using PRIRONOR.DaVinci.Devices.Door;
using PRIRONOR.DaVinci.Devices.Engineering;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Peripherals;
using PRIRONOR.DaVinci.Devices.TerminalSpeaker;
using PRIRONOR.DaVinci.WebServiceContracts.Basic;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Basic
{
    /// <summary>
    /// Each public method follows the same three steps: construct the command, pass it with the
    /// request to ExecuteSync, return the response.
    /// </summary>
    internal class BasicService : IBasicService
    {
        /// <summary>
        /// The only collaborator invoked for every operation; commands are never executed directly
        /// by this class.
        /// </summary>
        private readonly ICommandExecutionFacade _commandExecutionFacade;
        /// <summary>
        /// Used only by RegisterForEvents, to get a notifier for the session id in the request.
        /// </summary>
        private readonly IEventNotifierProvider _eventNotifierProvider;
        /// <summary>
        /// The fields from here on are never called by this class itself; they are only passed into
        /// command constructors.
        /// </summary>
        private readonly IDateTimeAccess _dateTimeAccess;
        private readonly IAuditTrailService _auditTrailService;
        private readonly IPermissionService _permissionService;
        private readonly IDateTimeMonitor _dateTimeMonitor;
        private readonly IDateTimeService _dateTimeService;
        private readonly IStandbyService _standbyService;
        private readonly IDoorService _doorService;
        private readonly IProductSoftwareInfo _productSoftwareInfo;
        private readonly ILoadcellSettings _loadcellSettings;
        private readonly IDaVinciApplication _daVinciApplication;
        private readonly IPeripheralManager _peripheralManager;
        private readonly ITerminalSpeaker _terminalSpeaker;
        private readonly IDisplay _display;
        private readonly IPrintService _printService;
        private readonly IDeviceConfigurationService _deviceConfigurationService;

        /// <summary>
        /// All seventeen dependencies go through ThrowIfNull, so a missing one fails construction
        /// with that parameter's name. Without these checks, the failure would only surface later,
        /// inside whichever command first used the missing dependency.
        /// </summary>
        public BasicService(ICommandExecutionFacade commandExecutionFacade, IEventNotifierProvider eventNotifierProvider, ITerminalSpeaker terminalSpeaker, IProductSoftwareInfo productSoftwareInfo, ILoadcellSettings loadcellSettings, IDoorService doorService, IDaVinciApplication daVinciApplication, IPeripheralManager peripheralManager, IStandbyService standbyService, IDateTimeService dateTimeService, IDateTimeMonitor dateTimeMonitor, IPermissionService permissionService, IAuditTrailService auditTrailService, IDateTimeAccess dateTimeAccess, IDisplay display, IPrintService printService, IDeviceConfigurationService deviceConfigurationService)
        {
            _commandExecutionFacade = ParameterHelper.ThrowIfNull(commandExecutionFacade, "commandExecutionFacade");
            _eventNotifierProvider = ParameterHelper.ThrowIfNull(eventNotifierProvider, "eventNotifierProvider");

            _productSoftwareInfo = ParameterHelper.ThrowIfNull(productSoftwareInfo, "productSoftwareInfo");
            _loadcellSettings = ParameterHelper.ThrowIfNull(loadcellSettings, "loadcellSettings");
            _doorService = ParameterHelper.ThrowIfNull(doorService, "doorService");
            _daVinciApplication = ParameterHelper.ThrowIfNull(daVinciApplication, "daVinciApplication");
            _peripheralManager = ParameterHelper.ThrowIfNull(peripheralManager, "peripheralManager");
            _terminalSpeaker = ParameterHelper.ThrowIfNull(terminalSpeaker, "terminalSpeaker");
            _standbyService = ParameterHelper.ThrowIfNull(standbyService, "standbyService");
            _dateTimeService = ParameterHelper.ThrowIfNull(dateTimeService, "dateTimeService");
            _dateTimeMonitor = ParameterHelper.ThrowIfNull(dateTimeMonitor, "dateTimeMonitor");
            _permissionService = ParameterHelper.ThrowIfNull(permissionService, "permissionService");
            _auditTrailService = ParameterHelper.ThrowIfNull(auditTrailService, "auditTrailService");
            _dateTimeAccess = ParameterHelper.ThrowIfNull(dateTimeAccess, "dateTimeAccess");
            _display = ParameterHelper.ThrowIfNull(display, "display");
            _printService = ParameterHelper.ThrowIfNull(printService, "printService");
            _deviceConfigurationService = ParameterHelper.ThrowIfNull(deviceConfigurationService, "deviceConfigurationService");
        }

        public BeepResponse Beep(BeepRequest beepRequest)
        {
            // Only the terminal speaker is needed, and the command gets no other service.
            BeepCommand beepCommand = new BeepCommand(_terminalSpeaker);
            // The explicit type arguments bind the facade call to this command's request and
            // response pair.
            BeepResponse response = _commandExecutionFacade.ExecuteSync<BeepRequest, BeepResponse>(beepCommand, beepRequest);
            return response;
        }

        public GetDeviceInformationResponse GetDeviceInformation(GetDeviceInformationRequest getDeviceInformationRequest)
        {
            // Device information draws on six sources: software info, loadcell settings, door,
            // application, peripheral manager and device configuration.
            GetDeviceInformationCommand command = new GetDeviceInformationCommand(_productSoftwareInfo, _loadcellSettings, _doorService, _daVinciApplication, _peripheralManager,  _deviceConfigurationService);
            GetDeviceInformationResponse response = _commandExecutionFacade.ExecuteSync<GetDeviceInformationRequest, GetDeviceInformationResponse>(command, getDeviceInformationRequest);
            return response;
        }

        public WakeupFromStandbyResponse WakeupFromStandby(WakeupFromStandbyRequest wakeupFromStandbyRequest)
        {
            // Shares the standby service instance with GoToStandby, so both operations act on the
            // same standby state.
            WakeupFromStandbyCommand wakeUpFromStandbyCommand = new WakeupFromStandbyCommand(_standbyService);
            WakeupFromStandbyResponse response = _commandExecutionFacade.ExecuteSync<WakeupFromStandbyRequest, WakeupFromStandbyResponse>(wakeUpFromStandbyCommand, wakeupFromStandbyRequest);
            return response;
        }

        public GoToStandbyResponse GoToStandby(GoToStandbyRequest toStandbyRequest)
        {
            // Uses the same standby service as WakeupFromStandby, through a separate command type.
            GoToStandbyCommand toStandbyCommand = new GoToStandbyCommand(_standbyService);
            GoToStandbyResponse response = _commandExecutionFacade.ExecuteSync<GoToStandbyRequest, GoToStandbyResponse>(toStandbyCommand, toStandbyRequest);
            return response;
        }

        public SetDateAndTimeResponse SetDateAndTime(SetDateAndTimeRequest setDateAndTimeRequest)
        {
            // Among these operations, only setting the date and time gets the permission and audit
            // trail services, along with the three time-related services.
            SetDateAndTimeCommand command = new SetDateAndTimeCommand(_dateTimeService, _dateTimeMonitor, _permissionService, _auditTrailService, _dateTimeAccess);
            SetDateAndTimeResponse response = _commandExecutionFacade.ExecuteSync<SetDateAndTimeRequest, SetDateAndTimeResponse>(command, setDateAndTimeRequest);
            return response;
        }

        public ShowCustomTextOnDisplayResponse ShowCustomTextOnDisplay(ShowCustomTextOnDisplayRequest showCustomTextOnDisplayRequest)
        {
            // Built on the same display instance that ClearCustomTextOnDisplay empties. Text shown
            // here stays until that operation or another writer replaces it.
            ShowCustomTextOnDisplayCommand command = new ShowCustomTextOnDisplayCommand(_display);
            ShowCustomTextOnDisplayResponse response = _commandExecutionFacade.ExecuteSync<ShowCustomTextOnDisplayRequest, ShowCustomTextOnDisplayResponse>(command, showCustomTextOnDisplayRequest);
            return response;
        }

        public ClearCustomTextOnDisplayResponse ClearCustomTextOnDisplay(ClearCustomTextOnDisplayRequest clearCustomTextOnDisplayRequest)
        {
            // The clear command sets the display text to an empty string and always reports
            // success.
            ClearCustomTextOnDisplayCommand command = new ClearCustomTextOnDisplayCommand(_display);
            ClearCustomTextOnDisplayResponse response = _commandExecutionFacade.ExecuteSync<ClearCustomTextOnDisplayRequest, ClearCustomTextOnDisplayResponse>(command, clearCustomTextOnDisplayRequest);
            return response;
        }

        public PrintTextOnStripPrinterResponse PrintTextOnStripPrinter(PrintTextOnStripPrinterRequest printTextOnStripPrinterRequest)
        {
            // Strip printing goes through the print service; the peripheral itself is not passed
            // directly.
            PrintTextOnStripPrinterCommand command = new PrintTextOnStripPrinterCommand(_printService);
            PrintTextOnStripPrinterResponse response = _commandExecutionFacade.ExecuteSync<PrintTextOnStripPrinterRequest, PrintTextOnStripPrinterResponse>(command, printTextOnStripPrinterRequest);
            return response;
        }

        public RegisterForEventsResponse RegisterForEvents(RegisterForEventsRequest registerForEventsRequest)
        {
            // The notifier is looked up from the request's session id before the command is built.
            // The command sees only that notifier, not the provider.
            IEventNotifier eventNotifier = _eventNotifierProvider.GetEventNotifier(registerForEventsRequest.SessionId);
            RegisterForEventsCommand command = new RegisterForEventsCommand(eventNotifier);
            RegisterForEventsResponse response = _commandExecutionFacade.ExecuteSync<RegisterForEventsRequest, RegisterForEventsResponse>(command, registerForEventsRequest);
            return response;
        }
    }
}
