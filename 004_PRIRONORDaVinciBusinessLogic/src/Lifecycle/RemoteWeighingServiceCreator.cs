/*
 * Constructs the remote weighing service from the environment-aware weighing service, the load
 * cell, the business worker, the adjustment and routine test services, the leveling monitor and
 * the application, and registers it as IRemoteWeighingService. There is no activation step, so the
 * service exists from Create until Dispose. Dispose keeps no field of its own; it looks the
 * service up in the container, unregisters it and then disposes it.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    using log4net;
    using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
    using PRIRONOR.DaVinci.BusinessLogic.Application;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
    using PRIRONOR.DaVinci.Devices.Loadcell;
    using PRIRONOR.DaVinci.BusinessLogic.Communication;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Ioc;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using System;

    [CreatorDependency(typeof(IWorker), Key = "BusinessWorker")]
    [CreatorDependency(typeof(ILoadcell))]
    [CreatorDependency(typeof(IEnvironmentAwareWeighingService))]
    [CreatorDependency(typeof(IAdjustmentService))]
    [CreatorDependency(typeof(IRoutineTestService))]
    [CreatorDependency(typeof(ILevelingMonitor))]
    [CreatorDependency(typeof(IDaVinciApplication))]
    [CreatorRegistration(typeof(IRemoteWeighingService))]
    public class RemoteWeighingServiceCreator : ICreator
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(RemoteWeighingServiceCreator));

        private readonly IocContainer _container;

        public RemoteWeighingServiceCreator(IocContainer container)
        {
            _container = ParameterHelper.ThrowIfNull(container, "container");
        }

        /// <summary>
        /// Each dependency is resolved from the container at call time; the worker is the one
        /// registered under the key "BusinessWorker".
        /// </summary>
        public void Create()
        {
            Log.Debug("Creating remote weighing service");

            var businessWorker = _container.GetInstance<IWorker>("BusinessWorker");
            var weighingService = _container.GetInstance<IEnvironmentAwareWeighingService>();
            var loadcell = _container.GetInstance<ILoadcell>();
            var adjustmentService = _container.GetInstance<IAdjustmentService>();
            var routineTestService = _container.GetInstance<IRoutineTestService>();
            var levelingMonitor = _container.GetInstance<ILevelingMonitor>();
            var daVinciApplication = _container.GetInstance<IDaVinciApplication>();

            var remoteWeighingService = new RemoteWeighingService(weighingService, loadcell, businessWorker, adjustmentService, routineTestService, levelingMonitor, daVinciApplication);

            _container.RegisterStaticInstance<IRemoteWeighingService>(remoteWeighingService);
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
                Log.Debug("Disposing remote weighing service");

                IRemoteWeighingService remoteWeighingService;
                // If nothing is registered under IRemoteWeighingService, for example when Create
                // never ran, the block is skipped and nothing is disposed.
                if (_container.TryGetInstance(out remoteWeighingService))
                {
                    // The instance is cast to the concrete RemoteWeighingService to reach Dispose,
                    // so any other IRemoteWeighingService implementation registered in its place
                    // would raise InvalidCastException.
                    _container.UnregisterEntries<IRemoteWeighingService>();
                    ((RemoteWeighingService)remoteWeighingService).Dispose();
                }
            }
        }
    }
}
