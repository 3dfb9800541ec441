using System;
using log4net;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Antistatic;
using PRIRONOR.DaVinci.Devices.InternalIonizer;
using PRIRONOR.DaVinci.Devices.Peripherals;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;

using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    /// <summary>
    /// Creates the antistatic service on the antistatic kit and the internal ionizer, and
    /// registers it behind a resource manager (exclusive and read-only access, reservations on
    /// the blockable business worker).
    /// </summary>
    [CreatorDependency(typeof(IPeripheralManager))]
    [CreatorDependency(typeof(IInternalIonizerRpcDevice))]
    [CreatorDependency(typeof(ITimerFactory))]
    [CreatorDependency(typeof(IWorker), Key = "BusinessWorker")]
    [CreatorDependency(typeof(IWorker), Key = "BlockableBusinessWorker")]
    [CreatorRegistration(typeof(IResourceManager<IAntistaticService>))]
    public class AntistaticServiceCreatorAndActivator : CreatorAndActivatorBase, ICreatorAndActivator
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(AntistaticServiceCreatorAndActivator));

        private readonly IocContainer _container;
        private AntistaticService _antistaticService;
        private IResourceManager<IAntistaticService> _resourceManager;

        public AntistaticServiceCreatorAndActivator(IocContainer container)
        {
            _container = ParameterHelper.ThrowIfNull(container, "container");
        }

        public void Create()
        {
            Log.Debug("Creating antistatic service");

            _antistaticService = new AntistaticService(
                _container.GetInstance<IPeripheralManager>(),
                _container.GetInstance<IInternalIonizerRpcDevice>(),
                _container.GetInstance<IWorker>("BusinessWorker"));
            var reservationManager = new ReservationManager<IAntistaticService>(
                _container.GetInstance<ITimerFactory>(),
                _container.GetInstance<IWorker>("BlockableBusinessWorker"));
            _resourceManager = ResourceManager<IAntistaticService>.Create<ManagedAntistaticService>(
                _antistaticService,
                resource => new ManagedAntistaticService(resource),
                resource => new ManagedAntistaticService(resource, true),
                reservationManager);
            _container.RegisterStaticInstance(_resourceManager);
        }

        public void Activate(AsyncCallback callback)
        {
            ExecuteSyncActivate(_antistaticService.Activate, callback);
        }

        public void Deactivate()
        {
            _antistaticService.Deactivate();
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
                Log.Debug("Disposing antistatic service");
                _container.UnregisterEntries<IResourceManager<IAntistaticService>>();
                var disposableResourceManager = _resourceManager as IDisposable;
                if (disposableResourceManager != null)
                {
                    disposableResourceManager.Dispose();
                }

                if (_antistaticService != null)
                {
                    _antistaticService.Dispose();
                }
            }
        }
    }
}
