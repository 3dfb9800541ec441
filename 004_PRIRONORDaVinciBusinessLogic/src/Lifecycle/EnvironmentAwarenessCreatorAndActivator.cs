/*
 * Builds the two environment-aware services, the environment-aware weighing service and the static
 * charge avoidance, from services already in the IoC container and registers them back as static
 * instances. Create must run first, because Activate and Deactivate resolve the registered static
 * charge avoidance from the container and switch it on or off. Activation goes through the base
 * class helper together with the caller's callback. Dispose removes both registrations again and
 * disposes the weighing service. Every lookup goes through the one container given to the
 * constructor.
 */
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Antistatic;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness.StaticChargeAvoidanceProcess;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.StaticDetect;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    /// <summary>
    /// Creates and activates environment aware services.
    /// </summary>
    [CreatorRegistration(typeof(IEnvironmentAwareWeighingService))]
    [CreatorRegistration(typeof(IStaticChargeAvoidance))]
    [CreatorDependency(typeof(IResourceManager<IAntistaticService>))]
    [CreatorDependency(typeof(IResourceManager<IStaticDetectionService>))]
    [CreatorDependency(typeof(IDaVinciWeighingService))]
    [CreatorDependency(typeof(IDoorAutomationService))]
    [CreatorDependency(typeof(ITimerFactory))]
    [CreatorDependency(typeof(IWorker), Key = "BusinessWorker")]
    public class EnvironmentAwarenessCreatorAndActivator : CreatorAndActivatorBase, ICreatorAndActivator
    {
        /// <summary>
        /// Shared by all instances; logs each lifecycle step at debug level.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(EnvironmentAwarenessCreatorAndActivator));

        /// <summary>
        /// Read for dependencies and written with the created services; Dispose later unregisters
        /// from this same container.
        /// </summary>
        private readonly IocContainer _container;

        /// <summary>
        /// Initializes a new instance of the <see cref="EnvironmentAwarenessCreatorAndActivator"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public EnvironmentAwarenessCreatorAndActivator(IocContainer container)
        {
            // A null container fails here at construction, so the other methods need no null
            // check.
            _container = ParameterHelper.ThrowIfNull(container, "container");
        }

        /// <summary>
        /// Creates the application's environment awareness items.
        /// </summary>
        public void Create()
        {
            Log.Debug("Creating environment aware services");
            
            // Resources
            var antistaticServiceResourceManager = _container.GetInstance<IResourceManager<IAntistaticService>>();
            // Both the managers and their read-only resources are used below: some consumers get
            // the manager, others only the resource.
            var staticDetectionServiceResourceManager = _container.GetInstance<IResourceManager<IStaticDetectionService>>();

            // The antistatic read-only resource goes only to the process factory; the weighing
            // service and the static charge avoidance get the manager instead.
            var antistaticService = antistaticServiceResourceManager.ReadOnlyResource;
            // The static detection read-only resource is passed only to StaticChargeAvoidance; the
            // other consumers get its manager.
            var staticDetectionService = staticDetectionServiceResourceManager.ReadOnlyResource;

            var weighingService = _container.GetInstance<IDaVinciWeighingService>();
            var doorAutomationService = _container.GetInstance<IDoorAutomationService>();
            // Two workers are resolved by key: the plain business worker is passed to the two
            // services, and the blockable one to each process the factory builds.
            var worker = _container.GetInstance<IWorker>("BusinessWorker");
            var blockableBusinessWorker = _container.GetInstance<IWorker>("BlockableBusinessWorker");
            var timerFactory = _container.GetInstance<ITimerFactory>();

            // Static charge avoidance process factory and step factory.
            var stepFactory = new StaticChargeAvoidanceStepFactory<StaticChargeAvoidanceProcessStepIdentifier>(doorAutomationService);

            // The factory gets two process builders that differ only in the reserver. The first
            // wraps the given reservers as a user process reservation, the second as an automated
            // processing reservation. Both copy the reserver sequence into an array with ToArray
            // and hand the process the blockable business worker; the factory decides which
            // builder it uses.
            var processFactory = new StaticChargeAvoidanceProcessFactory(
                stepFactory, 
                antistaticService, 
                antistaticServiceResourceManager, 
                staticDetectionServiceResourceManager,
                (steps, reservers) => new Process<StaticChargeAvoidanceAbortReason, StaticChargeAvoidanceProcessStepIdentifier>(
                    steps, 
                    BlUtilities.Resources.CreateResourcesReserverForUserProcess(reservers.ToArray()), 
                    blockableBusinessWorker),
                (steps, reservers) => new Process<StaticChargeAvoidanceAbortReason, StaticChargeAvoidanceProcessStepIdentifier>(
                    steps,
                    BlUtilities.Resources.CreateResourcesReserverForAutomatedProcessing(reservers.ToArray()),
                    blockableBusinessWorker));

            // Gets the resource managers rather than their resources, plus the timer factory and
            // the plain business worker.
            var environmentAwareWeighingService = new EnvironmentAwareWeighingService(
                worker, 
                weighingService, 
                doorAutomationService, 
                antistaticServiceResourceManager, 
                staticDetectionServiceResourceManager, 
                timerFactory);

            // Mixes both forms: the antistatic manager but the static detection read-only
            // resource, together with the process factory built above.
            var staticChargeAvoidance = new StaticChargeAvoidance(
                processFactory,
                doorAutomationService,
                antistaticServiceResourceManager,
                staticDetectionService,
                worker,
                weighingService);

            // Set instances
            _container.RegisterStaticInstance<IEnvironmentAwareWeighingService>(environmentAwareWeighingService);
            // Activate, Deactivate and Dispose look this instance up by interface, so it has to
            // stay registered as IStaticChargeAvoidance.
            _container.RegisterStaticInstance<IStaticChargeAvoidance>(staticChargeAvoidance);
        }

        /// <summary>
        /// Performs application tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Only the managed path exists; Dispose(true) unregisters the services and disposes
            // the weighing service.
            Dispose(true);
            // Stops finalization for this object, since all cleanup has already run.
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Activates the application's environment awareness process. <see cref="M:Create" /> must be called before.
        /// </summary>
        /// <param name="callback"><see cref="T:PRIRONOR.DaVinci.Base.Threading.AsyncCallback" /> that will be invoked when the 
        /// activation is finished.</param>
        public void Activate(AsyncCallback callback)
        {
            // Hands the private parameterless Activate and the callback to the base class helper;
            // that helper decides how and when the callback runs.
            ExecuteSyncActivate(Activate, callback);
        }

        /// <summary>
        /// Requires Create to have registered IStaticChargeAvoidance beforehand.
        /// </summary>
        private void Activate()
        {
            var staticChargeAvoidance = _container.GetInstance<IStaticChargeAvoidance>();
            staticChargeAvoidance.Activate();
        }

        /// <summary>
        /// Deactivates the application's environment awareness process. <see cref="M:Activate" /> must be called before.
        /// </summary>
        public void Deactivate()
        {
            // Resolves the same registered instance that Activate switched on.
            var staticChargeAvoidance = _container.GetInstance<IStaticChargeAvoidance>();
            staticChargeAvoidance.Deactivate();
        }

        /// <summary>
        /// Releases unmanaged resources and optionally releases managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release
        /// only unmanaged resources.</param>
        private void Dispose(bool disposing)
        {
            // With disposing false nothing is released; the public Dispose is the only caller, and
            // it always passes true.
            if (disposing)
            {
                Log.Debug("Disposing environment aware services");

                IEnvironmentAwareWeighingService unregisteredEnvironmentAwareWeighingService;
                // TryGetInstance skips this cleanup when no weighing service is registered, for
                // example when Create never ran.
                if (_container.TryGetInstance(out unregisteredEnvironmentAwareWeighingService))
                {
                    // The entry is removed before the instance is disposed. The interface is then
                    // cast to IDisposable, so an implementation that is not disposable would throw
                    // InvalidCastException.
                    _container.UnregisterEntries<IEnvironmentAwareWeighingService>();
                    ((System.IDisposable)unregisteredEnvironmentAwareWeighingService).Dispose();
                }

                IStaticChargeAvoidance unregisteredStaticChargeAvoidance;
                // The static charge avoidance is only removed from the container when present;
                // this method does not dispose it.
                if (_container.TryGetInstance(out unregisteredStaticChargeAvoidance))
                {
                    _container.UnregisterEntries<IStaticChargeAvoidance>();
                }
            }
        }
    }
}
