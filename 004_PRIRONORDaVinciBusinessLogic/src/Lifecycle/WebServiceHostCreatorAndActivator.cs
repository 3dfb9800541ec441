/*
 * Builds the remote web-service layer from services held in the IoC container and controls when it
 * starts and stops. Create builds a multithreaded dispatcher and wraps it in a
 * DaVinciWebServiceHost. It then creates a session manager and one CommandExecutionFacade, which
 * every service adapter receives, and adds each adapter to the dispatcher together with the worker
 * that serves its calls. The host, session manager, facade, web service and two named
 * single-threaded workers are registered in the container, and Activate, Deactivate and Dispose
 * look them up again by type and key. Create must therefore run before Activate.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Encryption;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Barcode;
using PRIRONOR.DaVinci.BusinessLogic.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer;
using PRIRONOR.DaVinci.BusinessLogic.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater;
using PRIRONOR.DaVinci.BusinessLogic.Inactivity;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.DosingJobList;
using PRIRONOR.DaVinci.BusinessLogic.OperationController;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.BusinessLogic.Printing;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Service;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.SystemIntegration;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.BusinessLogic.WebService;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Authentication;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Basic;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Configuration;
using PRIRONOR.DaVinci.BusinessLogic.WebService.DosingAutomation;
using PRIRONOR.DaVinci.BusinessLogic.WebService.DraftShields;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Event;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Feeder;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Mcp;
using PRIRONOR.DaVinci.BusinessLogic.WebService.MCLink;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Notification;
using PRIRONOR.DaVinci.BusinessLogic.WebService.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Session;
using PRIRONOR.DaVinci.BusinessLogic.WebService.ToleranceProfile;
using PRIRONOR.DaVinci.BusinessLogic.WebService.UserInteraction;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Weighing;
using PRIRONOR.DaVinci.BusinessLogic.WebService.WeighingTask;
using PRIRONOR.DaVinci.Devices.Door;
using PRIRONOR.DaVinci.Devices.Engineering;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.DaVinci.Devices.Peripherals;
using PRIRONOR.DaVinci.Devices.TerminalSpeaker;
using PRIRONOR.DaVinci.WebServiceContracts;
using PRIRONOR.DaVinci.WebServiceContracts.Basic;
using PRIRONOR.DaVinci.WebServiceContracts.DosingAutomation;
using PRIRONOR.DaVinci.WebServiceContracts.DraftShields;
using PRIRONOR.DaVinci.WebServiceContracts.Feeder;
using PRIRONOR.DaVinci.WebServiceContracts.Mcp;
using PRIRONOR.DaVinci.WebServiceContracts.MCLink;
using PRIRONOR.DaVinci.WebServiceContracts.Notification;
using PRIRONOR.DaVinci.WebServiceContracts.RoutineTest;
using PRIRONOR.DaVinci.WebServiceContracts.Session;
using PRIRONOR.DaVinci.WebServiceContracts.UserInteraction;
using PRIRONOR.DaVinci.WebServiceContracts.Weighing;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard;
using PRIRONOR.Spectra.WebService;
using AdjustmentService = PRIRONOR.DaVinci.BusinessLogic.WebService.Adjustment.AdjustmentService;
namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    /// <summary>
    /// Creator and activator that deals with the web service host and the web service itself.
    /// </summary>
    [CreatorDependency(typeof(IWorker), Key = "BlockableBusinessWorker")]
    [CreatorDependency(typeof(IPeripheralManager))]
    [CreatorDependency(typeof(Loadcell.IWeighingService))]
    [CreatorRegistration(typeof(CommandExecutionFacade))]
    [CreatorDependency(typeof(IGeneralExceptionHandler))]
    [CreatorDependency(typeof(ICertificateService))]
    [CreatorDependency(typeof(IEncryptionService))]
    [CreatorDependency(typeof(ISyncWorker), Key = "BusinessWorker")]
    [CreatorDependency(typeof(ITimerFactory))]
    [CreatorDependency(typeof(IInactivityService))]
    [CreatorDependency(typeof(ILoadcellSettings))]
    [CreatorDependency(typeof(IWeighingTaskApplicationFacade))]
    [CreatorDependency(typeof(IRemoteWeighingService))]
    [CreatorDependency(typeof(IWeighingMethodService))]
    [CreatorDependency(typeof(IRoutineTestApplicationFacade))]
    [CreatorDependency(typeof(ITestWeightService))]
    [CreatorDependency(typeof(IPermissionService))]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    [CreatorDependency(typeof(IToleranceProfileService))]
    [CreatorDependency(typeof(IDoorService))]
    [CreatorDependency(typeof(IDaVinciApplication))]
    [CreatorDependency(typeof(IAuthenticationService))]
    [CreatorDependency(typeof(IOperationController))]
    [CreatorDependency(typeof(IDosingHeadConfigurationService))]
    [CreatorDependency(typeof(IDosingModuleService))]
    [CreatorDependency(typeof(IDosingHeadDataValidator))]
    [CreatorDependency(typeof(IDosingJobListExecutor))]
    [CreatorDependency(typeof(IRemoteMcpService))]
    [CreatorRegistration(typeof(ISessionManager))]
    [CreatorRegistration(typeof(IWebService))]
    [CreatorRegistration(typeof(IWebServiceHost))]
    internal class WebServiceHostCreatorAndActivator : CreatorAndActivatorBase, ICreatorAndActivator, ICreator, IDisposable
    {
        // Serves both as the thread name given to the SingleThreadedWorker and as its container
        // key; Activate and Deactivate look the worker up by this same key, so the two uses must
        // stay identical.
        private const string WebServiceStandardRequestWorker = "WebServiceStandardRequestWorker";

        // Name and container key of the worker that serves notification calls, used in the same
        // two ways as the standard-request key above.
        private const string WebServiceNotificationWorker = "WebServiceNotificationWorker";

        // Source of every dependency and target of every registration; Activate, Deactivate and
        // Dispose find the created objects only through it, not through fields.
        private readonly IocContainer _container;
        // Set by the first Dispose call so that later calls return at once; it is volatile so a
        // call on another thread reads the current value.
        private volatile bool _disposed;

        // The container is passed through ParameterHelper.ThrowIfNull with its parameter name
        // before it is stored, because every other member depends on it.
        public WebServiceHostCreatorAndActivator(IocContainer container)
        {
            _container = ParameterHelper.ThrowIfNull(container, "container");
        }

        // Builds and registers everything but starts nothing; workers and the web service are
        // started later by Activate.
        public void Create()
        {
            Log.Debug("Creating web service host");
            // The steps run in dependency order: the host wraps the dispatcher, and the service
            // adapters need the dispatcher, the host and the session manager. Fault types are
            // registered last, after all interfaces have been added.
            MultithreadedWebServiceDispatcher multithreadedWebServiceDispatcher = CreateMultithreadedWebServiceDispatcher();
            IWebServiceHost webServiceHost = CreateAndRegisterWebServiceHost(multithreadedWebServiceDispatcher);
            ISessionManager daVinciSessionManager = CreateAndRegisterDaVinciSessionManager();
            AddServiceInterfaces(multithreadedWebServiceDispatcher, webServiceHost, daVinciSessionManager);
            AddKnownFaultContractTypes(multithreadedWebServiceDispatcher);
        }

        // Resolves the certificate service, encryption service and blockable business worker, and
        // builds a DaVinciWebServiceHost around the given dispatcher. The host is registered as
        // IWebServiceHost so that Dispose can find it again.
        private IWebServiceHost CreateAndRegisterWebServiceHost(
            MultithreadedWebServiceDispatcher multithreadedWebServiceDispatcher)
        {
            var certificateService = _container.GetInstance<ICertificateService>();
            var encryptionService = _container.GetInstance<IEncryptionService>();
            IWorker blockableBusinessWorker = _container.GetInstance<IWorker>("BlockableBusinessWorker");

            var webServiceHost = new DaVinciWebServiceHost(multithreadedWebServiceDispatcher, certificateService, encryptionService,
                blockableBusinessWorker);
            _container.RegisterStaticInstance<IWebServiceHost>(webServiceHost);
            return webServiceHost;
        }

        private MultithreadedWebServiceDispatcher CreateMultithreadedWebServiceDispatcher()
        {
            // The constructor argument and ServerTimeout value are fixed here.
            // IncludeExceptionDetailInFaults is turned on for every interface this dispatcher
            // serves.
            var multithreadedWebServiceDispatcher =
                new MultithreadedWebServiceDispatcher(3)
                {
                    IncludeExceptionDetailInFaults = true,
                    ServerTimeout = 600000
                };
            // The general exception handler hooks the dispatcher's events before any service
            // interface is added.
            var generalExceptionHandler = _container.GetInstance<IGeneralExceptionHandler>();
            generalExceptionHandler.RegisterWebServiceEvents(multithreadedWebServiceDispatcher);
            return multithreadedWebServiceDispatcher;
        }

        // Wires every remote service adapter to the dispatcher. It first builds the shared command
        // objects, the facade, the web service and two workers, then creates each adapter and
        // registers it under its contract interface with a worker and an integer argument. Session
        // calls go to the business worker and notification calls to their own worker. Every other
        // adapter uses the standard-request worker.
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification = "Using specific naming.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        private void AddServiceInterfaces(
            IWebServiceDispatcher dispatcher,
            IWebServiceHost webServiceHost,
            ISessionManager sessionManager)
        {
            // One command set manager and one restrictor are shared. The restrictor goes to the
            // facade, the session service and the notification service, and the manager goes to
            // the web service, so all of them act on the same command sets.
            var commandSetManager = new CommandSetManager<WebServiceOperatingMode>();
            var commandRestrictor = new CommandRestrictor(commandSetManager);

            // This key configurator, resolved by key, goes both to the facade and to the
            // user-interaction service.
            IKeyConfigurator keyConfiguratorStandalone = _container.GetInstance<IKeyConfigurator>("KeyConfiguratorStandalone");
            ISyncWorker guiWorker = _container.GetInstance<ISyncWorker>("GuiWorker");
            // The facade is built before any adapter because every adapter constructor below takes
            // it.
            CommandExecutionFacade commandExecutionFacade = CreateAndRegisterCommandExecutionFacade(
                sessionManager, commandRestrictor, keyConfiguratorStandalone, guiWorker);

            // The facade is passed as the ISessionFacade of the web service, so session handling
            // and command execution act on the same object.
            CreateAndRegisterWebService(webServiceHost, sessionManager, commandSetManager, commandExecutionFacade);
            // Resolved as ISyncWorker under the "BusinessWorker" key. It serves the session
            // interface and is handed to the weighing, user-interaction and MCLink adapters.
            ISyncWorker businessWorker = _container.GetInstance<ISyncWorker>("BusinessWorker");

            // The worker is created but not started; Activate starts it.
            var webServiceStandardRequestWorker = new SingleThreadedWorker(WebServiceStandardRequestWorker);
            _container.RegisterStaticInstance(webServiceStandardRequestWorker, WebServiceStandardRequestWorker);

            var webServiceNotificationWorker = new SingleThreadedWorker(WebServiceNotificationWorker);
            _container.RegisterStaticInstance(webServiceNotificationWorker, WebServiceNotificationWorker);

            // Each worker is registered twice under the same key: once as its concrete type, which
            // Activate and Deactivate resolve, and once as IWorker for consumers that ask by
            // interface.
            _container.RegisterStaticInstance<IWorker>(webServiceStandardRequestWorker, WebServiceStandardRequestWorker);
            _container.RegisterStaticInstance<IWorker>(webServiceNotificationWorker, WebServiceNotificationWorker);

            // The encryption service is wrapped together with an AES algorithm wrapper. The
            // resulting session encryption service is shared by the session and authentication
            // adapters.
            IEncryptionService encryptionService = _container.GetInstance<IEncryptionService>();
            var sessionEncryptionService = new SessionEncryptionService(encryptionService,
                new SpectraAesAlgorithmWrapper());

            // Communication settings are read from the static SystemSettings rather than the
            // container, here and again in CreateAndRegisterWebService.
            ICommunicationSettings communicationSettings = SystemSettings.Communication;
            var sessionService = new SessionService(commandExecutionFacade, sessionEncryptionService,
                commandRestrictor, communicationSettings);
            // Unlike the other adapters, the session interface is dispatched on the business
            // worker.
            dispatcher.AddServiceInterface(typeof(ISessionService), sessionService, businessWorker, 1);

            AuthenticationService authenticationService = CreateAuthenticationService(commandExecutionFacade,
                sessionEncryptionService, guiWorker);
            // The contract interface is fully qualified because a business-level
            // IAuthenticationService, resolved in CreateAuthenticationService, is also in scope.
            dispatcher.AddServiceInterface(typeof(WebServiceContracts.Authentication.IAuthenticationService), authenticationService,
                webServiceStandardRequestWorker, 0);

            var notificationService = new NotificationService(commandExecutionFacade, commandRestrictor);
            // Notification calls get a dedicated worker instead of sharing the standard-request
            // worker with the other adapters.
            dispatcher.AddServiceInterface(typeof(INotificationService), notificationService,
                webServiceNotificationWorker, 2);

            // These services are resolved once and reused by several adapters below. The loadcell
            // settings also go to routine test and tolerance profile, the weighing task facade to
            // weighing task and tolerance profile, and the remote weighing service to MCLink.
            ILoadcellSettings loadcellSettings = _container.GetInstance<ILoadcellSettings>();
            IWeighingTaskApplicationFacade weighingTaskApplicationFacade =
                _container.GetInstance<IWeighingTaskApplicationFacade>();
            IRemoteWeighingService weighingService = _container.GetInstance<IRemoteWeighingService>();
            IAdjustmentService adjustmentService = _container.GetInstance<IAdjustmentService>();

            // The web adapter is qualified by namespace to keep it apart from the loadcell
            // IWeighingService used as a dependency of this class.
            var webWeighingService = new WebService.Weighing.WeighingService(weighingTaskApplicationFacade, weighingService,
                loadcellSettings, businessWorker, commandExecutionFacade, adjustmentService);
            dispatcher.AddServiceInterface(typeof(WebServiceContracts.Weighing.IWeighingService), webWeighingService,
                webServiceStandardRequestWorker, 0);

            // AdjustmentService here is the web-service class named by the using alias at the top,
            // not the IAdjustmentService business service it wraps.
            AdjustmentService webAdjustmentService = CreateAdjustmentService(commandExecutionFacade);

            dispatcher.AddServiceInterface(typeof(WebServiceContracts.Adjustment.IAdjustmentService), webAdjustmentService,
                webServiceStandardRequestWorker, 0);

            // The basic adapter gathers the largest set of dependencies, so it is built in its own
            // helper.
            BasicService basicService = CreateBasicService(commandExecutionFacade);
            dispatcher.AddServiceInterface(typeof(IBasicService), basicService, webServiceStandardRequestWorker, 0);

            // The feeder adapter works through the peripheral manager.
            IPeripheralManager peripheralManager = _container.GetInstance<IPeripheralManager>();
            var feederService = new FeederService(peripheralManager, commandExecutionFacade);
            dispatcher.AddServiceInterface(typeof(IFeederService), feederService, webServiceStandardRequestWorker, 0);

            // The weighing method service is resolved here because it is reused by the tolerance
            // profile adapter further down.
            IWeighingMethodService weighingMethodService = _container.GetInstance<IWeighingMethodService>();
            WebService.WeighingTask.WeighingTaskService weighingTaskService =
                CreateWeighingTaskService(commandExecutionFacade, weighingMethodService, weighingTaskApplicationFacade);

            dispatcher.AddServiceInterface(typeof(WebServiceContracts.WeighingTask.IWeighingTaskService), weighingTaskService,
                webServiceStandardRequestWorker, 0);

            IRoutineTestApplicationFacade routineTestApplicationFacade =
                _container.GetInstance<IRoutineTestApplicationFacade>();
            ITestWeightService testWeightService = _container.GetInstance<ITestWeightService>();
            IPermissionService permissionService = _container.GetInstance<IPermissionService>();
            // The timer factory is reused later by the MCLink adapter.
            ITimerFactory timerFactory = _container.GetInstance<ITimerFactory>();
            IDaVinciWeighingService daVinciWeighingService = _container.GetInstance<IDaVinciWeighingService>();
            var routineTestService = new WebService.RoutineTest.RoutineTestService(commandExecutionFacade, routineTestApplicationFacade,
                testWeightService, permissionService, daVinciWeighingService, loadcellSettings, timerFactory);
            dispatcher.AddServiceInterface(typeof(WebServiceContracts.RoutineTest.IRoutineTestService), routineTestService,
                webServiceStandardRequestWorker, 0);

            IToleranceProfileService toleranceProfileService = _container.GetInstance<IToleranceProfileService>();
            // The business ToleranceProfileService is wrapped by the web adapter of the same short
            // name, hence the qualified names.
            var webToleranceProfileService = new WebService.ToleranceProfile.ToleranceProfileService(commandExecutionFacade, toleranceProfileService,
                weighingTaskApplicationFacade, weighingMethodService, loadcellSettings, permissionService);
            dispatcher.AddServiceInterface(typeof(WebServiceContracts.ToleranceProfile.IToleranceProfileService), webToleranceProfileService,
                webServiceStandardRequestWorker, 0);

            IDoorService doorService = _container.GetInstance<IDoorService>();
            // Draft-shield calls reach the door service through this adapter.
            var draftShieldService = new DraftShieldsService(commandExecutionFacade, doorService);
            dispatcher.AddServiceInterface(typeof(IDraftShieldsService), draftShieldService,
                webServiceStandardRequestWorker, 0);
            
            // The business worker, resolved as ISyncWorker, is passed where the helper expects an
            // IWorker.
            UserInteractionService userInteraction = CreateUserInteractionService(commandExecutionFacade, keyConfiguratorStandalone, businessWorker);
            dispatcher.AddServiceInterface(typeof(IUserInteractionService), userInteraction, webServiceStandardRequestWorker, 0);

            DosingAutomationService dosingAutomationService = CreateDosingAutomationService(commandExecutionFacade);
            dispatcher.AddServiceInterface(typeof(IDosingAutomationService), dosingAutomationService, webServiceStandardRequestWorker, 0);

            McpService mcpService = CreateMcpService(commandExecutionFacade);
            dispatcher.AddServiceInterface(typeof(IMcpService), mcpService, webServiceStandardRequestWorker, 0);

            // The MCLink requests are in the MCLink command set only, so the restrictor serves them in MCLink mode alone.
            var mcLinkService = new MCLinkService(commandExecutionFacade, weighingService, businessWorker, timerFactory,
                new AuthenticationManager(commandExecutionFacade), new WebServiceAuthenticationTokenWrapper());
            // MCLink builds its own AuthenticationManager and token wrapper around the facade. It
            // does not reuse the AuthenticationService adapter registered above.
            dispatcher.AddServiceInterface(typeof(IMCLinkService), mcLinkService, webServiceStandardRequestWorker, 0);
        }

        // Builds the authentication adapter from the application, the business authentication
        // service and the operation controller. It adds a precondition checker built on the same
        // application instance and the GUI worker.
        private AuthenticationService CreateAuthenticationService(ICommandExecutionFacade commandExecutionFacade,
            ISessionEncryptionService sessionEncryptionService, ISyncWorker guiWorker)
        {
            IDaVinciApplication daVinciApplication = _container.GetInstance<IDaVinciApplication>();
            IAuthenticationService authenticationService = _container.GetInstance<IAuthenticationService>();
            IOperationController operationController = _container.GetInstance<IOperationController>();

            var authenticationCommandsPreconditionChecker = new AuthenticationCommandsPreconditionChecker(daVinciApplication);

            var service = new AuthenticationService(commandExecutionFacade, sessionEncryptionService,
                daVinciApplication, authenticationService, operationController, guiWorker,
                authenticationCommandsPreconditionChecker);

            return service;
        }

        // The response factory and the adapter share the one IAdjustmentService instance resolved
        // at the start.
        private AdjustmentService CreateAdjustmentService(ICommandExecutionFacade commandExecutionFacade)
        {
            IAdjustmentService adjustmentService = _container.GetInstance<IAdjustmentService>();
            var getAdjustmentStrategyResponseFactory = new GetAdjustmentStrategyResponseFactory(adjustmentService);
            IPermissionService permissionService = _container.GetInstance<IPermissionService>();
            IAdjustmentLauncher adjustmentLauncher = _container.GetInstance<IAdjustmentLauncher>();
            var service = new AdjustmentService(commandExecutionFacade, permissionService, adjustmentService,
                adjustmentLauncher, getAdjustmentStrategyResponseFactory);
            return service;
        }

        // Resolves fifteen container services and builds the basic adapter. The facade fills both
        // of the first two constructor parameters.
        private BasicService CreateBasicService(CommandExecutionFacade commandExecutionFacade)
        {
            ITerminalSpeaker terminalSpeaker = _container.GetInstance<ITerminalSpeaker>();
            IProductSoftwareInfo currentSoftwareVersionGetter = _container.GetInstance<IProductSoftwareInfo>();
            ILoadcellSettings loadcellSettings = _container.GetInstance<ILoadcellSettings>();
            IDoorService doorService = _container.GetInstance<IDoorService>();
            IDaVinciApplication daVinciApplication = _container.GetInstance<IDaVinciApplication>();
            IPeripheralManager peripheralManager = _container.GetInstance<IPeripheralManager>();
            IStandbyService standbyService = _container.GetInstance<IStandbyService>();
            IDateTimeService dateTimeService = _container.GetInstance<IDateTimeService>();
            IDateTimeMonitor dateTimeMonitor = _container.GetInstance<IDateTimeMonitor>();
            IPermissionService permissionService = _container.GetInstance<IPermissionService>();
            IAuditTrailService auditTrailService = _container.GetInstance<IAuditTrailService>();
            IDateTimeAccess dateTimeAccess = _container.GetInstance<IDateTimeAccess>();
            IDisplay device = _container.GetInstance<IDisplay>();
            IPrintService printService = _container.GetInstance<IPrintService>();
            IDeviceConfigurationService deviceConfiguration = _container.GetInstance<IDeviceConfigurationService>();
            var service = new BasicService(commandExecutionFacade, commandExecutionFacade, terminalSpeaker,
                currentSoftwareVersionGetter, loadcellSettings, doorService, daVinciApplication, peripheralManager,
                standbyService, dateTimeService, dateTimeMonitor, permissionService, auditTrailService, dateTimeAccess,
                device, printService, deviceConfiguration);
            return service;
        }

        // A new TargetValueAndTolerancesValidator is created for this adapter alone. The
        // permission and adjustment services are resolved from the container again rather than
        // passed in.
        private WebService.WeighingTask.WeighingTaskService CreateWeighingTaskService(ICommandExecutionFacade commandExecutionFacade,
            IWeighingMethodService weighingMethodService, IWeighingTaskApplicationFacade weighingTaskApplicationFacade)
        {
            var targetValueAndTolerancesValidator = new TargetValueAndTolerancesValidator();
            IPermissionService permissionService = _container.GetInstance<IPermissionService>();
            IAdjustmentService adjustmentService = _container.GetInstance<IAdjustmentService>();
            var service = new WebService.WeighingTask.WeighingTaskService(commandExecutionFacade, weighingMethodService,
                weighingTaskApplicationFacade, targetValueAndTolerancesValidator, permissionService, adjustmentService);
            return service;
        }

        // The worker and key configurator come from the caller, and the barcode scanner and key
        // event handler services come from the container.
        private UserInteractionService CreateUserInteractionService(
            ICommandExecutionFacade commandExecutionFacade, IKeyConfigurator keyConfigurator, IWorker businessWorker)
        {
            IBarcodeScannerService barcodeScannerService = _container.GetInstance<IBarcodeScannerService>();
            IKeyEventHandlerService keyEventHandlerService = _container.GetInstance<IKeyEventHandlerService>();
            var userInteractionService = new UserInteractionService(commandExecutionFacade, barcodeScannerService,
                businessWorker, keyConfigurator, keyEventHandlerService);
            return userInteractionService;
        }

        // Builds the facade from three managers, each given a factory. Executers and event
        // notifiers are created per notification producer, and queues are created fresh. The event
        // notifiers capture the business worker and weighing-related services resolved here.
        private CommandExecutionFacade CreateAndRegisterCommandExecutionFacade(
            ISessionManager daVinciSessionManager,
            ICommandRestrictor commandRestrictor, IKeyConfigurator keyConfigurator, ISyncWorker guiWorker)
        {
            IWorker businessWorker = _container.GetInstance<IWorker>("BusinessWorker");
            IDaVinciApplication application = _container.GetInstance<IDaVinciApplication>();
            ISystemMonitor systemMonitor = _container.GetInstance<ISystemMonitor>();
            IAlibiMemoryService alibiMemoryService = _container.GetInstance<IAlibiMemoryService>();
            IWeighingTaskService weighingTaskService = _container.GetInstance<IWeighingTaskService>();
            IRemoteWeighingService weighingService = _container.GetInstance<IRemoteWeighingService>();
            var weighingResultItemConverter = new WeighingResultItemConverter();
            // Each notification producer passed to this lambda gets its own CommandExecuter.
            var commandExecuterManager = new CommandExecuterManager(notificationProducer => new CommandExecuter(notificationProducer));
            IStandbyService standbyService = _container.GetInstance<IStandbyService>();
            var eventNotifierManager = new EventNotifierManager(notificationProducer =>
                new EventNotifier(notificationProducer, businessWorker,
                    application, systemMonitor, alibiMemoryService, weighingTaskService, weighingService,
                    weighingResultItemConverter, standbyService));
            // Each call of the factory yields a new, separate NotificationQueue.
            var notificationQueueManager = new NotificationQueueManager(() => new NotificationQueue());
            var commandHideKeyboard = new CommandHideKeyboard();

            // The keyboard service is passed as a lambda, so it is resolved from the container
            // only when the facade calls it, not during Create.
            var commandExecutionFacade = new CommandExecutionFacade(commandExecuterManager, notificationQueueManager, eventNotifierManager,
                daVinciSessionManager, commandRestrictor, commandHideKeyboard, () => _container.GetInstance<IKeyboardService>(), keyConfigurator, guiWorker);
            // Registered under its concrete type; CreatorRegistration on the class names
            // CommandExecutionFacade.
            _container.RegisterStaticInstance(commandExecutionFacade);
            return commandExecutionFacade;
        }

        // Builds the session manager on the business worker with a timer factory and a factory
        // that creates a DaVinciServiceSession for a session and timeout. It registers the manager
        // and then adds it to the inactivity service as an activity notifier.
        private ISessionManager CreateAndRegisterDaVinciSessionManager()
        {
            ISyncWorker worker = _container.GetInstance<ISyncWorker>("BusinessWorker");
            ITimerFactory timerFactory = _container.GetInstance<ITimerFactory>();
            var sessionManager = new DaVinciSessionManager(worker, timerFactory,
                (session, timeout) => new DaVinciServiceSession(session, timeout),
                1);
            _container.RegisterStaticInstance<ISessionManager>(sessionManager);
            IInactivityService inactivityService = _container.GetInstance<IInactivityService>();
            inactivityService.AddActivityNotifier(sessionManager);
            return sessionManager;
        }

        // Builds the web service over the host, session manager and shared command set manager,
        // with the facade as session facade. It is registered as IWebService, the type that
        // Activate, Deactivate and Dispose resolve.
        private void CreateAndRegisterWebService(IWebServiceHost webServiceHost,
            ISessionManager sessionManager, ICommandSetManager<WebServiceOperatingMode> commandSetManager, ISessionFacade sessionFacade)
        {
            IWorker businessWorker = _container.GetInstance<IWorker>("BusinessWorker");
            IDaVinciApplication daVinciApplication = _container.GetInstance<IDaVinciApplication>();
            ICommunicationSettings communicationSettings = SystemSettings.Communication;
            IServiceModeController serviceModeController = _container.GetInstance<IServiceModeController>();
            IStandbyService standbyService = _container.GetInstance<IStandbyService>();
            ITransferService transferService = _container.GetInstance<ITransferService>();

            var webService = new WebService.WebService(webServiceHost, sessionManager, businessWorker, daVinciApplication,
                communicationSettings, commandSetManager, sessionFacade, serviceModeController, standbyService, transferService);
            _container.RegisterStaticInstance<IWebService>(webService);
        }

        // Builds a job list validator from the dosing head validator, weighing task facade, dosing
        // module service and sample changer service. The facade fills both the first and the last
        // parameter of the adapter.
        private DosingAutomationService CreateDosingAutomationService(CommandExecutionFacade commandExecutionFacade)
        {
            IDosingHeadConfigurationService dosingHeadConfigurationService = _container.GetInstance<IDosingHeadConfigurationService>();
            IDosingHeadDataValidator dosingHeadDataValidator = _container.GetInstance<IDosingHeadDataValidator>();
            IWeighingTaskApplicationFacade weighingTaskApplicationFacade = _container.GetInstance<IWeighingTaskApplicationFacade>();
            IDosingJobListExecutor dosingJobListExecutor = _container.GetInstance<IDosingJobListExecutor>();
            ILoadcellSettings loadcellSettings = _container.GetInstance<ILoadcellSettings>();
            IDosingModuleService dosingModuleService = _container.GetInstance<IDosingModuleService>();
            ISampleChangerService sampleChangerService = _container.GetInstance<ISampleChangerService>();
            DosingJobListValidator dosingListValidator = new DosingJobListValidator(dosingHeadDataValidator, weighingTaskApplicationFacade,
                dosingModuleService, sampleChangerService);
            var service = new DosingAutomationService(commandExecutionFacade, dosingHeadConfigurationService,
                dosingHeadDataValidator, dosingListValidator, dosingJobListExecutor, loadcellSettings, commandExecutionFacade);
            return service;
        }

        // Wraps the remote MCP service with the facade.
        private McpService CreateMcpService(CommandExecutionFacade commandExecutionFacade)
        {
            IRemoteMcpService mcpService = _container.GetInstance<IRemoteMcpService>();
            var service = new McpService(commandExecutionFacade, mcpService);
            return service;
        }

        // SessionIdFault is the only fault contract type added to the dispatcher here.
        private static void AddKnownFaultContractTypes(MultithreadedWebServiceDispatcher dispatcher)
        {
            dispatcher.AddKnownFaultContractType(typeof(SessionIdFault));
        }

        // Hands the private parameterless Activate to the base helper ExecuteSyncActivate together
        // with the callback.
        public void Activate(PRIRONOR.DaVinci.Base.Threading.AsyncCallback callback)
        {
            ExecuteSyncActivate(Activate, callback);
        }

        // Both workers are started before the web service is activated, so the dispatcher has
        // running workers for the calls that arrive once it is active.
        private void Activate()
        {
            Log.Debug("Activating web host");
            _container.GetInstance<SingleThreadedWorker>(WebServiceStandardRequestWorker).Start();
            _container.GetInstance<SingleThreadedWorker>(WebServiceNotificationWorker).Start();
            _container.GetInstance<IWebService>().Activate();
        }

        // Runs in the reverse order of Activate: the web service is deactivated first and only
        // then are its workers stopped.
        public void Deactivate()
        {
            Log.Debug("Deactivating web service");
            _container.GetInstance<IWebService>().Deactivate();
            _container.GetInstance<SingleThreadedWorker>(WebServiceStandardRequestWorker).Stop();
            _container.GetInstance<SingleThreadedWorker>(WebServiceNotificationWorker).Stop();
        }

        // Finalization is suppressed because the disposing path has already released the
        // registered objects.
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // Runs its body at most once per instance. The host is unregistered and then disposed, and
        // the web service is only unregistered. The session manager is disposed, and the command
        // execution facade is unregistered and disposed, each only if the container returns an
        // instance.
        private void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;
            if (disposing)
            {
                Log.Debug("Disposing web service host");
                if (_container.TryGetInstance(out IWebServiceHost webServiceHost))
                {
                    _container.UnregisterEntries<IWebServiceHost>();
                    webServiceHost.Dispose();
                }
                _container.UnregisterEntries<IWebService>();
                if (_container.TryGetInstance(out ISessionManager sessionManager))
                {
                    sessionManager.Dispose();
                }
                if (_container.TryGetInstance(out ICommandExecutionFacade commandExecutionFacade))
                {
                    _container.UnregisterEntries<ICommandExecutionFacade>();
                    commandExecutionFacade.Dispose();
                }
            }
        }
        // One shared logger for the class, used for the debug messages in Create, Activate,
        // Deactivate and Dispose.
        private static readonly ILog Log = LogManager.GetLogger(typeof (WebServiceHostCreatorAndActivator));
    }
}
