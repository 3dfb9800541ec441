/*
 * Builds one weighing service from the bridge info, loadcell, loadcell settings and
 * "BusinessWorker" worker held in the container, and publishes it under both of its interfaces
 * along with a factory for weighing-in calculators. Create must run first, because Activate,
 * Deactivate and Dispose only look the service up again in the same container. Activation depends
 * on the "DlcDevice" serial RPC device not being disabled, but deactivation does not. Disposal
 * removes the calculator factory and the IWeighingService entry before disposing the service
 * object.
 */
using System;

using log4net;

using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    /// <summary>
    /// Each dependency declared here is one of the four instances Create resolves, and each
    /// registration is one of the three entries Create adds.
    /// </summary>
    [CreatorRegistration(typeof(IWeighingService))]
    [CreatorDependency(typeof(ILoadcell))]
    [CreatorDependency(typeof(ILoadcellSettings))]
    [CreatorDependency(typeof(IBridgeInfo))]
    [CreatorDependency(typeof(IWorker), Key = "BusinessWorker")]
    [CreatorRegistration(typeof(PRIRONOR.DaVinci.Base.Factory<IWeighingInCalculator>))]
    [CreatorRegistration(typeof(IDaVinciWeighingService))]
    public class WeighingServiceCreatorAndActivator : CreatorAndActivatorBase, ICreatorAndActivator
    {
        #region fields

        private readonly IocContainer _container;
        private static readonly ILog Log = LogManager.GetLogger(typeof (WeighingServiceCreatorAndActivator));

        #endregion

        #region lifecycle

        public WeighingServiceCreatorAndActivator(IocContainer container)
        {
            // The container is kept for the whole lifecycle; every later step resolves or removes
            // entries through it.
            _container = container.ThrowIfNull("container");
        }

        public void Create()
        {
            Log.Debug("Creating weighing service");

            var loadcellSettings = _container.GetInstance<ILoadcellSettings>();

            // The service is only constructed here; it starts working when Activate casts it to
            // IActivatableService and calls Activate on it.
            var service = new WeighingService(_container.GetInstance<IBridgeInfo>(),
                                              _container.GetInstance<ILoadcell>(),
                                              loadcellSettings,
                                              _container.GetInstance<IWorker>("BusinessWorker"));

            // The same object is registered under both interfaces, so code resolving either one
            // sees the same state.
            _container.RegisterStaticInstance<IWeighingService>(service);
            _container.RegisterStaticInstance<IDaVinciWeighingService>(service);

            // The factory reads the same settings instance that was handed to the service, and
            // only its Create method is wrapped into the registered Factory delegate.
            var factory = new WeighingInCalculatorFactory(loadcellSettings);
            _container.RegisterStaticInstance<PRIRONOR.DaVinci.Base.Factory<IWeighingInCalculator>>(
                new PRIRONOR.DaVinci.Base.Factory<IWeighingInCalculator>(factory.Create));
        }
        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        public void Activate(PRIRONOR.DaVinci.Base.Threading.AsyncCallback callback)
        {
            ExecuteSyncActivate(Activate, callback);
        }

        private void Activate()
        {
            Log.Debug("Activating weighing service");

            var dlcDevice = _container.GetInstance<ISerialRpcDevice>("DlcDevice");
            // If the device is disabled, nothing happens here: the service stays inactive and no
            // tolerance profile is assigned.
            if (!dlcDevice.Disabled)
            {
                var service = _container.GetInstance<IDaVinciWeighingService>();
                ((PRIRONOR.DaVinci.Base.IActivatableService)service).Activate();

                var toleranceService = _container.GetInstance<IToleranceProfileService>();
                service.CurrentToleranceProfile = toleranceService.DefaultToleranceProfile;
            }
        }

        public void Deactivate()
        {
            Log.Debug("Deactivating weighing service");

            // Deactivation does not check the device, so it also reaches a service that Activate
            // left inactive.
            IDaVinciWeighingService service = _container.GetInstance<IDaVinciWeighingService>();
            ((PRIRONOR.DaVinci.Base.IActivatableService)service).Deactivate();
            
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                Log.Debug("Disposing weighing service");

                // The factory entry is removed unconditionally. The service is unregistered and
                // disposed only when the container can still resolve it, and the cast below holds
                // only for the WeighingService instance that Create registered.
                _container.UnregisterEntries<PRIRONOR.DaVinci.Base.Factory<IWeighingInCalculator>>();
                IWeighingService service;
                if (_container.TryGetInstance(out service))
                {
                    _container.UnregisterEntries<IWeighingService>();
                    ((WeighingService) service).Dispose();
                }
                        
                
            }
        }

        #endregion


    }
}
