/*
 * Builds the smart-sens service and the static-detection service from devices and services already
 * in the IoC container, registers the smart-sens service and a resource manager that wraps static
 * detection, and later drives their lifecycle. Activate and Deactivate rely on the
 * static-detection field and the smart-sens entry that Create sets up, so Create has to run first.
 * Activation goes through the base helper ExecuteSyncActivate. It initializes smart-sens with the
 * command execution strategy, activates it, and then activates static detection. Dispose
 * unregisters the container entries before it disposes the objects, releasing the resource
 * manager, then the reservation manager, then the underlying service.
 */
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.SmartSens;
using PRIRONOR.DaVinci.BusinessLogic.StaticDetect;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.DaVinci.Devices.Inclinometer;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader;
using PRIRONOR.DaVinci.Devices.SmartSens;
using PRIRONOR.DaVinci.Devices.StaticDetection;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using System;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.BusinessLogic.Antistatic;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    /// <summary>
    /// The two CreatorRegistration attributes name the two container entries that Create registers;
    /// the CreatorDependency attributes name entries it reads from the container.
    /// </summary>
    [CreatorDependency(typeof(IBridgeInfo))]
    [CreatorDependency(typeof(IWorker), Key = "BusinessWorker")]
    [CreatorDependency(typeof(IRfidReaderDevice), Key = "SmartScanRfidReader")]
    [CreatorDependency(typeof(ITimerFactory))]
    [CreatorDependency(typeof(IDoorAutomationService))]
    [CreatorDependency(typeof(IResourceManager<IAntistaticService>))]
    [CreatorDependency(typeof(IInclinometer))]
    [CreatorDependency(typeof(IWorker), Key = "BlockableBusinessWorker")]
    [CreatorRegistration(typeof(IResourceManager<IStaticDetectionService>))]
    [CreatorRegistration(typeof(ISmartSensService))]
    [CreatorDependency(typeof(ISmartSens))]
    [CreatorDependency(typeof(IStaticDetection))]
    [CreatorDependency(typeof(ILoadcellSettings))]
    [CreatorDependency(typeof(ILoadcell))]
    internal class DeviceServicesCreatorAndActivator : CreatorAndActivatorBase, ICreatorAndActivator
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(DeviceServicesCreatorAndActivator));
        private readonly IocContainer _container;
        /// <summary>
        /// These three fields are set only in Create and are nulled again in Dispose, which
        /// disposes what they held.
        /// </summary>
        private StaticDetectionService _staticDetectionService;
        private ReservationManager<IStaticDetectionService> _staticDetectionServiceReservationManager;
        private IResourceManager<IStaticDetectionService> _staticDetectionServiceResourceManager;

        public DeviceServicesCreatorAndActivator(IocContainer container)
        {
            _container = ParameterHelper.ThrowIfNull(container, "container");
        }

        public void Create()
        {
            Log.Debug("Create Device services");

            IDoorAutomationService doorAutomationService = _container.GetInstance<IDoorAutomationService>();

            IResourceManager<IAntistaticService> antistaticServiceResourceManager = _container.GetInstance<IResourceManager<IAntistaticService>>();
            // Static detection receives the antistatic manager's ReadOnlyResource, not a reserved
            // resource.
            IAntistaticService antistaticService = antistaticServiceResourceManager.ReadOnlyResource;

            SmartSensService smartSensService = new SmartSensService(_container.GetInstance<ISmartSens>());
            IRfidReaderDevice smartScan = _container.GetInstance<IRfidReaderDevice>("SmartScanRfidReader");

            // The smart-sens service is kept only in the container, with no field, so Activate,
            // Deactivate and Dispose fetch it back from there.
            _container.RegisterStaticInstance<ISmartSensService>(smartSensService);

            IWorker businessWorker = _container.GetInstance<IWorker>("BusinessWorker");

            // SystemSettings.QualityManagement is read once here and handed to the service, so
            // this service does not see changes made to it after Create.
            _staticDetectionService = new StaticDetectionService(_container.GetInstance<IStaticDetection>(),
                                                                 _container.GetInstance<IBridgeInfo>(),
                                                                 _container.GetInstance<ILoadcellSettings>(),
                                                                 _container.GetInstance<ILoadcell>(),
                                                                 SystemSettings.QualityManagement,
                                                                 doorAutomationService,
                                                                 antistaticService,
                                                                 businessWorker,
                                                                 smartScan);

            ITimerFactory timerFactory = _container.GetInstance<ITimerFactory>();
            IWorker blockableBusinessWorker = _container.GetInstance<IWorker>("BlockableBusinessWorker");
            // The reservation manager is owned by this class and is disposed in Dispose after the
            // resource manager that uses it.
            _staticDetectionServiceReservationManager = new ReservationManager<IStaticDetectionService>(timerFactory,
                                                                                                             blockableBusinessWorker);

            // The raw service and the reservation manager go into the resource manager together
            // with two factories. Both factories wrap a resource in ManagedStaticDetectionService,
            // and the second passes true as an extra argument. The raw service also stays in
            // _staticDetectionService for this class's own Activate and Deactivate calls.
            _staticDetectionServiceResourceManager = ResourceManager<IStaticDetectionService>.Create<ManagedStaticDetectionService>(_staticDetectionService,
                                                                                                                                    resource => new ManagedStaticDetectionService(resource), resource => new ManagedStaticDetectionService(resource, true),
                                                                                                                                    _staticDetectionServiceReservationManager);

            _container.RegisterStaticInstance(_staticDetectionServiceResourceManager);
        }

        public void Activate(AsyncCallback callback)
        {
            // Passes the private parameterless Activate to the base helper together with the
            // caller's callback.
            ExecuteSyncActivate(Activate, callback);
        }

        private void Activate()
        {
            Log.Debug("Activate device services");

            var smartSensService = _container.GetInstance<ISmartSensService>();
            // The command execution strategy is fetched at activation time, not in Create, so it
            // only has to be registered by the time activation runs. Initialize must come before
            // Activate on the service.
            smartSensService.Initialize(_container.GetInstance<ICommandExecutionStrategy>());
            smartSensService.Activate();

            // Static detection is activated only after smart-sens is running.
            _staticDetectionService.Activate();
        }

        public void Deactivate()
        {
            // Deactivation follows the same order as activation, smart-sens first, not the
            // reverse.
            var smartSensService = _container.GetInstance<ISmartSensService>();
            smartSensService.Deactivate();

            _staticDetectionService.Deactivate();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                Log.Debug("Disposing Device services");

                ISmartSensService smartSensService;
                // TryGetInstance lets Dispose skip smart-sens when Create never registered it or
                // an earlier Dispose already removed it.
                if (_container.TryGetInstance(out smartSensService))
                {
                    _container.UnregisterEntries<ISmartSensService>();

                    smartSensService.Dispose();
                }

                // Removing the container entry first means the resource manager is no longer
                // handed out by the container once it is disposed.
                _container.UnregisterEntries<IResourceManager<IStaticDetectionService>>();

                // The manager is disposed only if its runtime type implements IDisposable. Nulling
                // the field first makes a second Dispose skip it.
                IDisposable staticDetectionServiceResourceManagerToDispose = _staticDetectionServiceResourceManager as IDisposable;
                _staticDetectionServiceResourceManager = null;
                if (staticDetectionServiceResourceManagerToDispose != null)
                {
                    staticDetectionServiceResourceManagerToDispose.Dispose();
                }

                ReservationManager<IStaticDetectionService> staticDetectionServiceReservationManagerToDispose = _staticDetectionServiceReservationManager;
                _staticDetectionServiceReservationManager = null;
                if (staticDetectionServiceReservationManagerToDispose != null)
                {
                    staticDetectionServiceReservationManagerToDispose.Dispose();
                }

                // The raw service is disposed last, after the manager and reservation manager that
                // were built around it.
                StaticDetectionService staticDetectionService = _staticDetectionService;
                _staticDetectionService = null;
                if (staticDetectionService != null)
                {
                    staticDetectionService.Dispose();
                }
            }
        }
    }
}
