/*
 * Builds the presentation layer on top of an already populated IoC container and keeps the screens
 * in step with the business logic. The constructor sets the root visual and navigation, sets up
 * the keyboard and picker services, creates the command execution strategy, and then registers
 * every GUI service through RegisterGuiServices. Only after that does it subscribe to application,
 * settings and functional-test events. Those handlers can be raised on any thread, so they hand
 * their work to the GUI worker and then navigate between contexts according to operation state,
 * logged-in user, LabX connection, standby and the running test. Dispose detaches the handlers and
 * unregisters and disposes what was registered.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Barcode;
using PRIRONOR.DaVinci.BusinessLogic.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer;
using PRIRONOR.DaVinci.BusinessLogic.Communication.XmlExport;
using PRIRONOR.DaVinci.BusinessLogic.DeveloperTools;
using PRIRONOR.DaVinci.BusinessLogic.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.PurgeProcess;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Inactivity;
using PRIRONOR.DaVinci.BusinessLogic.License;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.DosingJobList;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX;
using PRIRONOR.DaVinci.BusinessLogic.Network;
using PRIRONOR.DaVinci.BusinessLogic.OperationController;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Bluetooth;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.PeripheralManager;
using PRIRONOR.DaVinci.BusinessLogic.Printing.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Production.FunctionalTests;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.Reset;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Rfid;
using PRIRONOR.DaVinci.BusinessLogic.Service;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.StaticDetect;
using PRIRONOR.DaVinci.BusinessLogic.SystemConfiguration.SystemSettings;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Configuration;
using PRIRONOR.DaVinci.Devices.DeviceState;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.DaVinci.Devices.SoundResources;
using PRIRONOR.DaVinci.Devices.TerminalDisplay;
using PRIRONOR.DaVinci.Devices.TerminalSpeaker;
using PRIRONOR.DaVinci.Gui.GuiServices;
using PRIRONOR.DaVinci.Gui.GuiServices.CaptureDoorOpening;
using PRIRONOR.DaVinci.Gui.GuiServices.CaptureWeight;
using PRIRONOR.DaVinci.Gui.GuiServices.CommandExecution;
using PRIRONOR.DaVinci.Gui.GuiServices.Dosing;
using PRIRONOR.DaVinci.Gui.GuiServices.Header.PropertyComputation;
using PRIRONOR.DaVinci.Gui.GuiServices.LabX;
using PRIRONOR.DaVinci.Gui.GuiServices.Localization;
using PRIRONOR.DaVinci.Gui.GuiServices.OperationController;
using PRIRONOR.DaVinci.Gui.GuiServices.Rfid;
using PRIRONOR.DaVinci.Gui.GuiServices.Service;
using PRIRONOR.DaVinci.Gui.GuiServices.StaticChargeAvoidance;
using PRIRONOR.DaVinci.Gui.GuiServices.Weighing;
using PRIRONOR.DaVinci.Gui.Helpers;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.DaVinci.Gui.Screens.Methods;
using PRIRONOR.DaVinci.LabXContracts;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard;
using PRIRONOR.Spectra.GuiFramework.GuiServices.Picker;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.OperatingSystemInterface;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// The MASTER of the presentation layer.
	/// </summary>
	/// <remarks>
	/// All GUI-side object of the DaVinci application are created and wired here.
	/// </remarks>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	public class DaVinciGui : IDisposable
	{
		#region constants...

		/// <summary>
		/// Shared log4net logger for the class. Only the automatic log-off handler writes to it.
		/// </summary>
		private static readonly ILog Logger = LogManager.GetLogger(typeof(DaVinciGui));

		#endregion

		#region members ...

		/// <summary>
		/// Created in the constructor. It is initialized when the operation state enters a state
		/// that needs live weighing content and torn down when it leaves one (see
		/// DoesStateRequireActiveWeighingController). Dispose disposes it and sets it to null.
		/// </summary>
		private WeighingDisplayController _weighingDisplayController;
		/// <summary>
		/// Created before UpdateLabXControls so the LabX GUI service factory can receive it. It is
		/// initialized on every change into a LabX operation state and torn down when switching
		/// from LabX back to a standalone state.
		/// </summary>
		private LabXWeighingDisplayController _labXWeighingDisplayController;
		/// <summary>
		/// Readonly and created first. It is handed to the LabX factory, initialized once startup
		/// finishes without a hardware error, and flagged by NavigateLabXConnectingScreen while the
		/// connecting screen is shown.
		/// </summary>
		private readonly WeighingDisplayStandbyController _weighingDisplayStandbyController;

		/// <summary>
		/// Besides executing commands, its IsAutomaticStandbyAllowed and IsAutomaticLogoutAllowed
		/// flags decide whether the standby and automatic log-off events are acted upon. It is also
		/// passed to several weighing GUI services.
		/// </summary>
		private readonly CommandExecutionStrategy _commandExecutionStrategy;
		/// <summary>
		/// Created in the constructor but started only when startup ends in a state that is not a
		/// hardware error state.
		/// </summary>
		private readonly CommandExecutionMonitor _commandExecutionMonitor;

		/// <summary>
		/// The thread that all navigation and view-model work runs on. Event handlers test
		/// CheckAccess and re-post themselves through DoTask when they are called from another
		/// thread.
		/// </summary>
		private readonly ISyncWorker _guiWorker;
		private readonly ILoadcellSettings _loadcellSettings;
		private readonly IKeyboardService _keyboardService;
		private readonly INavigationRoot _navigationRoot;

		/// <summary>
		/// Activated at the end of localization setup in the constructor and deactivated as the
		/// first step of Dispose.
		/// </summary>
		private readonly LocalizationManager _localizationMonitor;

		private readonly IocContainer _iocContainer;
		/// <summary>
		/// Copy of SystemSettings.Communication.LabXMode. It is refreshed each time
		/// UpdateLabXControls rebuilds the LabX registrations.
		/// </summary>
		private LabXMode _labXMode;
		/// <summary>
		/// Assigned only when RegisterGuiServices creates the IApplicationGuiStateProvider
		/// registration itself. It is started after startup and passed to the LabX factory and the
		/// standalone controller.
		/// </summary>
		private ApplicationGuiStateProvider _applicationGuiStateProvider;
		/// <summary>
		/// Assigned only when RegisterGuiServices creates the IHeaderGuiService registration. It is
		/// configured and started when startup completes, and started again on entry into a LabX
		/// state.
		/// </summary>
		private HeaderGuiService _headerGuiService;
		/// <summary>
		/// Built from the container when startup completes. It is kept here so
		/// UnregisterGuiServices can dispose it.
		/// </summary>
		private HeaderGuiServiceConfiguration _headerGuiServiceConfiguration;
		/// <summary>
		/// Created once in RegisterGuiServices and started after startup. The adjustment GUI
		/// service calls its UpdateStandaloneContent when an adjustment stops running.
		/// </summary>
		private StandaloneGuiController _standaloneGuiController;
		private BarcodeScannerAdapter _barcodeScannerAdapter;

		/// <summary>
		/// Guards Dispose(bool) so the teardown sequence runs at most once.
		/// </summary>
		private volatile bool _disposed;
		/// <summary>
		/// Language the cached views were last built for. It starts from
		/// SystemSettings.Balance.Language, and RecreateViewsIfNecessary compares against it and
		/// updates it after each rebuild.
		/// </summary>
		private Language _lastRecreateAllCachedViewsLanguage;
		private ILocalization _localization;
		/// <summary>
		/// Exists only when the diagnostic-overlay flag file is set. It listens for disk-drive
		/// attach events until the overlay has been shown once.
		/// </summary>
		private DeviceNotificationService _devStickAvailabilityNotifier;
		/// <summary>
		/// One-shot timer created on first use and re-armed by each request. Repeated requests
		/// therefore collapse into a single overlay check.
		/// </summary>
		private Timer _devStickAvailabilityNotificationDelay;

		#endregion

		#region .ctors and finalizer ...

		/// <summary>
		/// Wires the GUI in a fixed order. The root visual must exist before MainPage can be found
		/// by name, and the keyboard service must be registered before ApplySystemSettings.
		/// RegisterGuiServices must run before the event subscriptions, before UpdateLabXControls,
		/// and before the main page view model asks for IFlyInController and
		/// IApplicationGuiStateProvider, because all of these resolve services it registers.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
		public DaVinciGui(
			IocContainer iocContainer,
			INavigationRoot navigationRoot,
			ISyncWorker guiWorker)
		{
			// Created before anything else because the LabX factory built in UpdateLabXControls
			// takes it as an argument.
			_weighingDisplayStandbyController = new WeighingDisplayStandbyController();

			_iocContainer = iocContainer.ThrowIfNull("iocContainer");

			_navigationRoot = navigationRoot.ThrowIfNull("navigationRoot");

			_guiWorker = guiWorker.ThrowIfNull("guiWorker");
			// GlobalProperties is later read by the header property computations and disposed in
			// Dispose. The comparer factory is registered for consumers elsewhere in the
			// container.
			_iocContainer.RegisterStaticInstance<IGlobalProperties>(new GlobalProperties());

			_iocContainer.RegisterStaticInstance<IWeightUnitOrderComparerFactory>(new WeightUnitOrderComparerFactory());

			// The application instance is kept only as a local here. Its events are subscribed
			// further down, and it is resolved again wherever it is needed later.
			IDaVinciApplication daVinciApplication = _iocContainer.GetInstance<IDaVinciApplication>();
			_localization = _iocContainer.GetInstance<ILocalization>();
			// Seeds the language comparison used by RecreateViewsIfNecessary, so the first login
			// triggers a rebuild only if the culture-mapped language differs from this setting.
			_lastRecreateAllCachedViewsLanguage = SystemSettings.Balance.Language;
			_localizationMonitor = new LocalizationManager(daVinciApplication, _guiWorker, _localization);
			_localizationMonitor.Activate();

			// The same terminal flag selects the hosting page, the navigation registration set,
			// the keyboard size and the picker view manager.
			bool isXsrTerminal = TypeDataSettings.IsXsrTerminal;
			Application.Current.RootVisual = isXsrTerminal
				? (UIElement) new HostingPageXsr()
				: new HostingPageXpr();

			IViewModelFactoryMethodRegistry viewModelFactoryMethodRegistry =
				_iocContainer.GetInstance<IViewModelFactoryMethodRegistry>();

			var navigationRegistration = new Navigation.Registration(_navigationRoot, viewModelFactoryMethodRegistry);
			// Navigation contexts and their view-model factories are registered before any view
			// model is created or navigation requested.
			navigationRegistration.Load(isXsrTerminal);

			MainPageViewModel mainPageViewModel = new MainPageViewModel(_navigationRoot, false);

			// Works only because RootVisual was assigned above. The page is looked up by its XAML
			// name inside the hosting page.
			MainPage mainPage = ((FrameworkElement) Application.Current.RootVisual).FindName<MainPage>("MainPage");
			mainPage.DataContext = mainPageViewModel;

			ILoadcell loadcell = _iocContainer.GetInstance<ILoadcell>();
			// Wraps the loadcell for the GUI and is registered as a singleton. Dispose resolves it
			// again to dispose it.
			var guiWeightStream = new GuiWeightStream(loadcell);
			_iocContainer.RegisterStaticInstance<IGuiWeightStream>(guiWeightStream);

			// Keyboard dimensions follow the terminal: 480×272 for the XSR hosting page, 800×480
			// otherwise.
			var keyboardSize = isXsrTerminal ? new Size(480, 272) : new Size(800, 480);
			KeyboardService.Initialize(
				FrameKeys.MainPageKeyboard,
				new IKeyboardViewManager[]
				{
					new Navigation.DefaultKeyboardViewManager(),
					new CustomKeyboardViewManager(isXsrTerminal, _navigationRoot)
				},
				new DefaultKeyboardPageFactory(),
				keyboardSize);
			// KeyboardService.Initialize publishes the service in IocContainer.Default. It is read
			// from there and registered in the injected container so ApplySystemSettings and
			// CaptureWeightGuiService can use it.
			_keyboardService = IocContainer.Default.GetInstance<IKeyboardService>();
			_iocContainer.RegisterStaticInstance(_keyboardService);

			PickerService.Initialize(
				FrameKeys.MainPageDateTimePicker,
				isXsrTerminal
					? new Navigation.DefaultSmallPickerViewManager()
					: (IPickerViewManager) new Navigation.DefaultPickerViewManager());
			// The picker service follows the same route as the keyboard service, from
			// IocContainer.Default into the injected container.
			IPickerService pickerService = IocContainer.Default.GetInstance<IPickerService>();
			_iocContainer.RegisterStaticInstance(pickerService);

			_loadcellSettings = _iocContainer.GetInstance<ILoadcellSettings>();

			IWeighingTaskApplicationFacade weighingTaskApplicationFacade = _iocContainer.GetInstance<IWeighingTaskApplicationFacade>();
			IDosingJobListExecutor dosingJobExecutor = _iocContainer.GetInstance<IDosingJobListExecutor>();
			// The strategy is registered before RegisterGuiServices, so the weighing GUI services
			// built there can receive the same instance.
			_commandExecutionStrategy =
				new CommandExecutionStrategy(_navigationRoot, _guiWorker, weighingTaskApplicationFacade, dosingJobExecutor);
			_iocContainer.RegisterStaticInstance<ICommandExecutionStrategy>(_commandExecutionStrategy);

			IBarcodeMessenger barcodeMessenger = _iocContainer.GetInstance<IBarcodeMessenger>();
			// The adapter is kept in a field only so Dispose can release it.
			_barcodeScannerAdapter = new BarcodeScannerAdapter(barcodeMessenger);

			// Every GUI service is created here, including the header service and the application
			// GUI state provider that the operation-state handler relies on.
			RegisterGuiServices();

			// These events may arrive on business threads. Each handler either checks CheckAccess
			// or posts its work to the GUI worker.
			daVinciApplication.BlockStateChanged += OnBlockStateChanged;
			daVinciApplication.GuiUserChanged += OnGuiUserChanged;
			daVinciApplication.OperationStateChanged += OnOperationStateChanged;
			daVinciApplication.ShutdownRequested += OnShutdownRequested;

			// Changes to LabXMode or LabXServicePort rebuild the LabX registrations. Dispose
			// removes this subscription only when it can still resolve IDaVinciApplication.
			SystemSettings.Communication.PropertyChanged += CommunicationOnPropertyChanged;

			IFunctionalTestService functionalTestService = _iocContainer.GetInstance<IFunctionalTestService>();
			functionalTestService.PropertyChanged += OnFunctionalTestServicePropertyChanged;

			// Uses the keyboard service registered above, so it cannot move before the keyboard
			// initialization.
			ApplySystemSettings();

			ApplyDeveloperToolSettings();

			// Only constructed here. Starting it is deferred until startup finishes in a state
			// without a hardware error.
			_commandExecutionMonitor = new CommandExecutionMonitor();

			_weighingDisplayController = new WeighingDisplayController();
			_labXWeighingDisplayController = new LabXWeighingDisplayController();
			_labXMode = SystemSettings.Communication.LabXMode;
			// Must follow the creation of _labXWeighingDisplayController, which the LabX factory
			// captures. It also needs the LabX message box registered by RegisterGuiServices.
			UpdateLabXControls();

			// These two registrations come from RegisterGuiServices or from whoever registered
			// them before it.
			mainPageViewModel.RegisterFlyInController(_iocContainer.GetInstance<IFlyInController>());
			mainPageViewModel.RegisterApplicationGuiStateProvider(_iocContainer.GetInstance<IApplicationGuiStateProvider>());
		}

		#endregion

		#region public members...

		#region Dispose pattern...

		/// <summary>
		/// Implementation of the <see cref="IDisposable.Dispose" /> method,
		/// which is part of the dispose pattern.
		/// </summary>
		public void Dispose()
		{
			// Delegates to Dispose(bool). A second call does nothing because _disposed is already
			// set.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion

		#endregion

		#region private members...

		#region event handlers triggered by the business logic layer

		/// <summary>
		/// Enables the diagnostics overlay only when a persistent flag file exists under the temp
		/// directory. Without the flag it returns before creating the notifier or the timer, and
		/// Dispose skips both.
		/// </summary>
		private void ApplyDeveloperToolSettings()
		{
			IFileSystem fileSystem = _iocContainer.GetInstance<IFileSystem>();
			var overlayFilePath = Path.Combine(fileSystem.Catalog.TempDirectory, "FlagsCommon/ShowDiagnosticOverlay");
			bool showOverlay = PersistentFlag.Read(overlayFilePath);
			if (!showOverlay)
			{
				return;
			}

			_devStickAvailabilityNotifier = new DeviceNotificationService();
			// Listens only for the disk-drive device class. Other USB devices never reach
			// OnUsbDiskDriveChanged.
			_devStickAvailabilityNotifier.StartListener(new List<Guid> { DeviceClass.DiskDrive });
			_devStickAvailabilityNotifier.UsbDeviceChanged += OnUsbDiskDriveChanged;

			// Check at startup, if there is already a stick connected.
			// This will NOT generate an attach event of the DeviceNotificationService
			ShowDiagnosticsOverlayIfAllowedWithDelay(10000);
		}

		/// <summary>
		/// Detach events are ignored. Only an attach schedules a delayed check, 5.5 s here against
		/// 10 s at startup.
		/// </summary>
		private void OnUsbDiskDriveChanged(object sender, UsbDeviceChangedEventArgs eventArgs)
		{
			if (!eventArgs.Attached)
			{
				return;
			}

			// Some USB devices are recognized on attach (~2s), but they are unaccessible for
			// for the DeviceNotificationService, so that Mass Storage Device is not recognized on detach.
			// A delayed attempt to show the overlay for a new connected USB drive works
			ShowDiagnosticsOverlayIfAllowedWithDelay(5500);
		}

		/// <summary>
		/// The timer is created dormant (infinite due time and period), and Change then arms it as
		/// a one-shot. A request made before it fires restarts the countdown. For example, an
		/// attach at 0 ms sets the check to 5500 ms, and a second attach at 2000 ms moves it to
		/// 7500 ms, so only one check runs.
		/// </summary>
		private void ShowDiagnosticsOverlayIfAllowedWithDelay(int timeToRecognizeDevStick)
		{
			_devStickAvailabilityNotificationDelay = _devStickAvailabilityNotificationDelay
				?? new Timer(OnUsbDiskDriveAttachedDelayIsDue, null, Timeout.Infinite, Timeout.Infinite);
			_devStickAvailabilityNotificationDelay.Change(timeToRecognizeDevStick, Timeout.Infinite);
		}

		/// <summary>
		/// Timer callbacks run on a thread-pool thread, so the check is posted to the GUI worker
		/// where navigation is allowed.
		/// </summary>
		private void OnUsbDiskDriveAttachedDelayIsDue(object state)
		{
			_guiWorker.DoTask(() => ShowDiagnosticsOverlayIfAllowed());
		}

		/// <summary>
		/// If developer tools are not allowed, the method returns with the listener still active,
		/// so a later stick attach tries again. Once allowed, the listener is detached and stopped
		/// whether or not navigation was needed.
		/// </summary>
		private void ShowDiagnosticsOverlayIfAllowed()
		{
			bool overlayIsAllowed = DeveloperToolsHelper.AreDeveloperToolsAllowed();
			if (!overlayIsAllowed)
			{
				return;
			}

			// Navigates only when the diagnostics scope has no active context, so a second trigger
			// does not stack another navigation.
			if (_navigationRoot.GetActiveContextKey(ScopeKeys.Diagnostics) == null)
			{
				_navigationRoot.NavigateToContext(ScopeKeys.Diagnostics, ContextKeys.Diagnostics, new NavigationTicket());
			}

			if (!ReferenceEquals(_devStickAvailabilityNotifier, null))
			{
				// Stick Notifications are needed only once.
				_devStickAvailabilityNotifier.UsbDeviceChanged -= OnUsbDiskDriveChanged;
				_devStickAvailabilityNotifier.StopListener();
			}
		}

		/// <summary>
		/// Both watched property names lead to the same rebuild. Changes to any other communication
		/// setting are ignored.
		/// </summary>
		private void CommunicationOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
		{
			if (args.PropertyName == "LabXMode")
			{
				UpdateLabXControls();
			}
			else if (args.PropertyName == "LabXServicePort")
			{
				UpdateLabXControls();
			}
		}

		/// <summary>
		/// Rebuilds the LabX GUI registrations from the current settings. Any existing
		/// ILabXGuiOperationService and ILabXGuiServiceFactory entries are removed first. New ones
		/// are registered only when the mode is not Inactive, so after a switch to Inactive both
		/// types are absent from the container.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
		private void UpdateLabXControls()
		{
			// The out values are not used. TryGetInstance serves only as a presence check before
			// unregistering.
			if (_iocContainer.TryGetInstance(out ILabXGuiOperationService unused))
			{
				_iocContainer.UnregisterEntries<ILabXGuiOperationService>();
			}

			if (_iocContainer.TryGetInstance(out ILabXGuiServiceFactory unused2))
			{
				_iocContainer.UnregisterEntries<ILabXGuiServiceFactory>();
			}

			_labXMode = SystemSettings.Communication.LabXMode;

			// Every dependency below is resolved fresh on each rebuild, so the factory always
			// receives whatever the container currently holds.
			if (_labXMode != LabXMode.Inactive)
			{
				var businessWorker = _iocContainer.GetInstance<IWorker>("BusinessWorker");
				var guiNotifier = _iocContainer.GetInstance<ILabXGuiNotifier>();
				var manualOperationNotifier = _iocContainer.GetInstance<ILabXManualOperationNotifier>();
				var dosingNotifier = _iocContainer.GetInstance<ILabXDosingNotifier>();
				var purgeProcessFactory = _iocContainer.GetInstance<IPurgeProcessFactory>();
				var dosingModuleService = _iocContainer.GetInstance<IDosingModuleService>();
				var pumpService = _iocContainer.GetInstance<IPumpService>();
				var sampleChanger = _iocContainer.GetInstance<ISampleChangerService>();
				var sampleChangerAdjustmentFacade = _iocContainer.GetInstance<ISampleChangerAdjustmentApplicationFacade>();
				var rfidReaderService = _iocContainer.GetInstance<IRfidReaderService>();
				var dosingHeadDataService = _iocContainer.GetInstance<ILiquidDosingHeadDataService>();
				var dateTime = _iocContainer.GetInstance<IDateTimeAccess>();
				var remoteWeighingService = _iocContainer.GetInstance<IRemoteWeighingService>();
				var weighingService = _iocContainer.GetInstance<IWeighingService>();
				var levelingMonitor = _iocContainer.GetInstance<ILevelingMonitor>();
				var qualityService = _iocContainer.GetInstance<IQualityStateService>();
				var operationProvider = _iocContainer.GetInstance<IResourceManager<IStaticDetectionService>>()
					.ReadOnlyResource;
				var labXMessageBox = _iocContainer.GetInstance<IMessageBoxGuiService>("MessageBoxGuiServiceLabX");
				var standaloneMessageBox = _iocContainer.GetInstance<IMessageBoxGuiService>();
				var app = _iocContainer.GetInstance<IDaVinciApplication>();
				var localization = _iocContainer.GetInstance<ILocalization>();
				var speaker = _iocContainer.GetInstance<ITerminalSpeaker>();
				var headDataGuiService = _iocContainer.GetInstance<IManageDosingHeadDataGuiService>();
				var job = _iocContainer.GetInstance<IWeighingTaskApplicationFacade>();
				// The first argument is a delegate that builds a LabXInputNotifier for each
				// indicator on demand. The remaining arguments are shared instances.
				var labXfactory = new LabXGuiServiceFactory(
					indicator => new LabXInputNotifier(indicator, guiNotifier, _applicationGuiStateProvider),
					_applicationGuiStateProvider,
					labXMessageBox,
					_labXWeighingDisplayController,
					_weighingDisplayStandbyController,
					guiNotifier,
					manualOperationNotifier,
					dosingNotifier,
					purgeProcessFactory,
					dosingModuleService,
					pumpService,
					sampleChanger,
					sampleChangerAdjustmentFacade,
					rfidReaderService,
					dosingHeadDataService,
					dateTime,
					remoteWeighingService,
					weighingService,
					levelingMonitor,
					qualityService,
					operationProvider,
					_guiWorker,
					businessWorker,
					_navigationRoot,
					new UiJobDisplayConditions(app, _navigationRoot),
					localization,
					speaker,
					headDataGuiService,
					standaloneMessageBox,
					job);
				_iocContainer.RegisterStaticInstance<ILabXGuiServiceFactory>(labXfactory);

				// The operation service combines the operation controller with the routine-test
				// and adjustment GUI services registered in RegisterGuiServices.
				var operationService = new LabXGuiOperationService(
					_iocContainer.GetInstance<IOperationController>(),
					_iocContainer.GetInstance<IRoutineTestGuiService>(),
					_iocContainer.GetInstance<IAdjustmentGuiService>());
				_iocContainer.RegisterStaticInstance<ILabXGuiOperationService>(operationService);
			}
		}

		/// <summary>
		/// Applies the saved keyboard layout and turns on the key-press sound when configured. The
		/// method only enables the sound and never disables it.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
		private void ApplySystemSettings()
		{
			var keyboardService = _iocContainer.GetInstance<IKeyboardService>();

			keyboardService.SetActiveKeyboardLanguage(SystemSettings.Balance.KeyboardLayout);
			if (SystemSettings.Balance.PlaySoundOnKeyPress)
			{
				keyboardService.EnableKeyPressSound(SoundResources.KeyPress);
			}
		}

		/// <summary>
		/// Central reaction to operation-state transitions, always executed on the GUI worker. It
		/// first switches the weighing display controller, then runs one-time startup wiring when
		/// leaving a startup state. After that it picks navigation for firmware update, elevated
		/// login, error, standalone or LabX states, in that priority, returning early where a state
		/// fully decides the screen.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		private void OnOperationStateChanged(object sender, OperationStateChangedEventArgs eventArgs)
		{
			// When raised off the GUI thread, the handler re-posts itself with the same sender and
			// arguments and returns, so the rest of the method only ever runs on the GUI worker.
			if (!_guiWorker.CheckAccess())
			{
				_guiWorker.DoTask(() => OnOperationStateChanged(sender, eventArgs));
				return;
			}

			var application = (IDaVinciApplication)sender;

			OperationState currentState = eventArgs.CurrentState;
			OperationState previousState = eventArgs.PreviousState;

			// The controller changes only on an edge. For example, going from a standalone state
			// to a hardware error state (true to false) tears it down, going back initializes it,
			// and two states with the same answer leave it alone.
			if (DoesStateRequireActiveWeighingController(previousState) &&
				!DoesStateRequireActiveWeighingController(currentState))
			{
				_weighingDisplayController.Teardown();
			}
			else if (!DoesStateRequireActiveWeighingController(previousState) &&
				DoesStateRequireActiveWeighingController(currentState))
			{
				_weighingDisplayController.Initialize();
			}

			// Runs once when the state moves from any startup state to a non-startup state other
			// than Shutdown. This is where the services that need a running application are
			// started and the standby and log-off handlers are attached.
			if (previousState.IsStartupState() && !currentState.IsStartupState() && currentState != OperationState.Shutdown)
			{
				_applicationGuiStateProvider.Start();

				_commandExecutionStrategy.Start();

				// In a hardware error state the monitor, standby and log-off handlers, the standby
				// controller and the task and routine-test activation are skipped. The standalone
				// controller, fly-ins and header still start.
				if (!currentState.IsHardwareErrorState())
				{
					_commandExecutionMonitor.Start();

					IStandbyService standbyService =
						_iocContainer.GetInstance<IStandbyService>();
					// Subscribed here rather than in the constructor, so standby and automatic
					// log-off are handled only after startup completed without a hardware error.
					standbyService.Standby += OnStandby;

					IAutomaticLogOffService automaticLogOffService =
						_iocContainer.GetInstance<IAutomaticLogOffService>();
					automaticLogOffService.AutomaticLogOff += OnAutomaticLogOff;

					_weighingDisplayStandbyController.Initialize();

					// Only created in *Standalone* weighing mode.
					if (_loadcellSettings.OperatingMode != OperatingMode.LabX)
					{
						IWeighingTaskGuiService weighingTaskGuiService = _iocContainer.GetInstance<IWeighingTaskGuiService>();
						weighingTaskGuiService.Activate();
					}

					IRoutineTestGuiService routineTestGuiService = _iocContainer.GetInstance<IRoutineTestGuiService>();
					routineTestGuiService.Activate();
				}

				// Relies on RegisterGuiServices having created the controller.
				_standaloneGuiController.Start();

				IFlyInController flyInGuiService = _iocContainer.GetInstance<IFlyInController>();
				flyInGuiService.Start();

				// The configuration is regenerated from the container and kept in a field so
				// UnregisterGuiServices can dispose it.
				_headerGuiServiceConfiguration = GenerateHeaderGuiServiceConfiguration(_iocContainer);
				_headerGuiService.Configure(_headerGuiServiceConfiguration);
				_headerGuiService.Start();

				// Shows the header once startup is over, whichever state follows.
				_navigationRoot.NavigateToContext(ScopeKeys.Header, ContextKeys.Header);
			}

			// Adjustment activates the weighing task GUI service even in LabX operating mode,
			// where the startup block skips it.
			if (currentState == OperationState.Adjustment)
			{
				var weighingTaskGuiService = _iocContainer.GetInstance<IWeighingTaskGuiService>();
				weighingTaskGuiService.Activate();
			}

			// A firmware update state takes over the screen. The method returns so none of the
			// login, error or LabX navigation below runs.
			if (currentState.IsFirmwareUpdateState())
			{
				IFirmwareUpdateService firmwareUpdateService = _iocContainer.GetInstance<IFirmwareUpdateService>();

				// Continue firmware update after restart.
				firmwareUpdateService.ContinueScenario();

				ShowFirmwareUpdateUserInterface(_navigationRoot, firmwareUpdateService);
				return;
			}

			// Elevated login always goes to the login context and skips the checks below.
			if (currentState == OperationState.ElevatedLogin)
			{
				_navigationRoot.NavigateToContext(ScopeKeys.Login, ContextKeys.Login);
				return;
			}

			// In the error state, the screen changes only when nobody is logged in. It shows login
			// when user management is enabled and the error screen otherwise. With a user present,
			// nothing more happens.
			if (currentState == OperationState.Error)
			{
				if (application.GuiUser == null)
				{
					if (SystemSettings.Security.UserManagementEnabled)
					{
						_navigationRoot.NavigateToContext(ScopeKeys.Login, ContextKeys.Login);
						return;
					}

					_navigationRoot.NavigateToContext(ScopeKeys.StandaloneContent, ContextKeys.ErrorScreen);
					return;
				}
			}
			else if (currentState.IsStandaloneState())
			{
				// Switching from LabX to standalone undoes the LabX wiring under a busy indicator.
				// It removes the connection handler and the barcode forwarding, hides the LabX
				// status bar and sets the local default user.
				if (previousState.IsLabXState())
				{
					var busyIndicatorService = _iocContainer.GetInstance<IBusyIndicatorService>();
					busyIndicatorService.ShowDuringActionWithInitialDelay(() =>
					{
						_labXWeighingDisplayController.Teardown();

						ILabXServerConnection labXService = _iocContainer.GetInstance<ILabXServerConnection>();
						labXService.ConnectionStateChanged -= OnLabXConnectionStateChanged;

						_iocContainer.GetInstance<IBarcodeGuiService>().SetUnprocessedBarcodeHandler(null);
						_iocContainer.GetInstance<IStatusBarService>("StatusBarServiceLabX").HideAll();

						application.GuiUser = DefaultAuthenticatedUser.LocalUser;
					});
				}

				// If no user is set at this point, the login screen is shown. Otherwise any login
				// context is left so the standalone content is visible.
				if (application.GuiUser == null)
				{
					_navigationRoot.NavigateToContext(ScopeKeys.Login, ContextKeys.Login);
					return;
				}

				_navigationRoot.LeaveContext(ScopeKeys.Login);
			}
			else if (currentState.IsLabXState())
			{
				// Initialized on every change into a LabX state, including a change from one LabX
				// state to another.
				_labXWeighingDisplayController.Initialize();

				ILabXServerConnection labXServer = _iocContainer.GetInstance<ILabXServerConnection>();
				// Header start, connection-state subscription and barcode forwarding happen only
				// on entry from a non-LabX state, so the handler is attached once per LabX session
				// and removed again when going back to standalone.
				if (!previousState.IsLabXState())
				{
					_headerGuiService.Start();
					_navigationRoot.NavigateToContext(ScopeKeys.Header, ContextKeys.Header);

					labXServer.ConnectionStateChanged += OnLabXConnectionStateChanged;

					IBarcodeGuiService barcodeGuiService = _iocContainer.GetInstance<IBarcodeGuiService>();
					// Barcodes that no screen consumed are forwarded to LabX as a scanned-barcode
					// notification.
					barcodeGuiService.SetUnprocessedBarcodeHandler(x =>
					{
						ILabXPeripheralNotifier notifier = _iocContainer.GetInstance<ILabXPeripheralNotifier>();
						notifier.SendBarcodeScannedNotification(new BarcodeScannedNotification { Barcode = x.Barcode });
					});
				}

				// The server is started on the business worker. The connection state read below is
				// the value at this moment, and later changes reach the GUI through
				// OnLabXConnectionStateChanged.
				var workerLabXMode = _iocContainer.GetInstance<IWorker>("BusinessWorker");
				workerLabXMode.DoTask(() => labXServer.Start());

				// Connecting or Reconnecting shows the connecting screen, and Connected shows the
				// connected dialog. Any other state causes no navigation here.
				if (labXServer.ConnectionState == LabXConnectionState.Connecting ||
					labXServer.ConnectionState == LabXConnectionState.Reconnecting)
				{
					NavigateLabXConnectingScreen();
				}
				else if (labXServer.ConnectionState == LabXConnectionState.Connected)
				{
					_navigationRoot.LeaveContext(ScopeKeys.Login);
					_navigationRoot.NavigateToContext(ScopeKeys.LabXDialog, ContextKeys.LabXConnected);
				}
			}
		}

		/// <summary>
		/// True only for standalone states that are neither hardware error states nor
		/// DLC-communication-limited states. For example, an Error state that is not standalone
		/// yields false.
		/// </summary>
		private static bool DoesStateRequireActiveWeighingController(OperationState operationState)
		{
			bool stateIsErrorState = operationState.IsHardwareErrorState() || operationState.IsDlcCommunicationLimited();
			bool showWeighingContent = operationState.IsStandaloneState() && !stateIsErrorState;
			return showWeighingContent;
		}

		/// <summary>
		/// Builds the header configuration that maps each standalone content state to its property
		/// computation, all sharing one base configuration and the "GuiWorker" worker.
		/// IRoutineTestService and IWeighingTaskApplicationFacade are looked up with
		/// TryGetInstance, so their computations receive the type's default when either is not
		/// registered.
		/// </summary>
		internal static HeaderGuiServiceConfiguration GenerateHeaderGuiServiceConfiguration(IocContainer iocContainer)
		{
			var adjustmentService = iocContainer.GetInstance<IAdjustmentService>();
			iocContainer.TryGetInstance(out IRoutineTestService routineTestServiceLabX);
			iocContainer.TryGetInstance(out IWeighingTaskApplicationFacade weighingTaskApplicationFacadeLabX);
			var busyIndicatorService = iocContainer.GetInstance<IWorker>("GuiWorker");
			var taskProperties = new PropertyComputationBaseConfiguration
			{
				DaVinciApplication = iocContainer.GetInstance<IDaVinciApplication>(),
				ApplicationGuiStateProvider = iocContainer.GetInstance<IApplicationGuiStateProvider>(),
				SystemMessageService = iocContainer.GetInstance<ISystemMessageService>(),
				LevelingMonitor = iocContainer.GetInstance<ILevelingMonitor>(),
				FlyInGuiService = iocContainer.GetInstance<IFlyInGuiService>(),
				ServiceModeController = iocContainer.GetInstance<IServiceModeController>(),
				GlobalProperties = iocContainer.GetInstance<IGlobalProperties>()
			};

			var errorStatePropertyComputation = new ErrorStateComputation(taskProperties, busyIndicatorService);
			var loginStatePropertyComputation = new LoginStateComputation(taskProperties, busyIndicatorService);
			var adjustmentStatePropertyComputation = new ExternalAdjustmentStateComputation(taskProperties, adjustmentService, busyIndicatorService);
			var serviceStatePropertyComputation = new ServiceStateComputation(taskProperties, busyIndicatorService);
			var routineTestStatePropertyComputation = new RoutineTestStateComputation(taskProperties, routineTestServiceLabX, busyIndicatorService);
			var taskStatePropertyComputation = new TaskStateComputation(taskProperties, weighingTaskApplicationFacadeLabX, busyIndicatorService);
			var defaultPropertyComputation = new PropertyComputationBase(taskProperties, busyIndicatorService);

			// Login and ElevatedLogin share a single computation instance. The default computation
			// is supplied separately from the dictionary.
			var headerGuiServiceConfiguration = new HeaderGuiServiceConfiguration
			{
				Computations =
					new Dictionary<StandaloneContentState, IPropertyComputation>
					{
						{ StandaloneContentState.Error, errorStatePropertyComputation },
						{ StandaloneContentState.Login, loginStatePropertyComputation },
						{ StandaloneContentState.ElevatedLogin, loginStatePropertyComputation },
						{ StandaloneContentState.ExternalAdjustment, adjustmentStatePropertyComputation },
						{ StandaloneContentState.Service, serviceStatePropertyComputation },
						{ StandaloneContentState.RoutineTest, routineTestStatePropertyComputation },
						{ StandaloneContentState.Task, taskStatePropertyComputation }
					},
				DefaultPropertyComputation = defaultPropertyComputation
			};

			return headerGuiServiceConfiguration;
		}

		/// <summary>
		/// Shows the connecting context in the login scope and sets the standby controller's LabX
		/// smart-view standby flag.
		/// </summary>
		private void NavigateLabXConnectingScreen()
		{
			_navigationRoot.NavigateToContext(ScopeKeys.Login, ContextKeys.LabXConnecting);
			_weighingDisplayStandbyController.LabXIsSmartViewStandbyActive = true;
		}

		/// <summary>
		/// Acts only while the operation state is exactly LabX. Other LabX-related states and
		/// standalone states ignore connection changes.
		/// </summary>
		private void OnLabXConnectionStateChanged(object sender, LabXConnectionStateChangedEventArgs eventArgs)
		{
			if (!_guiWorker.CheckAccess())
			{
				_guiWorker.DoTask(() => OnLabXConnectionStateChanged(sender, eventArgs));
				return;
			}

			IDaVinciApplication guiHost = _iocContainer.GetInstance<IDaVinciApplication>();

			if (guiHost.OperationState != OperationState.LabX)
			{
				return;
			}

			// Connecting or Reconnecting first leaves the LabX dialog so the connecting screen in
			// the login scope is visible. Connected and Disconnected both leave login and show the
			// connected dialog. Other states are ignored.
			if (eventArgs.CurrentState == LabXConnectionState.Connecting ||
				eventArgs.CurrentState == LabXConnectionState.Reconnecting)
			{
				_navigationRoot.LeaveContext(ScopeKeys.LabXDialog);

				NavigateLabXConnectingScreen();
			}
			else if (eventArgs.CurrentState == LabXConnectionState.Connected ||
					 eventArgs.CurrentState == LabXConnectionState.Disconnected)
			{
				_navigationRoot.LeaveContext(ScopeKeys.Login);
				_navigationRoot.NavigateToContext(ScopeKeys.LabXDialog, ContextKeys.LabXConnected);
			}
		}

		/// <summary>
		/// Under a busy indicator, rebuilds the cached views with no user settings and then resets
		/// the standalone UI to the login view. The indicator is hidden through the callback passed
		/// on.
		/// </summary>
		private void Logout()
		{
			var busyIndicatorService = _iocContainer.GetInstance<IBusyIndicatorService>();

			busyIndicatorService.ShowAndApplyInitialDelay(busyIndicator =>
			{
				RecreateViewsIfNecessary(null);
				NavigateToLoginView(() => busyIndicatorService.Hide(busyIndicator));
			});
		}

		/// <summary>
		/// The reset runs with the Logout trigger. The callback is invoked as soon as
		/// ResetStandaloneUi returns and does not wait for its result delegate.
		/// </summary>
		private void NavigateToLoginView(Action callback)
		{
			IApplicationGuiService applicationGuiService = _iocContainer.GetInstance<IApplicationGuiService>();

			applicationGuiService.ResetStandaloneUi(ResetUiTrigger.Logout, true, result =>
			{
				// The navigation request must be triggered even if the execution of the cleanup logic has failed.
				// Otherwise the navigation might be in an undefined state, no new login is possible then.
				_navigationRoot.NavigateToContext(ScopeKeys.Login, ContextKeys.Login, null);
			});

			if (callback != null)
			{
				callback();
			}
		}

		/// <summary>
		/// Treats only a change from a user to no user as a logout. Any other change, including one
		/// user replacing another, rebuilds views for the new user's settings and leaves the login
		/// scope.
		/// </summary>
		private void OnGuiUserChanged(object sender, GuiUserChangedEventArgs args)
		{
			if (!_guiWorker.CheckAccess())
			{
				_guiWorker.DoTask(() => OnGuiUserChanged(sender, args));
				return;
			}

			bool userLoggedOut = args.PreviousUser != null && args.CurrentUser == null;
			if (userLoggedOut)
			{
				Logout();
				return;
			}

			// When the current user is null without a previous user, settings are passed as null
			// and the login scope is still left.
			IUserSettings currentUserSettings = args.CurrentUser != null
				? args.CurrentUser.Settings
				: null;

			RecreateViewsIfNecessary(currentUserSettings);

			_navigationRoot.LeaveContext(ScopeKeys.Login);
		}

		/// <summary>
		/// Rebuilds all cached views when fonts must be reloaded for the given settings or when the
		/// culture-mapped language differs from the one last built. For example, if the last build
		/// was German and the culture is now English, it rebuilds and records English. A second
		/// call with English and no font change does nothing.
		/// </summary>
		private void RecreateViewsIfNecessary(IUserSettings userSettings)
		{
			Application application = Application.Current;
			Language currentLanguage = LanguageHelper.MapCultureToLanguage(_localization.Culture);
			bool shouldReloadFontResources = application.ShouldReloadFontResources(userSettings);
			if (shouldReloadFontResources || !currentLanguage.Equals(_lastRecreateAllCachedViewsLanguage))
			{
				application.RecreateAllCachedViews(currentLanguage, shouldReloadFontResources);
				_lastRecreateAllCachedViewsLanguage = currentLanguage;
			}
		}

		/// <summary>
		/// Activation is ignored when the command execution strategy forbids automatic standby.
		/// Deactivation is always handled. The check runs on the raising thread before the work is
		/// posted to the GUI worker.
		/// </summary>
		private void OnStandby(object sender, StandbyEventArgs e)
		{
			if (e.IsStandbyActive && !_commandExecutionStrategy.IsAutomaticStandbyAllowed)
			{
				return;
			}

			_guiWorker.DoTask(() =>
			{
				if (e.IsStandbyActive)
				{
					ITerminalDisplay terminalDisplay = _iocContainer.GetInstance<ITerminalDisplay>();
					// Brightness 0 blanks the display while in standby. Leaving standby restores
					// the configured brightness.
					terminalDisplay.Brightness = 0;

					IDaVinciApplication daVinciApplication = _iocContainer.GetInstance<IDaVinciApplication>();

					if (daVinciApplication.OperationState == OperationState.LabX)
					{
						_navigationRoot.NavigateToContext(ScopeKeys.Standby, ContextKeys.Standby);
						return;
					}

					// With user management enabled, standby also clears the logged-in user, so
					// waking up requires a new login. In LabX state the user is kept.
					if (SystemSettings.Security.UserManagementEnabled)
					{
						daVinciApplication.GuiUser = null;
						_navigationRoot.NavigateToContext(ScopeKeys.Standby, ContextKeys.Standby);
						return;
					}

					_navigationRoot.NavigateToContext(ScopeKeys.Standby, ContextKeys.Standby);
				}
				else
				{
					_navigationRoot.LeaveContext(ScopeKeys.Standby);

					ITerminalDisplay terminalDisplay = _iocContainer.GetInstance<ITerminalDisplay>();
					terminalDisplay.Brightness = SystemSettings.Balance.DisplayBrightness;
				}
			});
		}

		/// <summary>
		/// Ignored entirely when the strategy forbids automatic logout. Otherwise, on the GUI
		/// worker, the user is cleared only when someone is logged in, so a timeout with nobody
		/// logged in writes no log entry.
		/// </summary>
		private void OnAutomaticLogOff(object sender, EventArgs e)
		{
			if (!_commandExecutionStrategy.IsAutomaticLogoutAllowed)
			{
				Logger.Info("Ignoring automatic logoff event, currently not allowed.");
				return;
			}

			_guiWorker.DoTask(() =>
			{
				var daVinciApplication = _iocContainer.GetInstance<IDaVinciApplication>();
				if (daVinciApplication.GuiUser != null)
				{
					Logger.Info("Automatic logoff.");
					daVinciApplication.GuiUser = null;
				}
			});
		}

		/// <summary>
		/// Runs the check inline when already on the GUI thread and posts it otherwise.
		/// </summary>
		private void OnBlockStateChanged(object sender, EventArgs args)
		{
			if (_guiWorker.CheckAccess())
			{
				OnBlockStateChanged();
				return;
			}

			_guiWorker.DoTask(OnBlockStateChanged);
		}

		/// <summary>
		/// Any block state other than Unblocked clears the logged-in user.
		/// </summary>
		private void OnBlockStateChanged()
		{
			var daVinciApplication = _iocContainer.GetInstance<IDaVinciApplication>();

			if (daVinciApplication.BlockState != BlockState.Unblocked)
			{
				daVinciApplication.GuiUser = null;
			}
		}

		/// <summary>
		/// The shutdown is posted to the GUI worker. The event arguments are not inspected.
		/// </summary>
		private void OnShutdownRequested(object sender, EventArgs args)
		{
			_guiWorker.DoTask(Application.Current.Shutdown);
		}

		/// <summary>
		/// Mirrors the functional test service on screen. Only changes to CurrentTest matter, and
		/// all work runs on the GUI worker. Each known test type updates its registered view model
		/// and then navigates to its context.
		/// </summary>
		private void OnFunctionalTestServicePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
		{
			if (propertyChangedEventArgs.PropertyName != "CurrentTest")
			{
				return;
			}

			_guiWorker.DoTask(() =>
			{
				IFunctionalTestService testService = (IFunctionalTestService)sender;
				IFunctionalTest currentTest = testService.CurrentTest;
				// No running test means the functional-test scope is left.
				if (currentTest == null)
				{
					_navigationRoot.LeaveContext(ScopeKeys.FunctionalTest);
					return;
				}

				// Type checks run in this order and the first match wins. A missing view model
				// throws InvalidOperationException inside the posted GUI task.
				if (currentTest is DeadPixelTest)
				{
					var deadPixelTestViewModel = _navigationRoot.GetContextViewModel(ScopeKeys.FunctionalTest, ContextKeys.DeadPixelTest) as DeadPixelTestViewModel;
					if (deadPixelTestViewModel == null)
					{
						throw new InvalidOperationException("DeadPixelTestViewModel is required, but has not been registered.");
					}
					deadPixelTestViewModel.Update(currentTest);
					_navigationRoot.NavigateToContext(ScopeKeys.FunctionalTest, ContextKeys.DeadPixelTest);
				}
				else if (currentTest is TouchTest)
				{
					var touchTestViewModel = _navigationRoot.GetContextViewModel(ScopeKeys.FunctionalTest, ContextKeys.TouchTest) as TouchTestViewModel;
					if (touchTestViewModel == null)
					{
						throw new InvalidOperationException("TouchTestViewModel is required, but has not been registered.");
					}
					touchTestViewModel.Update(currentTest);
					_navigationRoot.NavigateToContext(ScopeKeys.FunctionalTest, ContextKeys.TouchTest);
				}
				else if (currentTest is BacklightTest)
				{
					var backlightTestViewModel = _navigationRoot.GetContextViewModel(ScopeKeys.FunctionalTest, ContextKeys.BacklightTest) as BacklightTestViewModel;
					if (backlightTestViewModel == null)
					{
						throw new InvalidOperationException("BacklightTestViewModel is required, but has not been registered.");
					}
					backlightTestViewModel.Update(currentTest);
					_navigationRoot.NavigateToContext(ScopeKeys.FunctionalTest, ContextKeys.BacklightTest);
				}
				else if (currentTest is SoundTest)
				{
					var soundTestViewModel = _navigationRoot.GetContextViewModel(ScopeKeys.FunctionalTest, ContextKeys.SoundTest) as SoundTestViewModel;
					if (soundTestViewModel == null)
					{
						throw new InvalidOperationException("SoundTestViewModel is required, but has not been registered.");
					}
					soundTestViewModel.Update(currentTest);
					_navigationRoot.NavigateToContext(ScopeKeys.FunctionalTest, ContextKeys.SoundTest);
				}
				else if (currentTest is InterfaceLoopbackTest)
				{
					var interfaceLoopbackTestViewModel = _navigationRoot.GetContextViewModel(ScopeKeys.FunctionalTest, ContextKeys.InterfaceLoopbackTest) as InterfaceLoopbackTestViewModel;
					if (interfaceLoopbackTestViewModel == null)
					{
						throw new InvalidOperationException("InterfaceLoopbackTestViewModel is required, but has not been registered.");
					}
					interfaceLoopbackTestViewModel.Update(currentTest);
					_navigationRoot.NavigateToContext(ScopeKeys.FunctionalTest, ContextKeys.InterfaceLoopbackTest);
				}
				else if (currentTest is StatusLightTest)
				{
					var statusLightTestViewModel = _navigationRoot.GetContextViewModel(ScopeKeys.FunctionalTest, ContextKeys.StatusLightTest) as StatusLightTestViewModel;
					if (statusLightTestViewModel == null)
					{
						throw new InvalidOperationException("StatusLightTestViewModel is required, but has not been registered.");
					}
					statusLightTestViewModel.Update(currentTest);
					_navigationRoot.NavigateToContext(ScopeKeys.FunctionalTest, ContextKeys.StatusLightTest);
				}
				else if (currentTest is HardKeyLedTest)
				{
					var hardKeyLedTestViewModel = _navigationRoot.GetContextViewModel(ScopeKeys.FunctionalTest, ContextKeys.HardKeyLedTest) as HardKeyLedTestViewModel;
					if (hardKeyLedTestViewModel == null)
					{
						throw new InvalidOperationException("HardKeyLedTestViewModel is required, but has not been registered.");
					}
					hardKeyLedTestViewModel.Update(currentTest);
					_navigationRoot.NavigateToContext(ScopeKeys.FunctionalTest, ContextKeys.HardKeyLedTest);
				}
				else
				{
					// An unrecognized test type leaves the functional-test scope instead of
					// showing a screen.
					_navigationRoot.LeaveContext(ScopeKeys.FunctionalTest);
				}
			});
		}

		#endregion

		#region navigation

		/// <summary>
		/// Public and static so it can be reached without an instance. It opens the firmware update
		/// overlay and hides the start screen.
		/// </summary>
		public static void ShowFirmwareUpdateUserInterface(
			INavigationRoot navigationRoot,
			IFirmwareUpdateService firmwareUpdateService)
		{
			NavigationTicket ticket;
			string contextKey;
			// With no scenario in progress the entry page slides in from the left. A running
			// scenario opens the wizard directly with a ticket carrying null.
			if (firmwareUpdateService.CurrentScenario == FirmwareUpdateScenario.None)
			{
				ticket = new NavigationTicket("SlideInLeft");
				contextKey = ContextKeys.FirmwareUpdateEntry;
			}
			else
			{
				ticket = new NavigationTicket(null);
				contextKey = ContextKeys.FirmwareUpdateWizard;
			}

			navigationRoot.NavigateToContext(ScopeKeys.Overlay, contextKey, ticket);

			StartScreen.Hide();
		}

		#endregion

		#region Dispose pattern

		/// <summary>
		/// Teardown runs only for disposing=true and only once. Controllers and services are
		/// disposed before the navigation root. Application event handlers are detached only when
		/// IDaVinciApplication is still resolvable. UnregisterGuiServices runs last.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing && !_disposed)
			{
				_disposed = true;

				// Localization monitoring stops first, so no language change reacts while views
				// and services are torn down.
				_localizationMonitor.Deactivate();

				_commandExecutionMonitor.Dispose();
				_commandExecutionStrategy.Dispose();

				if (_weighingDisplayController != null)
				{
					_weighingDisplayController.Dispose();
					_weighingDisplayController = null;
				}

				if (_labXWeighingDisplayController != null)
				{
					_labXWeighingDisplayController.Dispose();
					_labXWeighingDisplayController = null;
				}

				_weighingDisplayStandbyController.Dispose();

				if (_devStickAvailabilityNotifier != null)
				{
					_devStickAvailabilityNotifier.Dispose();
					_devStickAvailabilityNotifier = null;
				}

				if (_devStickAvailabilityNotificationDelay != null)
				{
					_devStickAvailabilityNotificationDelay.Dispose();
					_devStickAvailabilityNotificationDelay = null;
				}

				if (_iocContainer.TryGetInstance(out IDaVinciApplication application))
				{
					application.BlockStateChanged -= OnBlockStateChanged;
					application.GuiUserChanged -= OnGuiUserChanged;
					application.OperationStateChanged -= OnOperationStateChanged;
					application.ShutdownRequested -= OnShutdownRequested;
					SystemSettings.Communication.PropertyChanged -= CommunicationOnPropertyChanged;
				}

				IFunctionalTestService functionalTestService =
					_iocContainer.GetInstance<IFunctionalTestService>();
				functionalTestService.PropertyChanged -= OnFunctionalTestServicePropertyChanged;

				// The powder dosing test GUI service is unregistered here rather than in
				// UnregisterGuiServices.
				UnregisterAndDispose<IPowderDosingTestGuiService>();

				// The navigation root is disposed before the weight stream, the global properties
				// and the GUI services registered in RegisterGuiServices.
				_navigationRoot.Dispose();
				_iocContainer.GetInstance<IGuiWeightStream>().Dispose();
				_iocContainer.GetInstance<IGlobalProperties>().Dispose();

				if (_barcodeScannerAdapter != null)
				{
					_barcodeScannerAdapter.Dispose();
					_barcodeScannerAdapter = null;
				}

				UnregisterGuiServices();
			}
		}

		#endregion

		#region service registration

		/// <summary>
		/// Creates each GUI service only when the container has no registration for it yet, so
		/// existing registrations are kept and reused. Order matters: later services take earlier
		/// ones as constructor arguments, and several locals, such as the standalone and LabX
		/// message boxes, the status bars and the busy indicator, hold whichever instance ended up
		/// registered.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals")]
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is one central point to register all gui services. This supports the maintainability of the software.")]
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
		[SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
		private void RegisterGuiServices()
		{
			// TryGetInstance is used where the instance is needed later as a local.
			// ContainsRegistration is used where only presence matters.
			if (!_iocContainer.TryGetInstance(out IBusyIndicatorService busyIndicatorService))
			{
				busyIndicatorService = new BusyIndicatorService(_navigationRoot, _guiWorker);
				_iocContainer.RegisterStaticInstance(busyIndicatorService);
			}

			if (!_iocContainer.TryGetInstance(out IOperationControllerGuiService operationControllerGuiService))
			{
				operationControllerGuiService = new OperationControllerGuiService(_iocContainer.GetInstance<IOperationController>(), _guiWorker, busyIndicatorService);
				_iocContainer.RegisterStaticInstance(operationControllerGuiService);
			}

			if (!_iocContainer.ContainsRegistration<ISelectionService>())
			{
				_iocContainer.RegisterStaticInstance<ISelectionService>(new SelectionService(_navigationRoot));
			}

			if (!_iocContainer.TryGetInstance(out IMessageBoxGuiService messageBoxGuiServiceStandalone))
			{
				var messageBoxGuiServiceKeyProvider = new MessageBoxUiKeysProviderStandalone();
				messageBoxGuiServiceStandalone = new MessageBoxGuiService(messageBoxGuiServiceKeyProvider, _navigationRoot);
				_iocContainer.RegisterStaticInstance(messageBoxGuiServiceStandalone);
			}

			// Four message box services exist side by side: the default standalone one and the
			// ElevatedLogin, LabX and Adjustment ones registered under their names, each with its
			// own key provider.
			if (!_iocContainer.TryGetInstance("MessageBoxGuiServiceElevatedLogin", out IMessageBoxGuiService messageBoxGuiServiceElevatedLogin))
			{
				var messageBoxGuiServiceKeyProviderElevatedLogin = new MessageBoxUiKeysProviderElevatedLogin();
				messageBoxGuiServiceElevatedLogin = new MessageBoxGuiService(messageBoxGuiServiceKeyProviderElevatedLogin, _navigationRoot);
				_iocContainer.RegisterStaticInstance(messageBoxGuiServiceElevatedLogin, "MessageBoxGuiServiceElevatedLogin");
			}

			if (!_iocContainer.TryGetInstance("MessageBoxGuiServiceLabX", out IMessageBoxGuiService messageBoxGuiServiceLabX))
			{
				var messageBoxGuiServiceKeyProviderLabX = new MessageBoxUiKeysProviderLabX();
				messageBoxGuiServiceLabX = new MessageBoxGuiService(messageBoxGuiServiceKeyProviderLabX, _navigationRoot);
				_iocContainer.RegisterStaticInstance(messageBoxGuiServiceLabX, "MessageBoxGuiServiceLabX");
			}

			if (!_iocContainer.ContainsRegistration<IMessageBoxGuiService>("MessageBoxGuiServiceAdjustment"))
			{
				var messageBoxGuiServiceKeyProviderAdjustment = new MessageBoxUiKeysProviderAdjustment();
				var messageBoxGuiServiceAdjustment = new MessageBoxGuiService(messageBoxGuiServiceKeyProviderAdjustment, _navigationRoot);
				_iocContainer.RegisterStaticInstance<IMessageBoxGuiService>(messageBoxGuiServiceAdjustment, "MessageBoxGuiServiceAdjustment");
			}

			IDaVinciApplication daVinciApplication = _iocContainer.GetInstance<IDaVinciApplication>();
			// One error handler is shared by weight capture and average weight fetching. It
			// receives both the standalone and the LabX message box.
			var capturedWeightErrorMessageHandler = new CapturedWeightErrorMessageHandler(_guiWorker, daVinciApplication, messageBoxGuiServiceStandalone, messageBoxGuiServiceLabX);

			var environmentAwareWeighingService = _iocContainer.GetInstance<IEnvironmentAwareWeighingService>();

			if (!_iocContainer.ContainsRegistration<ICaptureWeightGuiService>())
			{
				var captureWeightGuiService = new CaptureWeightGuiService(_keyboardService, environmentAwareWeighingService, _loadcellSettings, daVinciApplication, _guiWorker, capturedWeightErrorMessageHandler);
				_iocContainer.RegisterStaticInstance<ICaptureWeightGuiService>(captureWeightGuiService);
			}

			if (!_iocContainer.ContainsRegistration<IAverageWeightFetcher>())
			{
				var averageWeightFetcher = new AverageWeightFetcher(_guiWorker, environmentAwareWeighingService, _loadcellSettings, capturedWeightErrorMessageHandler);
				_iocContainer.RegisterStaticInstance<IAverageWeightFetcher>(averageWeightFetcher);
			}

			if (!_iocContainer.ContainsRegistration<ICaptureDoorApertureGuiService>())
			{
				IDoorAutomationService doorAutomationService = _iocContainer.GetInstance<IDoorAutomationService>();
				var captureDoorApertureGuiService = new CaptureDoorApertureGuiService(_keyboardService, doorAutomationService);
				_iocContainer.RegisterStaticInstance<ICaptureDoorApertureGuiService>(captureDoorApertureGuiService);
				// Activated right at registration. UnregisterGuiServices deactivates it before
				// disposing it.
				captureDoorApertureGuiService.Activate();
			}

			if (!_iocContainer.ContainsRegistration<IPasswordService>())
			{
				_iocContainer.RegisterStaticInstance<IPasswordService>(new PasswordService(_navigationRoot));
			}

			if (!_iocContainer.TryGetInstance("StatusBarServiceStandalone", out IStatusBarService standaloneStatusBarService))
			{
				standaloneStatusBarService = new StatusBarService(_navigationRoot, messageBoxGuiServiceStandalone, ScopeKeys.StandaloneStatusBar, ViewKeys.StandaloneStatusBar);
				_iocContainer.RegisterStaticInstance(standaloneStatusBarService, "StatusBarServiceStandalone");
			}

			if (!_iocContainer.TryGetInstance("StatusBarServiceLabX", out IStatusBarService statusBarServiceLabX))
			{
				statusBarServiceLabX = new StatusBarService(_navigationRoot, messageBoxGuiServiceLabX, ScopeKeys.LabXStatusBar, ScopeKeys.LabXStatusBar);
				_iocContainer.RegisterStaticInstance(statusBarServiceLabX, "StatusBarServiceLabX");
			}

			if (!_iocContainer.ContainsRegistration<IFlyInGuiService>())
			{
				_iocContainer.RegisterStaticInstance<IFlyInGuiService>(new FlyInGuiService(_navigationRoot));
			}

			// Resolved outside the conditional blocks because both the result handler and the
			// weighing task GUI service take it.
			var weighingMethodService = _iocContainer.GetInstance<IWeighingTaskProcessController>();
			if (!_iocContainer.ContainsRegistration<IWeighingResultHandler>())
			{
				_iocContainer.RegisterStaticInstance<IWeighingResultHandler>(
					new WeighingResultHandler(
						_guiWorker,
						messageBoxGuiServiceStandalone,
						weighingMethodService));
			}

			var localization = _iocContainer.GetInstance<ILocalization>();

			var weighingResultHandler = _iocContainer.GetInstance<IWeighingResultHandler>();
			if (!_iocContainer.ContainsRegistration<IWeighingGuiService>())
			{
				IWeighingTaskApplicationFacade taskFacade = _iocContainer.GetInstance<IWeighingTaskApplicationFacade>();
				_iocContainer.RegisterStaticInstance<IWeighingGuiService>(
					new EnvironmentAwareWeighingGuiService(
						_guiWorker,
						standaloneStatusBarService,
						messageBoxGuiServiceStandalone,
						environmentAwareWeighingService,
						_commandExecutionStrategy,
						weighingResultHandler,
						taskFacade,
						localization));
			}

			if (!_iocContainer.ContainsRegistration<IMethodSettingsService>())
			{
				var methodSettingsService = new MethodSettingsService(operationControllerGuiService, _navigationRoot, busyIndicatorService);
				_iocContainer.RegisterStaticInstance<IMethodSettingsService>(methodSettingsService);
			}

			var routineTestFacade = _iocContainer.GetInstance<IRoutineTestApplicationFacade>();
			if (!_iocContainer.ContainsRegistration<IRoutineTestGuiService>())
			{
				_iocContainer.RegisterStaticInstance<IRoutineTestGuiService>(new RoutineTestGuiService(_guiWorker, operationControllerGuiService, _navigationRoot, messageBoxGuiServiceStandalone, standaloneStatusBarService, busyIndicatorService, routineTestFacade));
			}

			if (!_iocContainer.ContainsRegistration<IRoutineTestSettingsService>())
			{
				_iocContainer.RegisterStaticInstance<IRoutineTestSettingsService>(new RoutineTestSettingsService(operationControllerGuiService, _navigationRoot, _guiWorker));
			}

			if (!_iocContainer.ContainsRegistration<ITestWeightEditorGuiService>())
			{
				_iocContainer.RegisterStaticInstance<ITestWeightEditorGuiService>(new TestWeightEditorGuiService(operationControllerGuiService, _navigationRoot));
			}

			if (!_iocContainer.ContainsRegistration<ILevelingAidGuiService>())
			{
				_iocContainer.RegisterStaticInstance<ILevelingAidGuiService>(new LevelingAidGuiService(_navigationRoot));
			}

			if (!_iocContainer.ContainsRegistration<IAdjustmentGuiService>())
			{
				_iocContainer.RegisterStaticInstance<IAdjustmentGuiService>(new AdjustmentGuiService(_navigationRoot, busyIndicatorService));
			}

			// The file GUI service gets its own DeviceNotificationService instance, separate from
			// the diagnostics-overlay notifier.
			if (!_iocContainer.TryGetInstance(out IFileGuiService fileGuiService))
			{
				var deviceNotificationService = new DeviceNotificationService();
				ICredentialStorageService credentialStorageService = _iocContainer.GetInstance<ICredentialStorageService>();
				fileGuiService = new FileGuiService(deviceNotificationService, credentialStorageService, _navigationRoot, _guiWorker);
				_iocContainer.RegisterStaticInstance(fileGuiService);
			}

			if (!_iocContainer.ContainsRegistration<IImportExportGuiService>())
			{
				var networkService = _iocContainer.GetInstance<BusinessLogic.Network.INetworkService>();
				var blockAbleBusinessWorker = _iocContainer.GetInstance<ISyncWorker>("BlockableBusinessWorker");
				// SystemSettings.Communication is registered as ICommunicationSettings only inside
				// this block and only if nothing else registered it.
				if (!_iocContainer.ContainsRegistration<ICommunicationSettings>())
				{
					_iocContainer.RegisterStaticInstance<ICommunicationSettings>(SystemSettings.Communication);
				}

				var communicationSettings = _iocContainer.GetInstance<ICommunicationSettings>();
				var fileSystem = _iocContainer.GetInstance<IFileSystem>();
				var bluetoothAdapter = _iocContainer.GetInstance<IDaVinciBluetoothAdapter>();
				var auditTrailService = _iocContainer.GetInstance<IAuditTrailService>();
				var resetService = _iocContainer.GetInstance<IResetService>();

				_iocContainer.RegisterStaticInstance<IImportExportGuiService>(
					new ImportExportGuiService(
						_iocContainer.GetInstance<ITransferService>(),
						operationControllerGuiService,
						networkService,
						_navigationRoot,
						messageBoxGuiServiceStandalone,
						fileGuiService,
						blockAbleBusinessWorker,
						_guiWorker,
						busyIndicatorService,
						communicationSettings,
						fileSystem,
						bluetoothAdapter,
						auditTrailService,
						daVinciApplication,
						resetService));
			}

			if (!_iocContainer.ContainsRegistration<IAccessRfidTagGuiService>())
			{
				var settingsService = _iocContainer.GetInstance<ISystemSettingsService>();
				_iocContainer.RegisterStaticInstance<IAccessRfidTagGuiService>(
					new AccessRfidTagGuiService(
						_navigationRoot,
						_guiWorker,
						settingsService,
						localization,
						messageBoxGuiServiceStandalone));
			}

			if (!_iocContainer.ContainsRegistration<ILabXAddResultHandler>())
			{
				var labXAddResultHandler = new LabXAddResultHandler(_navigationRoot);

				_iocContainer.RegisterStaticInstance<ILabXAddResultHandler>(labXAddResultHandler);
			}

			if (!_iocContainer.ContainsRegistration<IStaticChargeAvoidanceGuiService>())
			{
				var staticChargeAvoidance = _iocContainer.GetInstance<IStaticChargeAvoidance>();
				var staticChargeAvoidanceGuiService =
					new StaticChargeAvoidanceGuiService(
						staticChargeAvoidance,
						_guiWorker,
						standaloneStatusBarService,
						messageBoxGuiServiceStandalone);
				_iocContainer.RegisterStaticInstance<IStaticChargeAvoidanceGuiService>(staticChargeAvoidanceGuiService);
			}

			if (!_iocContainer.ContainsRegistration<IDosingProcessFailureVisualizer>())
			{
				var dosingProcessFailureVisualizer = new DosingProcessFailureVisualizer(
					localization,
					messageBoxGuiServiceStandalone,
					weighingResultHandler);
				_iocContainer.RegisterStaticInstance<IDosingProcessFailureVisualizer>(dosingProcessFailureVisualizer);
			}

			// A second failure visualizer, named "DosingProcessFailureVisualizerLabX", uses the
			// LabX message box. The default one uses the standalone box.
			if (!_iocContainer.ContainsRegistration<IDosingProcessFailureVisualizer>("DosingProcessFailureVisualizerLabX"))
			{
				var dosingProcessFailureVisualizer = new DosingProcessFailureVisualizer(
					localization,
					messageBoxGuiServiceLabX,
					weighingResultHandler);
				_iocContainer.RegisterStaticInstance<IDosingProcessFailureVisualizer>(dosingProcessFailureVisualizer, "DosingProcessFailureVisualizerLabX");
			}

			if (!_iocContainer.ContainsRegistration<IWeighingItemWorkflowGuiService>())
			{
				var staticChargeAvoidance = _iocContainer.GetInstance<IStaticChargeAvoidanceGuiService>();
				var rfidService = _iocContainer.GetInstance<IAccessRfidTagGuiService>();
				var weighingTaskApplicationFacade = _iocContainer.GetInstance<IWeighingTaskApplicationFacade>();
				var permissionService = _iocContainer.GetInstance<IPermissionService>();
				var timerFactory = _iocContainer.GetInstance<ITimerFactory>();
				var dosingProcessFailureVisualizer = _iocContainer.GetInstance<IDosingProcessFailureVisualizer>();

				// An existing process-state visualizer factory is reused. Otherwise one is built
				// whose delegate creates a step visualizer per process from the four flags and
				// callbacks it receives.
				_iocContainer.TryGetInstance(out IProcessStateVisualizerFactory processStateVisualizerFactory);
				if (processStateVisualizerFactory == null)
				{
					processStateVisualizerFactory = new ProcessStateVisualizerFactory(
						_guiWorker,
						// Factory to create the domain agnostic DosingProcessStepVisualizer.
						(cancelProcess, continueWithStaticCharge, cancelAfterStaticCharge, isSampleChangerAvailable) =>
							new DosingProcessStepVisualizer(standaloneStatusBarService, messageBoxGuiServiceStandalone, localization, cancelProcess, continueWithStaticCharge, cancelAfterStaticCharge, isSampleChangerAvailable),
						dosingProcessFailureVisualizer);
					_iocContainer.RegisterStaticInstance(processStateVisualizerFactory);
				}

				var workflowVisualizerFactory = new WorkflowVisualizerFactory(rfidService, _guiWorker, weighingTaskApplicationFacade, permissionService, standaloneStatusBarService, messageBoxGuiServiceStandalone, timerFactory, _navigationRoot, localization, dosingProcessFailureVisualizer, daVinciApplication);
				_iocContainer.RegisterStaticInstance<IWorkflowVisualizerFactory>(workflowVisualizerFactory);

				var weighingItemGuiService = new WeighingItemWorkflowGuiService(
					staticChargeAvoidance,
					weighingTaskApplicationFacade,
					_guiWorker,
					messageBoxGuiServiceStandalone,
					timerFactory,
					processStateVisualizerFactory,
					workflowVisualizerFactory,
					_commandExecutionStrategy);
				_iocContainer.RegisterStaticInstance<IWeighingItemWorkflowGuiService>(weighingItemGuiService);

				var dosingValidationErrorVisualizer = new DosingValidationErrorVisualizer(_guiWorker, weighingTaskApplicationFacade, standaloneStatusBarService, timerFactory, localization);
				_iocContainer.RegisterStaticInstance<IDosingValidationErrorVisualizer>(dosingValidationErrorVisualizer);

				var sampleChangerWorkflowErrorVisualizer = new SampleChangerWorkflowErrorVisualizer(_guiWorker, localization, messageBoxGuiServiceStandalone);
				_iocContainer.RegisterStaticInstance<ISampleChangerWorkflowErrorVisualizer>(sampleChangerWorkflowErrorVisualizer);
			}

			// This one job queue is shared by the service, system-message, peripheral and powder
			// dosing GUI services.
			if (!_iocContainer.TryGetInstance(out IUiJobQueue uiJobQueue))
			{
				uiJobQueue = new UiJobQueue();
				_iocContainer.RegisterStaticInstance(uiJobQueue);
			}

			if (!_iocContainer.ContainsRegistration<IServiceGuiService>())
			{
				var deviceStateService = _iocContainer.GetInstance<IDeviceStateService>();
				_iocContainer.RegisterStaticInstance<IServiceGuiService>(
					new ServiceGuiService(
						_iocContainer.GetInstance<IServiceModeController>(),
						_iocContainer.GetInstance<IServiceOperationService>(),
						_navigationRoot,
						daVinciApplication,
						messageBoxGuiServiceStandalone,
						fileGuiService,
						uiJobQueue,
						localization,
						deviceStateService));
			}

			if (!_iocContainer.ContainsRegistration<ISystemMessageGuiService>())
			{
				var systemMessageService = _iocContainer.GetInstance<ISystemMessageService>();
				_iocContainer.RegisterStaticInstance<ISystemMessageGuiService>(
					new SystemMessageGuiService(
						systemMessageService,
						_navigationRoot,
						daVinciApplication,
						uiJobQueue));
			}

			if (!_iocContainer.ContainsRegistration<IWebServiceCertificateGuiService>())
			{
				var certificateService = _iocContainer.GetInstance<ICertificateService>();
				var passwordService = _iocContainer.GetInstance<IPasswordService>();
				_iocContainer.RegisterStaticInstance<IWebServiceCertificateGuiService>(
					new WebServiceCertificateGuiService(
						fileGuiService,
						certificateService,
						passwordService,
						messageBoxGuiServiceStandalone));
			}

			if (!_iocContainer.ContainsRegistration<ISystemSettingsGuiService>())
			{
				_iocContainer.RegisterStaticInstance<ISystemSettingsGuiService>(
					new SystemSettingsGuiService(
						_navigationRoot,
						operationControllerGuiService,
						_guiWorker,
						busyIndicatorService,
						messageBoxGuiServiceStandalone));
			}

			if (!_iocContainer.ContainsRegistration<IUserManagementGuiService>())
			{
				_iocContainer.RegisterStaticInstance<IUserManagementGuiService>(
					new UserManagementGuiService(
						_navigationRoot,
						operationControllerGuiService,
						_guiWorker,
						busyIndicatorService,
						messageBoxGuiServiceStandalone));
			}

			if (!_iocContainer.ContainsRegistration<ILicenseGuiService>())
			{
				var licenseManager = _iocContainer.GetInstance<ILicenseManager>();
				_iocContainer.RegisterStaticInstance<ILicenseGuiService>(
					new LicenseGuiService(
						_navigationRoot,
						licenseManager,
						messageBoxGuiServiceStandalone,
						localization));
			}

			if (!_iocContainer.ContainsRegistration<IPeripheralGuiService>())
			{
				var application = _iocContainer.GetInstance<IDaVinciApplication>();
				IUiJobQueue jobQueue = _iocContainer.GetInstance<IUiJobQueue>();
				var peripheralManager = _iocContainer.GetInstance<IPeripheralManagementService>();
				var serviceModeController = _iocContainer.GetInstance<IServiceModeController>();
				var standbyService = _iocContainer.GetInstance<IStandbyService>();
				var levelingMonitor = _iocContainer.GetInstance<ILevelingMonitor>();
				var businessWorker = _iocContainer.GetInstance<IWorker>("BlockableBusinessWorker");
				var permissionService = _iocContainer.GetInstance<IPermissionService>();
				var commonGuiService = _iocContainer.GetInstance<IOperationControllerGuiService>();
				ISyncWorker guiWorker = _guiWorker;
				IStatusBarService statusBarService = standaloneStatusBarService;
				var sampleChangerInitializer = _iocContainer.GetInstance<ISampleChangerInitializer>();
				var weighingTaskApplicationFacade = _iocContainer.GetInstance<IWeighingTaskApplicationFacade>();
				var localizationService = localization;
				_iocContainer.RegisterStaticInstance<IPeripheralGuiService>(
					new PeripheralGuiService(
						_navigationRoot,
						application,
						jobQueue,
						peripheralManager,
						messageBoxGuiServiceStandalone,
						serviceModeController,
						standbyService,
						levelingMonitor,
						businessWorker,
						permissionService,
						commonGuiService,
						guiWorker,
						statusBarService,
						sampleChangerInitializer,
						weighingTaskApplicationFacade,
						localizationService));
			}

			if (!_iocContainer.ContainsRegistration<IPeripheralSettingsGuiService>())
			{
				_iocContainer.RegisterStaticInstance<IPeripheralSettingsGuiService>(
					new PeripheralSettingsGuiService(
						_navigationRoot));
			}

			if (!_iocContainer.ContainsRegistration<IPowderDosingTestGuiService>())
			{
				var uiJobDisplayConditions = new UiJobDisplayConditions(daVinciApplication, _navigationRoot);
				var powderDosingTestService = _iocContainer.GetInstance<IRoutineTestService>();
				_iocContainer.RegisterStaticInstance<IPowderDosingTestGuiService>(
					new PowderDosingTestGuiService(
						_navigationRoot,
						localization,
						_iocContainer.GetInstance<IUiJobQueue>(),
						_guiWorker,
						powderDosingTestService,
						_iocContainer.GetInstance<IRoutineTestGuiService>(),
						_iocContainer.GetInstance<IPowderDosingTestFactory>(),
						new PowderDosingTestUiJobFactory(_guiWorker, uiJobDisplayConditions, _iocContainer.GetInstance<IRoutineTestGuiService>(), _iocContainer.GetInstance<IPowderDosingTestDataValidator>(), _iocContainer.GetInstance<ILoadcell>()),
						messageBoxGuiServiceStandalone));
			}

			if (!_iocContainer.ContainsRegistration<IDosingHeadDataGuiService>())
			{
				var configurationService = _iocContainer.GetInstance<IDosingHeadConfigurationService>();
				var printService = _iocContainer.GetInstance<IDosingHeadDataPrintService>();
				_iocContainer.RegisterStaticInstance<IDosingHeadDataGuiService>(
					new DosingHeadDataGuiService(
						configurationService,
						printService,
						localization,
						_guiWorker,
						_iocContainer.GetInstance<IWorker>("BlockableBusinessWorker"),
						messageBoxGuiServiceStandalone,
						daVinciApplication));
			}

			if (!_iocContainer.ContainsRegistration<ISampleChangerAdjustmentGuiService>())
			{
				var application = _iocContainer.GetInstance<IDaVinciApplication>();
				var license = _iocContainer.GetInstance<ILicenseService>();
				var daVinciJobModeDisplayConditions = new UiJobDisplayConditions(application, _navigationRoot);
				var sampleChangerWorkflowErrorVisualizer = _iocContainer.GetInstance<ISampleChangerWorkflowErrorVisualizer>();
				var sampleChangerAdjustmentFacade = _iocContainer.GetInstance<ISampleChangerAdjustmentApplicationFacade>();
				_iocContainer.RegisterStaticInstance<ISampleChangerAdjustmentGuiService>(
					new SampleChangerAdjustmentGuiService(
						_guiWorker,
						_navigationRoot,
						localization,
						messageBoxGuiServiceStandalone,
						license,
						daVinciJobModeDisplayConditions,
						sampleChangerWorkflowErrorVisualizer,
						sampleChangerAdjustmentFacade,
						() => new SampleChangerAdjustmentWorkflow(sampleChangerAdjustmentFacade)));
			}

			if (!_iocContainer.ContainsRegistration<IMethodChangePreventionValidator>())
			{
				var preventionValidator = MethodChangePreventionValidator.CreateMethodChangePreventionValidator(
					_iocContainer.GetInstance<IWeighingTaskApplicationFacade>(),
					_iocContainer.GetInstance<IBatchStatisticsService>(),
					localization,
					messageBoxGuiServiceStandalone);
				_iocContainer.RegisterStaticInstance<IMethodChangePreventionValidator>(preventionValidator);
			}

			if (!_iocContainer.ContainsRegistration<IBatchStatisticsResetHandler>())
			{
				var batchStatisticsResetHandler = new BatchStatisticsResetHandler(
					_iocContainer.GetInstance<IBatchStatisticsService>(),
					localization,
					messageBoxGuiServiceStandalone,
					_iocContainer.GetInstance<IMethodChangePreventionValidator>());
				_iocContainer.RegisterStaticInstance<IBatchStatisticsResetHandler>(batchStatisticsResetHandler);
			}

			if (!_iocContainer.ContainsRegistration<IDataFilterConfigurationGuiService>())
			{
				_iocContainer.RegisterStaticInstance<IDataFilterConfigurationGuiService>(
					new DataFilterConfigurationGuiService(_navigationRoot));
			}

			if (!_iocContainer.ContainsRegistration<IScreenInfoService>())
			{
				_iocContainer.RegisterStaticInstance<IScreenInfoService>(new ScreenInfoService());
			}

			if (!_iocContainer.ContainsRegistration<IApplicationGuiService>())
			{
				// This service is built on NavigationRoot.Instance instead of the _navigationRoot
				// argument.
				var navigationRoot = NavigationRoot.Instance;

				_iocContainer.RegisterStaticInstance<IApplicationGuiService>(new ApplicationGuiService(navigationRoot));
			}

			if (!_iocContainer.ContainsRegistration<IApplicationGuiStateProvider>())
			{
				// The only place the field is assigned.
				_applicationGuiStateProvider = new ApplicationGuiStateProvider(busyIndicatorService);
				_iocContainer.RegisterStaticInstance<IApplicationGuiStateProvider>(_applicationGuiStateProvider);
			}

			// Created once, using the field above.
			if (_standaloneGuiController == null)
			{
				_standaloneGuiController = new StandaloneGuiController(_applicationGuiStateProvider, _navigationRoot, _guiWorker, busyIndicatorService);
			}

			// The callback is attached only when the registered adjustment service is the concrete
			// AdjustmentGuiService. It refreshes the standalone content once an adjustment stops
			// running.
			if (_iocContainer.GetInstance<IAdjustmentGuiService>() is AdjustmentGuiService
					adjustmentGuiService)
			{
				adjustmentGuiService.ActionToBeExecutedWhenAdjustmentIsNoLongerRunning = () => _standaloneGuiController.UpdateStandaloneContent();
			}

			if (!_iocContainer.ContainsRegistration<IFlyInController>())
			{
				_iocContainer.RegisterStaticInstance<IFlyInController>(
					new FlyInController(
						_iocContainer.GetInstance<IFlyInGuiService>(),
						_applicationGuiStateProvider,
						_iocContainer.GetInstance<IDaVinciApplication>()));
			}

			if (!_iocContainer.TryGetInstance(out IManageDosingHeadDataGuiService manageDosingHeadData))
			{
				manageDosingHeadData = new ManageDosingHeadDataGuiService(
					_navigationRoot,
					_iocContainer.GetInstance<IDosingHeadConfigurationService>(),
					_guiWorker);
				_iocContainer.RegisterStaticInstance(manageDosingHeadData);
			}

			if (!_iocContainer.ContainsRegistration<IWeighingTaskGuiService>())
			{
				var dosingProcessFailureVisualizer = _iocContainer.GetInstance<IDosingProcessFailureVisualizer>();
				_iocContainer.RegisterStaticInstance<IWeighingTaskGuiService>(
					new WeighingTaskGuiService(
						_navigationRoot,
						busyIndicatorService,
						messageBoxGuiServiceStandalone,
						_iocContainer.GetInstance<IDaVinciApplication>(),
						fileGuiService,
						_loadcellSettings,
						_iocContainer.GetInstance<IOperationalDataExporter>(),
						_iocContainer.GetInstance<IWeighingProtocolExporter>(),
						_commandExecutionStrategy,
						_iocContainer.GetInstance<ILevelingMonitor>(),
						_iocContainer.GetInstance<IWeighingTaskApplicationFacade>(),
						_iocContainer.GetInstance<IStaticChargeAvoidance>(),
						_iocContainer.GetInstance<IWeighingMethodService>(),
						_iocContainer.GetInstance<IMethodSettingsService>(),
						weighingMethodService,
						_guiWorker,
						_iocContainer.GetInstance<IWorker>("BlockableBusinessWorker"),
						_iocContainer.GetInstance<IPermissionService>(),
						_iocContainer.GetInstance<IAdjustmentService>(),
						_iocContainer.GetInstance<IAdjustmentGuiService>(),
						_iocContainer.GetInstance<IEnvironmentAwareWeighingService>(),
						dosingProcessFailureVisualizer,
						_iocContainer.GetInstance<IAutomaticWeighingService>(),
						manageDosingHeadData));
			}

			if (!_iocContainer.ContainsRegistration<IPrintJobGuiService>())
			{
				var outputWorker = _iocContainer.GetInstance<IWorker>("OutputWorker");
				_iocContainer.RegisterStaticInstance<IPrintJobGuiService>(
					new PrintJobGuiService(outputWorker));
			}

			if (!_iocContainer.ContainsRegistration<ICredentialGuiService>())
			{
				_iocContainer.RegisterStaticInstance<ICredentialGuiService>(
					new CredentialGuiService(_navigationRoot));
			}

			if (!_iocContainer.ContainsRegistration<IHeaderGuiService>())
			{
				_headerGuiService = new HeaderGuiService(_iocContainer, _iocContainer.GetInstance<IDaVinciApplication>(), _iocContainer.GetInstance<IApplicationGuiStateProvider>(), _iocContainer.GetInstance<ISystemMessageGuiService>(), _iocContainer.GetInstance<IBalanceSettings>());
				_iocContainer.RegisterStaticInstance<IHeaderGuiService>(_headerGuiService);
			}

			if (!_iocContainer.ContainsRegistration<ICommandService>())
			{
				var commandService = new CommandService(daVinciApplication, _guiWorker);
				// Unlike most services, which are started after startup completes, the command
				// service starts immediately at registration.
				commandService.Start();
				_iocContainer.RegisterStaticInstance<ICommandService>(commandService);
			}

			// Registered under its concrete type, which is also the type UnregisterGuiServices
			// removes.
			if (!_iocContainer.ContainsRegistration<AlibiMemoryGuiService>())
			{
				var alibiMemoryService = _iocContainer.GetInstance<IAlibiMemoryService>();
				_iocContainer.RegisterStaticInstance(
					new AlibiMemoryGuiService(
						alibiMemoryService,
						busyIndicatorService));
			}

			if (!_iocContainer.ContainsRegistration<IBarcodeGuiService>())
			{
				// The message box is chosen on each call from the current operation state. Exactly
				// LabX uses the LabX box and every other state uses the standalone box.
				Func<IMessageBoxGuiService> getCurrentMessageBoxGuiService = () => daVinciApplication.OperationState == OperationState.LabX
					? messageBoxGuiServiceLabX
					: messageBoxGuiServiceStandalone;

				var barcodeScannerService = _iocContainer.GetInstance<IBarcodeScannerService>();
				var barcodeService = new BarcodeGuiService(barcodeScannerService, _guiWorker, localization, getCurrentMessageBoxGuiService);
				_iocContainer.RegisterStaticInstance<IBarcodeGuiService>(barcodeService);
			}

			if (!_iocContainer.ContainsRegistration<IGwpService>())
			{
				_iocContainer.RegisterStaticInstance<IGwpService>(new GwpService());
			}

			if (!_iocContainer.ContainsRegistration<ICalculateMaxTextWidthGuiService>())
			{
				// The text-width calculator is registered together with its GUI service and only
				// when that GUI service is absent.
				_iocContainer.RegisterStaticInstance<ICalculateMaxTextWidth>(new MeasureTextFromBitmap());
				_iocContainer.RegisterStaticInstance<ICalculateMaxTextWidthGuiService>(new CalculateMaxTextWidthGuiService());
			}
		}

		/// <summary>
		/// Reverses RegisterGuiServices. Objects held in fields are disposed and cleared before
		/// their registrations are removed. Each UnregisterAndDispose call returns without effect
		/// when the type has no registration.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
		private void UnregisterGuiServices()
		{
			UnregisterAndDispose<IFlyInController>();

			if (_standaloneGuiController != null)
			{
				_standaloneGuiController.Dispose();
				_standaloneGuiController = null;
			}

			if (_applicationGuiStateProvider != null)
			{
				_applicationGuiStateProvider.Dispose();
				_applicationGuiStateProvider = null;
			}

			UnregisterAndDispose<IApplicationGuiStateProvider>();
			UnregisterAndDispose<IApplicationGuiService>();
			UnregisterAndDispose<IScreenInfoService>();
			UnregisterAndDispose<ISelectionService>();
			// string.Empty selects the default, unnamed registration next to the named ones.
			UnregisterAndDispose<IMessageBoxGuiService>(string.Empty, "MessageBoxGuiServiceLabX", "MessageBoxGuiServiceAdjustment");
			UnregisterAndDispose<ICaptureWeightGuiService>();
			UnregisterAndDispose<IAverageWeightFetcher>();

			// Deactivated before disposal to undo the Activate call made at registration.
			_iocContainer.GetInstance<ICaptureDoorApertureGuiService>().Deactivate();
			UnregisterAndDispose<ICaptureDoorApertureGuiService>();

			UnregisterAndDispose<IPasswordService>();
			UnregisterAndDispose<IStatusBarService>("StatusBarServiceStandalone", "StatusBarServiceLabX");
			UnregisterAndDispose<IFlyInGuiService>();
			UnregisterAndDispose<IImportExportGuiService>();
			UnregisterAndDispose<IWeighingGuiService>();
			UnregisterAndDispose<IMethodSettingsService>();
			UnregisterAndDispose<IWeighingItemWorkflowGuiService>();
			UnregisterAndDispose<IStaticChargeAvoidanceGuiService>();
			UnregisterAndDispose<IDosingProcessFailureVisualizer>(string.Empty, "DosingProcessFailureVisualizerLabX");
			UnregisterAndDispose<IRoutineTestGuiService>();
			UnregisterAndDispose<IRoutineTestSettingsService>();
			UnregisterAndDispose<ITestWeightEditorGuiService>();
			UnregisterAndDispose<ILevelingAidGuiService>();
			UnregisterAndDispose<ILicenseGuiService>();
			UnregisterAndDispose<IAdjustmentGuiService>();
			UnregisterAndDispose<IServiceGuiService>();
			UnregisterAndDispose<IUiJobQueue>();
			UnregisterAndDispose<ISystemMessageGuiService>();
			UnregisterAndDispose<ISystemSettingsGuiService>();
			UnregisterAndDispose<IUserManagementGuiService>();
			UnregisterAndDispose<PeripheralGuiService>();
			UnregisterAndDispose<IPeripheralSettingsGuiService>();
			UnregisterAndDispose<IDosingHeadDataGuiService>();
			UnregisterAndDispose<ISampleChangerAdjustmentGuiService>();
			UnregisterAndDispose<IDataFilterConfigurationGuiService>();
			UnregisterAndDispose<IBatchStatisticsResetHandler>();
			UnregisterAndDispose<IMethodChangePreventionValidator>();
			UnregisterAndDispose<IWeighingTaskGuiService>();

			UnregisterAndDispose<IFileGuiService>();
			UnregisterAndDispose<IPrintJobGuiService>();
			UnregisterAndDispose<IOperationControllerGuiService>();

			// The busy indicator goes after the services that were constructed with it.
			UnregisterAndDispose<IBusyIndicatorService>();

			if (_headerGuiService != null)
			{
				_headerGuiService.Dispose();
				_headerGuiService = null;
			}

			UnregisterAndDispose<IHeaderGuiService>();

			if (_headerGuiServiceConfiguration != null)
			{
				_headerGuiServiceConfiguration.Dispose();
				_headerGuiServiceConfiguration = null;
			}

			UnregisterAndDispose<ICommandService>();
			UnregisterAndDispose<AlibiMemoryGuiService>();
			UnregisterAndDispose<IBarcodeGuiService>();
			UnregisterAndDispose<IGwpService>();
			UnregisterAndDispose<ICalculateMaxTextWidthGuiService>();
			UnregisterAndDispose<ILabXAddResultHandler>();
			UnregisterAndDispose<IManageDosingHeadDataGuiService>();

			UnregisterAndDispose<ICalculateMaxTextWidth>();
		}

		/// <summary>
		/// Removes each registration of T under the given keys and disposes the instance when it
		/// implements IDisposable. With no keys it acts on the default key string.Empty. For
		/// example, passing "StatusBarServiceStandalone" and "StatusBarServiceLabX" handles two
		/// instances in two passes.
		/// </summary>
		private void UnregisterAndDispose<T>(params string[] keys)
		{
			if (!_iocContainer.ContainsRegistration<T>())
			{
				return;
			}

			if (!keys.Any())
			{
				keys = new[] { string.Empty };
			}

			foreach (string key in keys)
			{
				// The instance is fetched before unregistering, because it can no longer be
				// resolved afterwards. Disposal comes last, after the container stops handing it
				// out.
				IDisposable disposable = _iocContainer.GetInstance<T>(key) as IDisposable;
				_iocContainer.UnregisterEntry<T>(key);
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
		}
		#endregion

		/// <summary>
		/// Calls are dropped from builds without the DEBUG symbol. The method renders the
		/// navigation tree into lines and walks them.
		/// </summary>
		[Conditional("DEBUG")]
		void DebugNavigationTree()
		{
			IList<string> lines = _navigationRoot.RenderNavigationTree();
			foreach (string line in lines)
			{
			}
		}
		#endregion
	}
}
