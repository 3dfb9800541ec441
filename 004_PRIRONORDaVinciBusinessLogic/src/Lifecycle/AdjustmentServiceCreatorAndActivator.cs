using System;
using log4net;
using PRIRONOR.DaVinci.Base.Threading;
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
    /// Creates the user adjustment service over the load cell and the adjustment settings, and
    /// activates/deactivates it with the business logic.
    /// </summary>
    [CreatorDependency(typeof(ILoadcell))]
    [CreatorDependency(typeof(ILoadcellSettings))]
    [CreatorDependency(typeof(IQualityManagementDal))]
    [CreatorRegistration(typeof(IAdjustmentService))]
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
        }

        public void Activate(AsyncCallback callback)
        {
            ExecuteSyncActivate(() => _container.GetInstance<IAdjustmentService>().Activate(), callback);
        }

        public void Deactivate()
        {
            Log.Debug("Deactivating adjustment service");
            IAdjustmentService service;
            if (_container.TryGetInstance(out service))
            {
                service.Deactivate();
            }
        }

        public void Dispose()
        {
            IAdjustmentService service;
            if (_container.TryGetInstance(out service))
            {
                _container.UnregisterEntries<IAdjustmentService>();
                service.Dispose();
            }
            GC.SuppressFinalize(this);
        }
    }
}
