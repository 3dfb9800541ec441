/*
 * Creates the service-mode controller, the service operation service and the service history
 * service, and registers each in the container. Create wires the operation service with the output
 * worker, a FileService, the file system, a repair backup-and-restore helper and a device logger
 * built over the device log service. Activate resolves the controller and operation service back
 * from the container, calls EnforceServiceModeAfterBridgeTypeDataReset on the controller and then
 * activates the operation service; Deactivate stops only the operation service. Dispose removes
 * entries in reverse order of registration and disposes the controller and operation service only
 * if they are still found.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
  using System;

  using log4net;

  using PRIRONOR.DaVinci.BusinessLogic.Application;
  using PRIRONOR.DaVinci.BusinessLogic.Communication.FileService;
  using PRIRONOR.DaVinci.BusinessLogic.Door;
  using PRIRONOR.DaVinci.BusinessLogic.OperationController;
  using PRIRONOR.DaVinci.BusinessLogic.Service;
  using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
  using PRIRONOR.DaVinci.Base;
  using PRIRONOR.DaVinci.Base.FileSystem;
  using PRIRONOR.DaVinci.Base.Threading;
  using PRIRONOR.DaVinci.Devices.DeviceLog;
  using PRIRONOR.DaVinci.Devices.Loadcell;
  using PRIRONOR.Spectra.BaseFramework;
  using PRIRONOR.Spectra.BaseFramework.Exceptions;
  using PRIRONOR.Spectra.BaseFramework.Ioc;
  using PRIRONOR.Spectra.BaseFramework.Threading;

  using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

  /// <summary>
  /// The attributes name the container types Create resolves and the three interfaces it registers.
  /// </summary>
  [CreatorDependency(typeof(IDaVinciApplication))]
  [CreatorDependency(typeof(ILoadcellSettings))]
  [CreatorDependency(typeof(ILoadcell))]
  [CreatorDependency(typeof(ISyncWorker), Key = BusinessLogicLifecycle.GuiWorkerKey)]
  [CreatorDependency(typeof(IWorker), Key = BusinessLogicLifecycle.BusinessWorkerKey)]
  [CreatorDependency(typeof(IPermissionService))]
  [CreatorDependency(typeof(IOperationController))]
  [CreatorDependency(typeof(IDoorAutomationService))]
  [CreatorDependency(typeof(IFileSystem))]
  [CreatorRegistration(typeof(IServiceModeController))]
  [CreatorRegistration(typeof(IServiceOperationService))]
  [CreatorDependency(typeof(IWorker), Key = BusinessLogicLifecycle.OutputWorkerKey)]
  [CreatorRegistration(typeof(IServiceHistoryService))]
  public class ServiceServicesCreatorAndActivator : CreatorAndActivatorBase, ICreatorAndActivator
  {
    private static readonly ILog Log = LogManager.GetLogger(typeof(ServiceServicesCreatorAndActivator));

    private readonly IocContainer _container;

    public ServiceServicesCreatorAndActivator(IocContainer container)
    {
      _container = container.ThrowIfNull("container");
    }

    public void Create()
    {
      Log.Debug("Create service services");

      var application = _container.GetInstance<IDaVinciApplication>();
      var loadcellSettings = _container.GetInstance<ILoadcellSettings>();
      var loadcell = _container.GetInstance<ILoadcell>();
      var guiWorker = _container.GetInstance<ISyncWorker>(BusinessLogicLifecycle.GuiWorkerKey);
      var businessWorker = _container.GetInstance<IWorker>(BusinessLogicLifecycle.BusinessWorkerKey);
      var permissionService = _container.GetInstance<IPermissionService>();
      var operationController = _container.GetInstance<IOperationController>();
      var doorAutomationService = _container.GetInstance<IDoorAutomationService>();
      var fileSystem = _container.GetInstance<IFileSystem>();
      // Used only to build the DeviceLogger below.
      var deviceLogService = _container.GetInstance<IDeviceLogService>();

      // Registered straight away so it is in the container before the other two services are
      // created.
      var serviceModeController = new ServiceModeController(
        application, loadcellSettings, loadcell, guiWorker, businessWorker, permissionService, operationController, doorAutomationService);
      _container.RegisterStaticInstance<IServiceModeController>(serviceModeController);

      // This FileService is used only inside the backup-and-restore helper; the operation service
      // below receives a second, separate FileService.
      var communicationFileService = new FileService();
      var serviceRepairBackupAndRestore = new ServiceRepairBackupAndRestore(communicationFileService, fileSystem);

      var deviceLogger = new DeviceLogger(deviceLogService);

      // The output worker is separate from the GUI and business workers, which go only to the mode
      // controller.
      var outputWorker = _container.GetInstance<IWorker>(BusinessLogicLifecycle.OutputWorkerKey);
      var serviceOperationService = new ServiceOperationService(
        outputWorker, new FileService(), fileSystem, serviceRepairBackupAndRestore, deviceLogger);
      _container.RegisterStaticInstance<IServiceOperationService>(serviceOperationService);

      // Built without dependencies; Dispose only unregisters it and does not dispose it.
      var serviceHistoryService = new ServiceHistoryService();
      _container.RegisterStaticInstance<IServiceHistoryService>(serviceHistoryService);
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
        Log.Debug("Disposing service services");

        // Entries come out in reverse order of registration: history, then operation service, then
        // mode controller.
        _container.UnregisterEntries<IServiceHistoryService>();

        IServiceOperationService serviceOperationService;
        // TryGetInstance lets Dispose run when Create did not run or the entry is already gone;
        // the entry is removed before the service is disposed so the container stops handing it
        // out first.
        if (_container.TryGetInstance(out serviceOperationService))
        {
          _container.UnregisterEntries<IServiceOperationService>();
          serviceOperationService.Dispose();
        }

        IServiceModeController serviceModeController;
        // Same pattern as above: the controller is disposed only when it is still registered, and
        // it is unregistered before being disposed.
        if (_container.TryGetInstance(out serviceModeController))
        {
          _container.UnregisterEntries<IServiceModeController>();
          serviceModeController.Dispose();
        }
      }
    }

    public void Activate(AsyncCallback callback)
    {
      // Hands the parameterless Activate below to the base class helper together with the
      // callback.
      ExecuteSyncActivate(Activate, callback);
    }

    private void Activate()
    {
      Log.Debug("Activating service services");

      var serviceModeController = _container.GetInstance<IServiceModeController>();
      // Runs before the operation service is activated, so service mode is settled first.
      serviceModeController.EnforceServiceModeAfterBridgeTypeDataReset();

      var serviceOperationService = _container.GetInstance<IServiceOperationService>();
      // Both services come from the container rather than fields, so Activate needs Create's
      // registrations to still be present.
      serviceOperationService.Activate();
    }

    public void Deactivate()
    {
      Log.Debug("Deactivating service services");

      // Only the operation service has a deactivation step; the mode controller stays as it is
      // until Dispose.
      var serviceOperationService = _container.GetInstance<IServiceOperationService>();
      serviceOperationService.Deactivate();
    }
  }
}
