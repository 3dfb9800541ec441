/*
 * Assembles the peripheral management service from the peripheral manager, the business worker,
 * the lock transaction scope factory, the audit trail and the device configuration service, then
 * registers it. Activate and Deactivate each resolve the registered service and forward the call,
 * so both need Create to have run. Dispose unregisters the service and then disposes it through
 * IDisposable.
 */
using System;

using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.PeripheralManager;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.Devices.Engineering;
using PRIRONOR.DaVinci.Devices.Peripherals;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;


namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
  [CreatorDependency(typeof(IPeripheralManager))]
  [CreatorDependency(typeof(IAuditTrailService))]
  [CreatorDependency(typeof(ILockTransactionScopeFactory))]
  [CreatorRegistration(typeof(IPeripheralManagementService))]
  [CreatorDependency(typeof(IWorker), Key = "BusinessWorker")]
  public class PeripheralManagementServiceCreatorAndActivator : CreatorAndActivatorBase, ICreatorAndActivator
  {
    #region Fields

    /// <summary>
    /// Initialization timeout handed to the service constructor: 15000 ms, or 15 seconds.
    /// </summary>
    private const int InitializationTimeoutInMs = 15000;

    private readonly IocContainer _container;
    private static readonly ILog Log = LogManager.GetLogger(typeof(PeripheralManagerCreatorAndActivator));

    #endregion

    #region Construction

    public PeripheralManagementServiceCreatorAndActivator(IocContainer container)
    {
      _container = ParameterHelper.ThrowIfNull(container, "container");
    }

    #endregion

    #region IDisposable implementation 

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    #endregion

    #region ICreator implementation

    public void Create()
    {
      Log.Debug("Activating peripheral manager");

      IPeripheralManager peripheralManager = _container.GetInstance<IPeripheralManager>();
      IWorker businessWorker = _container.GetInstance<IWorker>("BusinessWorker");
      ILockTransactionScopeFactory transactionScopeFactory = _container.GetInstance<ILockTransactionScopeFactory>();
      IAuditTrailService auditTrail = _container.GetInstance<IAuditTrailService>();
      // IDeviceConfigurationService is resolved like the others but is not listed among the
      // CreatorDependency attributes, so it has to be registered by the time Create runs.
      IDeviceConfigurationService deviceConfig = _container.GetInstance<IDeviceConfigurationService>();

      var peripheralManagementService = new PeripheralManagementService(peripheralManager, InitializationTimeoutInMs, businessWorker, transactionScopeFactory, auditTrail, deviceConfig);
      _container.RegisterStaticInstance<IPeripheralManagementService>(peripheralManagementService);
    }

    #endregion

    #region ICreatorAndActivator implementation

    public void Activate(AsyncCallback callback)
    {
      // Hands the private parameterless Activate and the caller's callback to the base-class
      // helper.
      ExecuteSyncActivate(Activate, callback);
    }

    private void Activate()
    {
      _container.GetInstance<IPeripheralManagementService>().Activate();
    }

    public void Deactivate()
    {
      _container.GetInstance<IPeripheralManagementService>().Deactivate();
    }

    #endregion

    #region private mehtods

    private void Dispose(bool disposing)
    {
      if (disposing)
      {
        Log.Debug("Disposing peripheral management service");

        IPeripheralManagementService managementService;
        // Nothing happens if the service is not registered, for example when Create never ran;
        // otherwise the registration is removed before disposal so the container no longer returns
        // the instance.
        if (_container.TryGetInstance(out managementService))
        {
          _container.UnregisterEntries<IPeripheralManagementService>();
          // This assignment compiles without a cast, so IPeripheralManagementService itself
          // derives from IDisposable.
          IDisposable disposableManagementService = managementService;
          if (disposableManagementService != null)
          {
            disposableManagementService.Dispose();
          }
        }
      }
    }

    #endregion
  }
}
