using System;
using log4net;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    /// <summary>
    /// Creates the user adjustment service over the load cell and the adjustment settings together
    /// with the parts that start adjustments (start conditions, launcher, trigger handler, monitor,
    /// execution state), and activates/deactivates them with the business logic.
    /// </summary>
    [CreatorDependency(typeof(ILoadcell))]
    [CreatorDependency(typeof(ILoadcellSettings))]
    [CreatorDependency(typeof(IQualityManagementDal))]
    [CreatorDependency(typeof(IDaVinciApplication))]
    [CreatorRegistration(typeof(IAdjustmentService))]
    [CreatorRegistration(typeof(IAdjustmentStartConditionService))]
    [CreatorRegistration(typeof(IAdjustmentLauncher))]
    [CreatorRegistration(typeof(IAdjustmentTriggerHandler))]
    [CreatorRegistration(typeof(IAdjustmentMonitor))]
    [CreatorRegistration(typeof(IAdjustmentExecutionStateProvider))]
    public class AdjustmentServiceCreatorAndActivator : CreatorAndActivatorBase, ICreatorAndActivator
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(AdjustmentServiceCreatorAndActivator));
        private readonly IocContainer _container;

        public AdjustmentServiceCreatorAndActivator(IocContainer container)
        {
            _container = container.ThrowIfNull("container");
        }

        public void Create()
        {
            Log.Debug("Creating adjustment service");
            var service = new AdjustmentService(_container.GetInstance<ILoadcell>(), _container.GetInstance<ILoadcellSettings>(),
                SystemSettings.Adjustment, _container.GetInstance<IQualityManagementDal>());
            _container.RegisterStaticInstance<IAdjustmentService>(service);

            var startConditionService = new AdjustmentStartConditionService();
            _container.RegisterStaticInstance<IAdjustmentStartConditionService>(startConditionService);
            _container.RegisterStaticInstance<IAdjustmentLauncher>(new AdjustmentLauncher(service, startConditionService, _container.GetInstance<IDaVinciApplication>()));
            _container.RegisterStaticInstance<IAdjustmentTriggerHandler>(new AdjustmentTriggerHandler(service));
            _container.RegisterStaticInstance<IAdjustmentMonitor>(new AdjustmentMonitor());
            _container.RegisterStaticInstance<IAdjustmentExecutionStateProvider>(new AdjustmentExecutionStateProvider(service));
        }

        public void Activate(AsyncCallback callback)
        {
            ExecuteSyncActivate(Activate, callback);
        }

        private void Activate()
        {
            Log.Debug("Activating adjustment service");
            var service = _container.GetInstance<IAdjustmentService>();
            var triggerHandler = _container.GetInstance<IAdjustmentTriggerHandler>();
            service.Activate();
            triggerHandler.Activate();
            _container.GetInstance<IAdjustmentLauncher>().Activate();
            _container.GetInstance<IAdjustmentMonitor>().Activate(service, triggerHandler);
        }

        public void Deactivate()
        {
            Log.Debug("Deactivating adjustment service");
            IAdjustmentTriggerHandler triggerHandler;
            if (_container.TryGetInstance(out triggerHandler))
            {
                triggerHandler.Deactivate();
            }

            IAdjustmentService service;
            if (_container.TryGetInstance(out service))
            {
                service.Deactivate();
            }
        }

        public void Dispose()
        {
            Log.Debug("Disposing adjustment service");
            // The parts that use the service go first.
            Release<IAdjustmentExecutionStateProvider>();
            Release<IAdjustmentMonitor>();
            Release<IAdjustmentTriggerHandler>();
            Release<IAdjustmentLauncher>();
            Release<IAdjustmentStartConditionService>();
            Release<IAdjustmentService>();
            GC.SuppressFinalize(this);
        }

        private void Release<T>() where T : class
        {
            T instance;
            if (_container.TryGetInstance(out instance))
            {
                _container.UnregisterEntries<T>();
                var disposable = instance as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
        }
    }
}
