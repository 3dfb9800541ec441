/*
 * Builds the routine test service, its application facade, the powder dosing test factory and the
 * test data validator, then registers all four as container instances. Execution support is not
 * built up front: a delegate captures the resolved services and creates a new
 * RoutineTestExecutionSupport each time it is invoked. Activate reads bridge, door, loadcell and
 * sample changer data to set two flags on the service, then initialises the operation factory the
 * facade already holds; it reports success or a SpectraException through the callback. Deactivate
 * does nothing, and Dispose disposes the service and removes the four entries.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
  using System;

  using log4net;

  using PRIRONOR.DaVinci.BusinessLogic.Antistatic;
  using PRIRONOR.DaVinci.BusinessLogic.Application;
  using PRIRONOR.DaVinci.BusinessLogic.Door;
  using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
  using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
  using PRIRONOR.DaVinci.BusinessLogic.Methods;
  using PRIRONOR.DaVinci.BusinessLogic.OperationController;
  using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
  using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
  using PRIRONOR.DaVinci.BusinessLogic.Settings;
  using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
  using PRIRONOR.DaVinci.BusinessLogic.Utilities;
  using PRIRONOR.DaVinci.Base;
  using PRIRONOR.DaVinci.Base.Localization;
  using PRIRONOR.DaVinci.Base.ResourceManagement;
  using PRIRONOR.DaVinci.Base.Threading;
  using PRIRONOR.DaVinci.Devices.Balance;
  using PRIRONOR.DaVinci.Devices.Bridge;
  using PRIRONOR.DaVinci.Devices.Door;
  using PRIRONOR.DaVinci.Devices.Loadcell;
  using PRIRONOR.DaVinci.Devices.MtRpc.DosingLift;
  using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
  using PRIRONOR.Spectra.BaseFramework;
  using PRIRONOR.Spectra.BaseFramework.Exceptions;
  using PRIRONOR.Spectra.BaseFramework.Ioc;
  using PRIRONOR.Spectra.BaseFramework.Threading;

  using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

  /// <summary>
  /// The CreatorDependency attributes list types resolved in Create, and the CreatorRegistration
  /// attributes list the four interfaces Create registers at its end.
  /// </summary>
  [CreatorDependency(typeof(IDateTimeAccess))]
  [CreatorDependency(typeof(IDosingLiftService))]
  [CreatorDependency(typeof(IDosingModuleService))]
  [CreatorDependency(typeof(IModulesDosingSettings))]
  [CreatorDependency(typeof(IMinWeighTestHeadDataService))]
  [CreatorDependency(typeof(ISampleChangerService))]
  [CreatorDependency(typeof(IDaVinciApplication))]
  [CreatorDependency(typeof(IOperationController))]
  [CreatorDependency(typeof(IPermissionService))]
  [CreatorDependency(typeof(IResourceManager<IAntistaticService>))]
  [CreatorDependency(typeof(IWorker), Key = BusinessLogicLifecycle.BusinessWorkerKey)]
  [CreatorDependency(typeof(IWorker), Key = BusinessLogicLifecycle.BlockableBusinessWorkerKey)]
  [CreatorDependency(typeof(IDoorAutomationService))]
  [CreatorDependency(typeof(ILocalization))]
  [CreatorDependency(typeof(IPowderDosingTestHeadDataService))]
  [CreatorDependency(typeof(IDosingHeadReserverFactory))]
  [CreatorRegistration(typeof(IRoutineTestService))]
  [CreatorRegistration(typeof(IRoutineTestApplicationFacade))]
  [CreatorDependency(typeof(ILoadcellSettings))]
  [CreatorDependency(typeof(IDosingProcessFactory))]
  [CreatorRegistration(typeof(IPowderDosingTestFactory))]
  [CreatorRegistration(typeof(IPowderDosingTestDataValidator))]
  public class RoutineTestServiceCreatorAndActivator : ICreatorAndActivator
  {
    private static readonly ILog Log = LogManager.GetLogger(typeof(RoutineTestServiceCreatorAndActivator));

    private readonly IocContainer _container;

    /// <summary>
    /// Created in the constructor so the facade built in Create and the Init call in Activate share
    /// one instance; it only gets its services in Activate.
    /// </summary>
    private readonly RoutineTestOperationFactory _routineTestOperationFactory;

    /// <summary>
    /// Null until Create runs; Dispose sets it back to null after disposing it, so a second Dispose
    /// skips it.
    /// </summary>
    private RoutineTestService _routineTestService;

    public RoutineTestServiceCreatorAndActivator(IocContainer container)
    {
      _container = container.ThrowIfNull("container");
      _routineTestOperationFactory = new RoutineTestOperationFactory();
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage(
      "Microsoft.Maintainability",
      "CA1506:AvoidExcessiveClassCoupling")]
    public void Create()
    {
      Log.Debug("Creating routine test service");

      var operationController = _container.GetInstance<IOperationController>();
      var antistaticService = _container.GetInstance<IResourceManager<IAntistaticService>>();
      var localization = _container.GetInstance<ILocalization>();
      var application = _container.GetInstance<IDaVinciApplication>();
      var permissionService = _container.GetInstance<IPermissionService>();
      // The two workers are told apart only by key: the plain business worker goes to the service
      // and each execution support, and the blockable one only to the process builder factory.
      var businessWorker = _container.GetInstance<IWorker>(BusinessLogicLifecycle.BusinessWorkerKey);
      var blockableBusinessWorker = _container.GetInstance<IWorker>(BusinessLogicLifecycle.BlockableBusinessWorkerKey);
      var doorAutomationService = _container.GetInstance<IDoorAutomationService>();
      var dosingLiftService = _container.GetInstance<IDosingLiftService>();
      var dosingModuleService = _container.GetInstance<IDosingModuleService>();
      var sampleChangerService = _container.GetInstance<ISampleChangerService>();
      var powderDosingTestHeadDataService = _container.GetInstance<IPowderDosingTestHeadDataService>();
      var minWeighTestHeadDataService = _container.GetInstance<IMinWeighTestHeadDataService>();
      var loadcellSettings = _container.GetInstance<ILoadcellSettings>();
      var dosingProcessFactory = _container.GetInstance<IDosingProcessFactory>();
      var dosingHeadReserverFactory = _container.GetInstance<IDosingHeadReserverFactory>();
      // A single process builder factory is shared by every execution support the delegate below
      // creates.
      var processBuilderFactory = new DosingProcessBuilderFactory(dosingLiftService, sampleChangerService, BlUtilities.Resources, blockableBusinessWorker);
      var modulesDosingSettings = _container.GetInstance<IModulesDosingSettings>();
      // Each invocation builds a new RoutineTestExecutionSupport from the same captured services,
      // so nothing about one test run carries over to the next through this object.
      var routineTestExecutionSupportFactory = new Func<IRoutineTestExecutionSupport>(
        () => new RoutineTestExecutionSupport(
          businessWorker, 
          doorAutomationService,
          dosingLiftService,
          dosingModuleService,
          dosingProcessFactory,
          dosingHeadReserverFactory,
          minWeighTestHeadDataService,
          sampleChangerService,
          processBuilderFactory,
          modulesDosingSettings));

      // The service receives the delegate, not an execution support, and decides when to call it.
      _routineTestService = new RoutineTestService(
        businessWorker, application, antistaticService, permissionService, routineTestExecutionSupportFactory, loadcellSettings);
      // The facade wraps this concrete service instance and the operation factory, which is still
      // uninitialised until Activate.
      var facade = new RoutineTestApplicationFacade(_routineTestService, operationController, _routineTestOperationFactory);
      
      // The test factory and validator are independent of the service; they only share the powder
      // test head data and sample changer services with it.
      var factory = new PowderDosingTestFactory(localization, powderDosingTestHeadDataService, sampleChangerService);
      var dateTimeAccess = _container.GetInstance<IDateTimeAccess>();
      var dataValidator = new PowderDosingTestDataValidator(dateTimeAccess);

      // All registrations happen after every object is built, so an exception during construction
      // leaves none of the four entries registered.
      _container.RegisterStaticInstance<IRoutineTestService>(_routineTestService);
      _container.RegisterStaticInstance<IRoutineTestApplicationFacade>(facade);
      _container.RegisterStaticInstance<IPowderDosingTestFactory>(factory);
      _container.RegisterStaticInstance<IPowderDosingTestDataValidator>(dataValidator);
    }

    public void Activate(AsyncCallback callback)
    {
      // Checked before the try block, so a null callback raises an error to the caller instead of
      // being notified.
      callback.ThrowIfNull("callback");
      try
      {
        var bridgeInfo = _container.GetInstance<IBridgeInfo>();
        var doorService = _container.GetInstance<IDoorService>();
        var loadcellSettings = _container.GetInstance<ILoadcellSettings>();
        var sampleChangerService = _container.GetInstance<ISampleChangerService>();
        // All four conditions must hold for the Q3 module to be mountable: a new bridge type, not
        // an XSR bridge, not a pipette-check bridge according to the loadcell bridge type, and no
        // inner doors. For example, a new non-XSR bridge with inner doors gives false.
        var isQ3ModuleMountable = bridgeInfo.BridgeType == BridgeType.New && !bridgeInfo.IsXsrBridge
          && !BalanceModelDesignationBuilder.IsPipetteCheckBridge(loadcellSettings.BridgeType) && !doorService.HasInnerDoors;
        // Both flags are set on the concrete field, since the setters are called on
        // RoutineTestService.
        _routineTestService.SetIsQ3ModuleMountable(isQ3ModuleMountable);
        _routineTestService.SetIsSampleChangerAvailable(sampleChangerService.IsSampleChangerAvailable);
        // Resolved from the container rather than taken from the field; this is the instance
        // registered in Create unless the entry has been replaced.
        var routineTestService = _container.GetInstance<IRoutineTestService>();
        var weighingTaskService = _container.GetInstance<IWeighingTaskApplicationFacade>();
        // The weighing task facade is resolved only here at activation, not in Create, and
        // completes the operation factory the facade already holds.
        _routineTestOperationFactory.Init(routineTestService, weighingTaskService);
        // Completion is reported only after every step above has succeeded.
        AsyncResult.NotifyCompleted(callback);
      }
      catch (SpectraException exception)
      {
        // Only SpectraException is routed to the callback; any other exception type propagates out
        // of Activate.
        AsyncResult.NotifyFaulted(callback, exception);
      }
    }

    public void Deactivate()
    {
      //// not needed
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
      if (disposing)
      {
        Log.Debug("Disposing routine test service");
        // The null check lets Dispose run before Create or a second time without touching the
        // service again.
        if (_routineTestService != null)
        {
          _routineTestService.Dispose();
          _routineTestService = null;
          _container.UnregisterEntries<IRoutineTestService>();
        }
        // The remaining three entries are removed in every case, even when the service was never
        // created.
        _container.UnregisterEntries<IRoutineTestApplicationFacade>();
        _container.UnregisterEntries<IPowderDosingTestFactory>();
        _container.UnregisterEntries<IPowderDosingTestDataValidator>();
      }
    }
  }
}
