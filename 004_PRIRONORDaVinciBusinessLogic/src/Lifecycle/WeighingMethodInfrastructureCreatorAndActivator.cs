/*
 * Builds the weighing method and weighing task object graph at startup and manages its lifecycle.
 * Create pulls shared services from the IoC container, builds factories, services and executors
 * with explicit constructor arguments, and registers the results back as static instances.
 * Activate and Deactivate later look those registered services up again, so Create must run first.
 * Activate starts the services in dependency order, or only the method and task services in
 * service mode, and does nothing when the DLC device is disabled; Deactivate stops them in reverse
 * order. Create also hooks standby, automatic log-off and quality conditions that check whether a
 * task process or dosing job list is still running. Dispose unregisters the services and disposes
 * those that this class owns.
 */
using System.Diagnostics.CodeAnalysis;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Antistatic;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.BusinessLogic.Inactivity;
using PRIRONOR.DaVinci.BusinessLogic.License;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.StaticDetect;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Titration;
using PRIRONOR.DaVinci.BusinessLogic.Methods.DosingJobList;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc;
using PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc.Statistics;
using PRIRONOR.DaVinci.BusinessLogic.OperationController;
using PRIRONOR.DaVinci.BusinessLogic.Printing;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Service;
using PRIRONOR.DaVinci.BusinessLogic.Services;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.GoToHomeProcess;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.DaVinci.Devices.Door;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingLift;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.DaVinci.Devices.Peripherals;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
	/// <summary>
	/// Creates and activates the infrastructure for the weighing method engine.
	/// </summary>
	[CreatorDependency(typeof(DaVinciDatabase))]
	[CreatorDependency(typeof(ILoadcellSettings))]
	[CreatorDependency(typeof(IDosingHeadDataValidator))]
	[CreatorDependency(typeof(IAdjustmentTriggerHandler))]
	[CreatorDependency(typeof(IPrintService))]
	[CreatorRegistration(typeof(IDosingJobListExecutor))]
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	[CreatorDependency(typeof(Factory<IWeighingInCalculator>))]
	[CreatorDependency(typeof(IAutomaticLogOffService))]
	[CreatorDependency(typeof(IAdjustmentService))]
	[CreatorDependency(typeof(IAdjustmentExecutionStateProvider))]
	[CreatorDependency(typeof(IAlibiMemoryService))]
	[CreatorDependency(typeof(IBridgeInfo))]
	[CreatorDependency(typeof(IDateTimeAccess))]
	[CreatorDependency(typeof(IDaVinciApplication))]
	[CreatorDependency(typeof(IDaVinciWeighingService))]
	[CreatorDependency(typeof(IDosingModuleService))]
	[CreatorDependency(typeof(IDosingProcessFactory))]
	[CreatorDependency(typeof(IEnvironmentAwareWeighingService))]
	[CreatorDependency(typeof(IGoToHomeProcessFactory))]
	[CreatorDependency(typeof(ILevelingMonitor))]
	[CreatorDependency(typeof(ILiquidDosingHeadDataService))]
	[CreatorDependency(typeof(ILoadcell))]
	[CreatorDependency(typeof(ILockTransactionScopeFactory))]
	[CreatorDependency(typeof(IModulesDosingSettings))]
	[CreatorDependency(typeof(IOperationController))]
	[CreatorDependency(typeof(IPeripheralManager))]
	[CreatorDependency(typeof(IPermissionService))]
	[CreatorDependency(typeof(IPowderDosingHeadDataService))]
	[CreatorDependency(typeof(IPumpService))]
	[CreatorDependency(typeof(ISampleChangerService))]
	[CreatorDependency(typeof(IResourceManager<IAntistaticService>))]
	[CreatorDependency(typeof(IResourceManager<IStaticDetectionService>))]
	[CreatorDependency(typeof(IRoutineTestService))]
	[CreatorDependency(typeof(IQualityStateService))]
	[CreatorDependency(typeof(IServiceModeController))]
	[CreatorDependency(typeof(IStandbyService))]
	[CreatorDependency(typeof(IStaticChargeAvoidance))]
	[CreatorDependency(typeof(ISystemMessageService))]
	[CreatorDependency(typeof(ITimerFactory))]
	[CreatorDependency(typeof(ITitrationRfidControllerFactory))]
	[CreatorDependency(typeof(IToleranceProfileService))]
	[CreatorDependency(typeof(ILocalization))]
	[CreatorDependency(typeof(ILicenseCheck))]
	[CreatorDependency(typeof(IDosingHeadReserverFactory))]
	[CreatorDependency(typeof(IDoorAutomationService))]
	[CreatorDependency(typeof(IAdjustmentLauncher))]
	[CreatorDependency(typeof(IDosingLiftService))]
	[CreatorDependency(typeof(IWorker), Key = "BusinessWorker")]
	[CreatorDependency(typeof(IWorker), Key = "BlockableBusinessWorker")]
	[CreatorDependency(typeof(IDoorService))]
	[CreatorDependency(typeof(IDateTimeService))]
	[CreatorRegistration(typeof(IAutomaticWeighingService))]
	[CreatorRegistration(typeof(ICreatorAndActivator), Key = "WeighingMethodInfrastructureActivator")]
	[CreatorRegistration(typeof(IFactoryDefinedMethodCreator))]
	[CreatorRegistration(typeof(IFormulationCalculatorFactory))]
	[CreatorRegistration(typeof(IInternalMethodFactory))]
	[CreatorRegistration(typeof(ILftMethodMonitor))]
	[CreatorRegistration(typeof(IMethodFactory))]
	[CreatorRegistration(typeof(IWeighingMethodService))]
	[CreatorRegistration(typeof(IWeighingTaskApplicationFacade))]
	[CreatorRegistration(typeof(IWeighingTaskProcessController))]
	[CreatorRegistration(typeof(IWeighingTaskService))]
	[CreatorRegistration(typeof(IBatchStatisticsService))]
	[CreatorRegistration(typeof(IWeighingItemPrintService))]
	[CreatorRegistration(typeof(IWeighingTaskPrintService))]
	public class WeighingMethodInfrastructureCreatorAndActivator : CreatorAndActivatorBase, ICreatorAndActivator, ICreatorAndSyncActivator, ICreator, System.IDisposable
	{
		/// <summary>
		/// The logger to use.
		/// </summary>
		private static readonly ILog Log = LogManager.GetLogger(typeof(WeighingMethodInfrastructureCreatorAndActivator));
		
		/// <summary>
		/// The container to resolve dependencies and for registrations.
		/// </summary>
		private readonly IocContainer _container;

        /// <summary>
        /// Initializes a new instance of the <see cref="WeighingMethodInfrastructureCreatorAndActivator"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public WeighingMethodInfrastructureCreatorAndActivator(IocContainer container)
        {
            // The container is the only state kept. Every later method works through it instead of
            // through fields that hold the created services.
            _container = container.ThrowIfNull("container");
        }

		/// <summary>
		/// Performs the creation by the provided container
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals")]
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
		public void Create()
        {
			Log.Debug("Creating weighing method infrastructure");

            // This single settings instance goes into nearly every factory and service below, so
            // all of them read the same loadcell configuration.
            ILoadcellSettings loadcellSettings = _container.GetInstance<ILoadcellSettings>();

            // The same formulation calculator factory is shared by the static validation hook, the
            // container registration, the method component factory, the task component factory and
            // the task factory. It also supplies the concentration calculator for the workflows,
            // so every formulation computation goes through one factory.
            var formulationCalculatorFactory = new FormulationCalculatorFactory(loadcellSettings);
			// The factory is set on the static MethodsValidation class before any method object is
			// built, so validation reached statically uses this factory instead of one of its own.
			MethodsValidation.SetFormulationCalculatorFactory(formulationCalculatorFactory);

            // Registering this exact instance lets other creators resolve the same factory.
            // Dispose removes this registration last, after its consumers have been removed.
            _container.RegisterStaticInstance<IFormulationCalculatorFactory>(formulationCalculatorFactory);

            IDaVinciApplication application = _container.GetInstance<IDaVinciApplication>();
            var methodComponentFactory = new MethodComponentFactory(loadcellSettings, formulationCalculatorFactory);
            
            var staticDetectionManager = _container.GetInstance<IResourceManager<IStaticDetectionService>>();
            // The method configuration factory receives only the resource manager's
            // ReadOnlyResource, not the manager itself.
            IStaticDetectionService staticDetectionService = staticDetectionManager.ReadOnlyResource;

            var toleranceProfileService = _container.GetInstance<IToleranceProfileService>();
            var sampleChangerService = _container.GetInstance<ISampleChangerService>();
            var configurationFactory = new MethodConfigurationFactory(staticDetectionService, 
                loadcellSettings, toleranceProfileService, sampleChangerService);

            IDaVinciWeighingService daVinciWeighingService = _container.GetInstance<IDaVinciWeighingService>();
            IAlibiMemoryService alibiMemoryService = _container.GetInstance<IAlibiMemoryService>();
			IPermissionService permissionService = _container.GetInstance<IPermissionService>();
			ILockTransactionScopeFactory transactionScopeFactory = _container.GetInstance<ILockTransactionScopeFactory>();
			// This one method DAL is shared by the method factory, the entity cleaner, the method
			// service, the task factory and the task service.
			IMethodDal methodDal = _container.GetInstance<DaVinciDatabase>().MethodDal;
			var localization = _container.GetInstance<ILocalization>();
			var dosingModuleService = _container.GetInstance<IDosingModuleService>();
            var methodFactory = new MethodFactory(application, loadcellSettings, methodComponentFactory, 
                configurationFactory, daVinciWeighingService, alibiMemoryService, permissionService,
                transactionScopeFactory, methodDal, localization, dosingModuleService, sampleChangerService);

            // One MethodFactory object is registered under both the public and the internal
            // interface, so both resolve to the same instance.
            _container.RegisterStaticInstance<IMethodFactory>(methodFactory);
            _container.RegisterStaticInstance<IInternalMethodFactory>(methodFactory);

			// The creator for factory-defined methods builds its methods through the method
			// factory that was just registered.
			var factoryDefinedMethodCreator = new FactoryDefinedMethodCreator(methodFactory, loadcellSettings);
			_container.RegisterStaticInstance<IFactoryDefinedMethodCreator>(factoryDefinedMethodCreator);

			var loadcell = _container.GetInstance<ILoadcell>();
			var businessWorker = _container.GetInstance<IWorker>("BusinessWorker");
			// The delegate builds a fresh DetectWeightHandler each time it is called, and each
			// handler is bound to the shared business worker.
			var automaticWeighingService = new AutomaticWeighingService(loadcell,
				() => new DetectWeightHandler(daVinciWeighingService, businessWorker));
			_container.RegisterStaticInstance<IAutomaticWeighingService>(automaticWeighingService);

			var doorService = _container.GetInstance<IDoorService>();
			var batchStatisticsAccessService = _container.GetInstance<IBatchStatisticsAccessService>();
			var bridgeInfo = _container.GetInstance<IBridgeInfo>();
			// A single cleaner instance is handed to both the method service and, later, the task
			// service.
			var methodEntitiesCleaner = new MethodEntitiesCleaner(methodDal, transactionScopeFactory);
			var licenseCheck = _container.GetInstance<ILicenseCheck>();
			// The method service has to be built before the task component factory, the task
			// service and the LFT monitor, because all three take it as a constructor argument.
			var weighingMethodService = new WeighingMethodService(methodDal, application, loadcellSettings, factoryDefinedMethodCreator,
                bridgeInfo, transactionScopeFactory, methodEntitiesCleaner, methodFactory, daVinciWeighingService, permissionService, licenseCheck,
                batchStatisticsAccessService, doorService, dosingModuleService, alibiMemoryService);

			_container.RegisterStaticInstance<IWeighingMethodService>(weighingMethodService);

			var printService = _container.GetInstance<IPrintService>();
			var balanceSettings = _container.GetInstance<IBalanceSettings>();
			var weighingItemPrintService = new WeighingItemPrintService(printService, localization, balanceSettings);
			var weighingTaskPrintService = new WeighingTaskPrintService(printService, balanceSettings,
				loadcellSettings, alibiMemoryService, localization);

			// Both print services are registered and also passed directly into WeighingDataOutput
			// further down.
			_container.RegisterStaticInstance<IWeighingTaskPrintService>(weighingTaskPrintService);
			_container.RegisterStaticInstance<IWeighingItemPrintService>(weighingItemPrintService);

			var standbyService = _container.GetInstance<IStandbyService>();
			var serviceModeController = _container.GetInstance<IServiceModeController>();
			var weighingItemComponentFactory = new WeighingItemComponentFactory();
            // The task component factory depends on the method service, so this step comes after
            // that service exists.
            var taskComponentFactory =
				new TaskComponentFactory(weighingItemComponentFactory, formulationCalculatorFactory, weighingMethodService, localization);
            
            var weighingInCalculatorFactory = _container.GetInstance<Factory<IWeighingInCalculator>>();
			var adjustmentService = _container.GetInstance<IAdjustmentService>();
			var adjustmentTriggerHandler = _container.GetInstance<IAdjustmentTriggerHandler>();
			var stmEnvironmentAwareWeighingService = _container.GetInstance<IEnvironmentAwareWeighingService>();
			var levelingMonitor = _container.GetInstance<ILevelingMonitor>();
			var neighingConfigurationValidator = _container.GetInstance<IRoutineTestService>();
			var liquidDosingHeadDataService = _container.GetInstance<ILiquidDosingHeadDataService>();
			var pumpService = _container.GetInstance<IPumpService>();
			var qualityStateService = _container.GetInstance<IQualityStateService>();
			var dateTimeAccess = _container.GetInstance<IDateTimeAccess>();
			var blockableBusinessWorker = _container.GetInstance<IWorker>("BlockableBusinessWorker");
			var goToHomeProcessFactory = _container.GetInstance<IGoToHomeProcessFactory>();
			var systemMessageService = _container.GetInstance<ISystemMessageService>();
            var dosingHeadDataValidator = _container.GetInstance<IDosingHeadDataValidator>();
			var dateTimeService = _container.GetInstance<IDateTimeService>();

            // The task factory gets the blockable business worker. The automatic weighing service,
            // the workflow factories, the process factory and the facade use the plain business
            // worker instead.
            var taskFactory = new TaskFactory(application, formulationCalculatorFactory, taskComponentFactory,
				weighingInCalculatorFactory, adjustmentService, adjustmentTriggerHandler, automaticWeighingService,
				stmEnvironmentAwareWeighingService, transactionScopeFactory, methodDal, loadcell, loadcellSettings, levelingMonitor,
				neighingConfigurationValidator, permissionService, liquidDosingHeadDataService, pumpService,
				qualityStateService, dateTimeAccess, standbyService, blockableBusinessWorker, alibiMemoryService,
				goToHomeProcessFactory, systemMessageService, dosingModuleService, dosingHeadDataValidator);
        
			var titrationRfidControllerFactory = _container.GetInstance<ITitrationRfidControllerFactory>();
			var powderDosingHeadDataService = _container.GetInstance<IPowderDosingHeadDataService>();
			var dosingProcessFactory = _container.GetInstance<IDosingProcessFactory>();
			// One concentration calculator is created here and shared by the weighing item
			// workflow factory and the sample changer workflow factory.
			var concentrationCalculator = formulationCalculatorFactory.CreateConcentrationCalculator();

			var weighingItemWorkflowFactory = new WeighingItemWorkflowFactory(
                businessWorker,
                titrationRfidControllerFactory,
                powderDosingHeadDataService,
				liquidDosingHeadDataService,
                dosingProcessFactory,
                pumpService,
                systemMessageService,
				sampleChangerService,
                stmEnvironmentAwareWeighingService,
				concentrationCalculator,
				dosingHeadDataValidator,
				dateTimeService);

			var modulesDosingSettings = _container.GetInstance<IModulesDosingSettings>();
			IAdjustmentLauncher adjustmentLauncher = _container.GetInstance<IAdjustmentLauncher>();
			IOperationController operationController = _container.GetInstance<IOperationController>();
			var dosingLiftService = _container.GetInstance<IDosingLiftService>();

            var sampleChangerWorkflowFactory = new SampleChangerWorkflowFactory(
				sampleChangerService,
                dosingProcessFactory,
                goToHomeProcessFactory,
                modulesDosingSettings,
                liquidDosingHeadDataService,
                powderDosingHeadDataService,
                pumpService,
                systemMessageService,
                adjustmentLauncher,
				adjustmentTriggerHandler,
				operationController,
				dosingLiftService,
				concentrationCalculator,
				dateTimeService);

            // Output of weighing data combines the general print service, the task and item print
            // services and the blockable business worker.
            var weighingDataOutput = new WeighingDataOutput(printService, weighingTaskPrintService, weighingItemPrintService, blockableBusinessWorker);
			var staticChargeAvoidance = _container.GetInstance<IStaticChargeAvoidance>();

			// The SQC statistics calculator gets its own SqcWeighingInCalculatorFactory built from
			// the loadcell settings. It does not use the Factory<IWeighingInCalculator> that was
			// resolved for the task factory.
			var sqcStatisticsService = StatisticsCalculatorForSqc.CreateBatchStatisticsCalculatorForSqc(
				new SqcWeighingInCalculatorFactory(loadcellSettings),
				new BatchStatisticsDataFactory(),
				batchStatisticsAccessService,
				loadcellSettings);
			
			// The task service is the hub of the task side. The facade, the process factory, the
			// process controller, the LFT monitor, the dosing job executor and the dosing job list
			// executor all depend on it.
			var weighingTaskService = new WeighingTaskService(
				methodDal, application, operationController, serviceModeController,
				weighingMethodService, weighingDataOutput, transactionScopeFactory,
				methodEntitiesCleaner, taskFactory, weighingItemWorkflowFactory, sampleChangerWorkflowFactory,
				staticChargeAvoidance, stmEnvironmentAwareWeighingService, sqcStatisticsService, batchStatisticsAccessService, localization);

			// The same task service object is registered under two interfaces,
			// IWeighingTaskService and IBatchStatisticsService.
			_container.RegisterStaticInstance<IWeighingTaskService>(weighingTaskService);
			_container.RegisterStaticInstance<IBatchStatisticsService>(weighingTaskService);
			
			var weighingTaskApplicationFacade = new WeighingTaskApplicationFacade(weighingTaskService, operationController, businessWorker);
			_container.RegisterStaticInstance<IWeighingTaskApplicationFacade>(weighingTaskApplicationFacade);
			var peripheralManager = _container.GetInstance<IPeripheralManager>();
			var timerFactory = _container.GetInstance<ITimerFactory>();
			// The process factory receives the set of IEnvironmentAware instances returned by the
			// container at this point in creation.
			var stmEnvironmentAwareness = _container.CollectInstances<IEnvironmentAware>();
			var antistaticDeviceManager = _container.GetInstance<IResourceManager<IAntistaticService>>();
			var taskProcessFactory = new WeighingTaskProcessFactory(
				businessWorker,
				peripheralManager,
				stmEnvironmentAwareWeighingService,
				levelingMonitor,
				timerFactory,
				dateTimeAccess,
				automaticWeighingService,
				weighingTaskService,
				application,
				stmEnvironmentAwareness,
				antistaticDeviceManager);

			// The process controller builds its task processes through the factory just created
			// and runs on the plain business worker.
			var weighingTaskProcessController = new WeighingTaskProcessController(weighingTaskService, businessWorker, operationController, taskProcessFactory);
			_container.RegisterStaticInstance<IWeighingTaskProcessController>(weighingTaskProcessController);

			var lftMethodMonitor = new LftMethodMonitor(weighingMethodService, weighingTaskService, toleranceProfileService, loadcellSettings, methodFactory);
			_container.RegisterStaticInstance<ILftMethodMonitor>(lftMethodMonitor);
			// The creator registers itself under both activator interfaces with the same key. Code
			// that looks for either interface by that key therefore reaches this instance and its
			// Activate methods.
			_container.RegisterStaticInstance<ICreatorAndActivator>(this, "WeighingMethodInfrastructureActivator");
			_container.RegisterStaticInstance<ICreatorAndSyncActivator>(this, "WeighingMethodInfrastructureActivator");

			var dosingHeadReserverFactory = _container.GetInstance<IDosingHeadReserverFactory>();
			IDoorAutomationService doorAutomationService = _container.GetInstance<IDoorAutomationService>();
			// The dosing job executor is built near the end because it needs the task service, the
			// door automation service and the dosing head reserver factory.
			var dosingJobExecutor = new DosingJobExecutor(
				liquidDosingHeadDataService,
				powderDosingHeadDataService,
				dosingHeadReserverFactory,
				goToHomeProcessFactory,
				dosingProcessFactory,
				doorAutomationService,
				dosingHeadDataValidator,
				weighingTaskService,
				daVinciWeighingService);

			IAdjustmentExecutionStateProvider adjustmentExecutionStateProvider =
				_container.GetInstance<IAdjustmentExecutionStateProvider>();
			// The job list executor runs single dosing jobs through the executor above. It
			// coordinates adjustments through the launcher, the trigger handler and the adjustment
			// execution state.
			var dosingJobListExecutor = new DosingJobListExecutor(
				dosingJobExecutor,
				weighingTaskService,
				adjustmentLauncher,
				adjustmentTriggerHandler,
				adjustmentExecutionStateProvider);

			_container.RegisterStaticInstance<IDosingJobListExecutor>(dosingJobListExecutor);

			// The quality limitation is built from the process controller, the facade and the job
			// list executor and added to the quality state service. It links the quality state
			// handling to whether a weighing or dosing process is running.
			var runningProcessQualityLimitation = new RunningProcessQualityLimitation(
				weighingTaskProcessController, weighingTaskApplicationFacade, dosingJobListExecutor);
			qualityStateService.AddQualityLimitation(runningProcessQualityLimitation);

			// Each standby condition returns true only when its part is idle: no task process is
			// executing, no dosing job list is running, and the facade reports that no task
			// process is available.
			standbyService.AddAutomaticStandbyCondition(() => !weighingTaskProcessController.IsExecuting());
			standbyService.AddAutomaticStandbyCondition(() => !dosingJobListExecutor.IsProcessRunning);
			standbyService.AddAutomaticStandbyCondition(() => 
			{
				// The workflow state is read while holding ServiceLock, the same lock that
				// Activate holds while starting the services.
				using(new LockScope(ServiceLock.Instance)) 
				{
					return weighingTaskApplicationFacade.WorkflowState.ProcessState == TaskProcessState.NotAvailable;
				}
			});
			// Automatic log-off uses the same three idle checks as standby, including the workflow
			// state check under ServiceLock.
			var automaticLogOffService = _container.GetInstance<IAutomaticLogOffService>();
			automaticLogOffService.AddAutomaticLogOffCondition(() => !weighingTaskProcessController.IsExecuting());
			automaticLogOffService.AddAutomaticLogOffCondition(() => !dosingJobListExecutor.IsProcessRunning);
			automaticLogOffService.AddAutomaticLogOffCondition(() =>
			{
				using(new LockScope(ServiceLock.Instance)) 
				{
					return weighingTaskApplicationFacade.WorkflowState.ProcessState == TaskProcessState.NotAvailable;
				}
			});
        }
		
		// Calls Dispose(true) to run the unregister-and-dispose sequence, then suppresses
		// finalization as in the standard dispose pattern.
		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Activates the infrastructure.
		/// </summary>
		/// <param name="callback">The asynchronous callback.</param>
		public void Activate(AsyncCallback callback)
		{
			// Passes the parameterless Activate below, together with the callback, to the base
			// class's ExecuteSyncActivate.
			ExecuteSyncActivate(Activate, callback);
		}

        /// <summary>
        /// Activates the infrastructure.
        /// </summary>
        public void Activate()
        {
			Log.Debug("Activating weighing method infrastructure");
			// The DLC device is looked up by key. When it is disabled, none of the services are
			// activated, even though Create has built and registered them.
			var dlcDevice = _container.GetInstance<ISerialRpcDevice>("DlcDevice");
			var loadcellSettings = _container.GetInstance<ILoadcellSettings>();
            if (!dlcDevice.Disabled)
            {
                // The whole start-up sequence runs under ServiceLock, the lock the standby and
                // log-off conditions take to read the workflow state.
                using (new LockScope(ServiceLock.Instance))
                {
                    // In any mode other than service mode, all four services are activated and
                    // then the LFT monitor updates its activation state. Each service is activated
                    // only after the ones it was built from.
                    if (loadcellSettings.OperatingMode != OperatingMode.ServiceMode)
                    {
						var automaticWeighingService = _container.GetInstance<IAutomaticWeighingService>();
						// Automatic weighing is started first, since the task factory and the
						// process factory were built with it.
						automaticWeighingService.Activate();

						var weighingMethodService = _container.GetInstance<IWeighingMethodService>();
                        weighingMethodService.Activate();

						var weighingTaskService = _container.GetInstance<IWeighingTaskService>();
                        weighingTaskService.Activate();

						var weighingTaskProcessController = _container.GetInstance<IWeighingTaskProcessController>();
                        weighingTaskProcessController.Activate();

						var lftMethodMonitor = _container.GetInstance<ILftMethodMonitor>();
						// The LFT monitor updates its activation state only after the method and
						// task services are active, because it was built from both.
						lftMethodMonitor.UpdateActivationState();
                    }
                    else
                    {
						// In service mode only the method service and the task service are
						// started, through their service-mode activation. Automatic weighing, the
						// process controller and the LFT monitor stay inactive.
						var weighingMethodService = _container.GetInstance<IWeighingMethodService>();
						weighingMethodService.ActivateForServiceMode();

						var weighingTaskService = _container.GetInstance<IWeighingTaskService>();
                        weighingTaskService.ActivateForServiceMode();
                    }
                }
            }
        }

		/// <summary>
		/// Deactivates the infrastructure.
		/// </summary>
        public void Deactivate()
        {
			Log.Debug("Deactivating weighing method infrastructure");
			// Deactivate does not check the DLC device or the operating mode. It calls Deactivate
			// on all four services even when Activate skipped them or used service-mode
			// activation.
			var weighingTaskProcessController = _container.GetInstance<IWeighingTaskProcessController>();
			// The process controller stops first and automatic weighing stops last, the reverse of
			// the normal activation order.
			weighingTaskProcessController.Deactivate();

			var weighingTaskService = _container.GetInstance<IWeighingTaskService>();
			weighingTaskService.Deactivate();

			var weighingMethodService = _container.GetInstance<IWeighingMethodService>();
			weighingMethodService.Deactivate();

			var automaticWeighingService = _container.GetInstance<IAutomaticWeighingService>();
			automaticWeighingService.Deactivate();
        }

		/// <summary>
		/// Disposes this instance.
		/// </summary>
		private void Dispose(bool disposing)
		{
			// When disposing is false, nothing is released.
			if(disposing)
			{
				Log.Debug("Disposing weighing method infrastructure");

				ILftMethodMonitor lftMethodMonitor;
				// TryGetInstance lets Dispose skip services that are not registered, for example
				// when Create never ran. Each entry is unregistered before its instance is
				// disposed, so the container no longer hands out an object that is being disposed.
				if(_container.TryGetInstance(out lftMethodMonitor))
				{
					_container.UnregisterEntries<ILftMethodMonitor>();
					lftMethodMonitor.Dispose();
				}

				IWeighingTaskProcessController weighingTaskProcessController;
				if(_container.TryGetInstance(out weighingTaskProcessController))
				{
					_container.UnregisterEntries<IWeighingTaskProcessController>();
					weighingTaskProcessController.Dispose();
				}
				// The facade entry is removed from the container, but the facade object is not
				// disposed here.
				_container.UnregisterEntries<IWeighingTaskApplicationFacade>();

				IWeighingTaskService weighingTaskService;
				if(_container.TryGetInstance(out weighingTaskService))
				{
					_container.UnregisterEntries<IWeighingTaskService>();
					weighingTaskService.Dispose();
				}

				IWeighingMethodService weighingMethodService;
				if(_container.TryGetInstance(out weighingMethodService))
				{
					_container.UnregisterEntries<IWeighingMethodService>();
					weighingMethodService.Dispose();
				}

				// The remaining entries are only unregistered and not disposed. The formulation
				// calculator factory goes last because the method factory and the services depend
				// on it.
				_container.UnregisterEntries<IAutomaticWeighingService>();
				_container.UnregisterEntries<IFactoryDefinedMethodCreator>();
				_container.UnregisterEntries<IMethodFactory>();
				_container.UnregisterEntries<IFormulationCalculatorFactory>();
			}
		}
    }
}
