/*
 * Builds the server and executor objects for the LabX remote interface from one fixed set of
 * services. The constructor rejects a null for each dependency and only stores them.
 * CreateLabXGuiServiceServer builds and initializes a new LabXGuiController on each call. The
 * manual operation executor and the dosing process executor are created on first use and then
 * cached. The same two instances go to every controller and are returned by their Create methods.
 * Only the move-rack executor is newly built on every request.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.PurgeProcess;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Rfid;
using PRIRONOR.DaVinci.BusinessLogic.StaticDetect;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DosingService;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.GuiService;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.ManualOperationService;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.DaVinci.Gui.Screens.LabXInterface;
using PRIRONOR.DaVinci.Gui.Screens.LabXInterface.ManualOperations;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.DaVinci.Devices.TerminalSpeaker;
using PRIRONOR.DaVinci.Gui.GuiServices.Dosing;
using PRIRONOR.Spectra.OperatingSystemInterface;
using PRIRONOR.DaVinci.BusinessLogic.Methods;

namespace PRIRONOR.DaVinci.Gui
{
  public class LabXGuiServiceFactory : ILabXGuiServiceFactory
  {
    #region attributes

    private readonly ITerminalSpeaker _terminalSpeaker;

    private readonly ILocalization _localization;

    private readonly ISampleChangerService _sampleChangerService;

    private readonly ISampleChangerAdjustmentApplicationFacade _sampleChangerAdjustmentApplicationFacade;

    private readonly IRfidReaderService _rfidReaderService;

    private readonly ILiquidDosingHeadDataService _liquidDosingHeadDataService;

    private readonly IDateTimeAccess _dateTimeAccess;

    private readonly IRemoteWeighingService _remoteWeighingService;

    private readonly IWeighingService _weighingService;

    private readonly ILevelingMonitor _levelingMonitor;

    private readonly IQualityStateService _qualityStateService;

    private readonly IStaticDetectionService _staticDetectionService;

    /// <summary>
    /// Turns a busy indicator into an input notifier; it is handed unchanged to each controller,
    /// which receives the busy-indicator factory alongside it.
    /// </summary>
    private readonly Func<ILabXBusyIndicator, ILabXInputNotifier> _createLabXInputNotifierFunction;

    private readonly IGuiContentSetter _guiContentSetter;

    /// <summary>
    /// Goes to both the controller and the manual operation executor, while the standalone message
    /// box service below goes only to the controller.
    /// </summary>
    private readonly IMessageBoxGuiService _messageBoxGuiService;

    /// <summary>
    /// The two weighing display controllers are shared by every controller this factory creates.
    /// </summary>
    private readonly LabXWeighingDisplayController _weighingDisplayController;

    private readonly WeighingDisplayStandbyController _weighingDisplayStandbyController;

    private readonly INavigationRoot _navigationRoot;

    private readonly ILabXGuiNotifier _guiNotifier;

    private readonly ILabXManualOperationNotifier _manualOperationNotifier;

    private readonly ILabXDosingNotifier _dosingNotifier;

    private readonly IPurgeProcessFactory _purgeProcessFactory;

    private readonly IDosingModuleService _dosingModuleService;

    private readonly IPumpService _pumpService;

    /// <summary>
    /// The two workers are used in different places: the GUI worker goes to the manual operation
    /// executor, and the business worker goes to each user inactivity service.
    /// </summary>
    private readonly IWorker _guiWorker;

    private readonly IWorker _businessWorker;

    private readonly IUiJobDisplayConditions _uiJobConditions;

    private readonly IManageDosingHeadDataGuiService _manageDosingHeadDataGuiService;

    private readonly IMessageBoxGuiService _messageBoxStandaloneGuiService;

    private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;

    /// <summary>
    /// Not readonly because it is assigned on first read of ManualOperationExecutor; the dosing
    /// field below works the same way through DosingProcessExecutor.
    /// </summary>
    private ILabXManualOperationExecutor _manualOperationExecutor;

    private ILabXDosingProcessExecutor _dosingProcessExecutor;

    #endregion

    #region constructors

    /// <summary>
    /// The warning about coupling to many classes is suppressed, since this constructor has to take
    /// every service the LabX objects need.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public LabXGuiServiceFactory(
      Func<ILabXBusyIndicator, ILabXInputNotifier> createLabXInputNotifierFunction,
      IGuiContentSetter guiContentSetter,
      IMessageBoxGuiService messageBoxGuiService,
      LabXWeighingDisplayController weighingDisplayController,
      WeighingDisplayStandbyController weighingDisplayStandbyController,
      ILabXGuiNotifier guiNotifier,
      ILabXManualOperationNotifier manualOperationNotifier,
      ILabXDosingNotifier dosingNotifier,
      IPurgeProcessFactory purgeProcessFactory,
      IDosingModuleService dosingModuleService,
      IPumpService pumpService,
      ISampleChangerService sampleChangerService,
      ISampleChangerAdjustmentApplicationFacade sampleChangerAdjustmentApplicationFacade,
      IRfidReaderService rfidReaderService,
      ILiquidDosingHeadDataService liquidDosingHeadDataService,
      IDateTimeAccess dateTimeAccess,
      IRemoteWeighingService remoteWeighingService,
      IWeighingService weighingService,
      ILevelingMonitor levelingMonitor,
      IQualityStateService qualityStateService,
      IStaticDetectionService staticDetectionService,
      IWorker guiWorker,
      IWorker businessWorker,
      INavigationRoot navigationRoot,
      IUiJobDisplayConditions uiJobConditions,
      ILocalization localization,
      ITerminalSpeaker terminalSpeaker,
      IManageDosingHeadDataGuiService manageDosingHeadDataGuiService,
      IMessageBoxGuiService messageBoxStandaloneGuiService,
      IWeighingTaskApplicationFacade weighingTaskApplicationFacade)
    {
      // ThrowIfNull returns its argument, so each line checks and stores in one step. Construction
      // stops at the first null in this listed order, which differs from the parameter order.
      _purgeProcessFactory = ParameterHelper.ThrowIfNull(purgeProcessFactory, nameof(purgeProcessFactory));
      _sampleChangerService = ParameterHelper.ThrowIfNull(sampleChangerService, nameof(sampleChangerService));
      _sampleChangerAdjustmentApplicationFacade = ParameterHelper.ThrowIfNull(sampleChangerAdjustmentApplicationFacade, nameof(sampleChangerAdjustmentApplicationFacade));
      _navigationRoot = ParameterHelper.ThrowIfNull(navigationRoot, nameof(navigationRoot));
      _guiNotifier = ParameterHelper.ThrowIfNull(guiNotifier, nameof(guiNotifier));
      _manualOperationNotifier = ParameterHelper.ThrowIfNull(manualOperationNotifier, nameof(manualOperationNotifier));
      _dosingNotifier = ParameterHelper.ThrowIfNull(dosingNotifier, nameof(dosingNotifier));
      _dosingModuleService = ParameterHelper.ThrowIfNull(dosingModuleService, nameof(dosingModuleService));
      _pumpService = ParameterHelper.ThrowIfNull(pumpService, nameof(pumpService));
      _rfidReaderService = ParameterHelper.ThrowIfNull(rfidReaderService, nameof(rfidReaderService));
      _liquidDosingHeadDataService = ParameterHelper.ThrowIfNull(liquidDosingHeadDataService, nameof(liquidDosingHeadDataService));
      _dateTimeAccess = ParameterHelper.ThrowIfNull(dateTimeAccess, nameof(dateTimeAccess));
      _remoteWeighingService = ParameterHelper.ThrowIfNull(remoteWeighingService, nameof(remoteWeighingService));
      _weighingService = ParameterHelper.ThrowIfNull(weighingService, nameof(weighingService));
      _levelingMonitor = ParameterHelper.ThrowIfNull(levelingMonitor, nameof(levelingMonitor));
      _qualityStateService = ParameterHelper.ThrowIfNull(qualityStateService, nameof(qualityStateService));
      _staticDetectionService = ParameterHelper.ThrowIfNull(staticDetectionService, nameof(staticDetectionService));
      _guiWorker = ParameterHelper.ThrowIfNull(guiWorker, nameof(guiWorker));
      _businessWorker = ParameterHelper.ThrowIfNull(businessWorker, nameof(businessWorker));
      _createLabXInputNotifierFunction = ParameterHelper.ThrowIfNull(createLabXInputNotifierFunction, nameof(createLabXInputNotifierFunction));
      _guiContentSetter = ParameterHelper.ThrowIfNull(guiContentSetter, nameof(guiContentSetter));
      _messageBoxGuiService = ParameterHelper.ThrowIfNull(messageBoxGuiService, nameof(messageBoxGuiService));
      _weighingDisplayController = ParameterHelper.ThrowIfNull(weighingDisplayController, nameof(weighingDisplayController));
      _weighingDisplayStandbyController = ParameterHelper.ThrowIfNull(weighingDisplayStandbyController, nameof(weighingDisplayStandbyController));
      _uiJobConditions = ParameterHelper.ThrowIfNull(uiJobConditions, nameof(uiJobConditions));
      _localization = ParameterHelper.ThrowIfNull(localization, nameof(localization));
      _terminalSpeaker = ParameterHelper.ThrowIfNull(terminalSpeaker, nameof(terminalSpeaker));
      _manageDosingHeadDataGuiService = ParameterHelper.ThrowIfNull(manageDosingHeadDataGuiService, nameof(manageDosingHeadDataGuiService));
      _messageBoxStandaloneGuiService = ParameterHelper.ThrowIfNull(messageBoxStandaloneGuiService, nameof(messageBoxStandaloneGuiService));
      _weighingTaskApplicationFacade = ParameterHelper.ThrowIfNull(weighingTaskApplicationFacade, nameof(weighingTaskApplicationFacade));
    }

    #endregion

    #region methods

    /// <summary>
    /// Each call builds a new controller and a new window transition handler, but reuses all stored
    /// services and both cached executors.
    /// </summary>
    public ILabXGuiServiceServer CreateLabXGuiServiceServer()
    {
      var guiController = new LabXGuiController(
        () => new LabXBusyIndicator(),
        _createLabXInputNotifierFunction,
        () => new LabXUserInactivityService(_guiNotifier, _businessWorker),
        _guiNotifier,
        _guiContentSetter,
        new LabXDaVinciWindowTransitionHandler(_navigationRoot),
        _weighingDisplayController,
        _weighingDisplayStandbyController,
        ManualOperationExecutor,
        DosingProcessExecutor,
        _navigationRoot,
        _uiJobConditions,
        _terminalSpeaker,
        _localization,
        _messageBoxGuiService,
        _messageBoxStandaloneGuiService,
        _weighingTaskApplicationFacade);

      // Init runs before the controller is returned, so callers only ever receive an initialized
      // controller.
      guiController.Init();

      return guiController;
    }

    /// <summary>
    /// Despite its name, this returns the cached executor, the same instance that every GUI
    /// controller from this factory holds.
    /// </summary>
    public ILabXManualOperationExecutor CreateManualOperationExecutor()
    {
      return ManualOperationExecutor;
    }

    /// <summary>
    /// Like CreateManualOperationExecutor, this returns the shared cached instance instead of
    /// building a new one.
    /// </summary>
    public ILabXDosingProcessExecutor CreateDosingProcessExecutor()
    {
      return DosingProcessExecutor;
    }

    /// <summary>
    /// Unlike the other two executors, this one is not cached: each call returns a fresh instance
    /// built from the sample changer service and dosing notifier.
    /// </summary>
    public ILabXDosingMoveRackExecutor CreateDosingMoveRackExecutor()
    {
      var dosingMoveRackExecutor = new LabXDosingMoveRackExecutor(_sampleChangerService, _dosingNotifier);
      return dosingMoveRackExecutor;
    }

    /// <summary>
    /// Creates the executor on first read from the stored services and returns the same instance
    /// afterwards.
    /// </summary>
    private ILabXManualOperationExecutor ManualOperationExecutor
    {
      get
      {
        if (_manualOperationExecutor == null)
        {
          _manualOperationExecutor = new LabXManualOperationExecutor(
            _purgeProcessFactory,
            _dosingModuleService,
            _pumpService,
            _sampleChangerService,
            _sampleChangerAdjustmentApplicationFacade,
            _liquidDosingHeadDataService,
            _manualOperationNotifier,
            _messageBoxGuiService,
            _guiContentSetter,
            _navigationRoot,
            _guiWorker,
            _localization,
            _manageDosingHeadDataGuiService);
        }

        return _manualOperationExecutor;
      }
    }

    /// <summary>
    /// Same lazy pattern as ManualOperationExecutor, built from the RFID, time, weighing, leveling,
    /// quality and static detection services.
    /// </summary>
    private ILabXDosingProcessExecutor DosingProcessExecutor
    {
      get
      {
        if (_dosingProcessExecutor == null)
        {
          _dosingProcessExecutor = new LabXDosingProcessExecutor(
            _rfidReaderService,
            _dateTimeAccess,
            _remoteWeighingService,
            _weighingService,
            _levelingMonitor,
            _qualityStateService,
            _staticDetectionService);
        }

        return _dosingProcessExecutor;
      }
    }

    #endregion
  }
}
