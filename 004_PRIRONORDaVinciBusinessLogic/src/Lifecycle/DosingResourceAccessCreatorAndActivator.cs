/*
 * Builds the dosing lift, dosing module and sample changer services from container instances and
 * registers them back in the container. Each service is paired with its own reservation manager,
 * and all three managers share one timer factory and one worker. Create must run first, because
 * Activate, Deactivate and Dispose use fields that only Create sets. Activate starts or
 * deactivates the lift according to a feature flag, activates the three services, and passes the
 * callback on only to the sample changer service. Dispose unregisters each service type, then
 * disposes and nulls the objects this class built.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingLift;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.DaVinci.Devices.Peripherals;
using PRIRONOR.DaVinci.Devices.SampleChanger;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    /// <summary>
    /// Creator for all dosing related services.
    /// </summary>
    [CreatorDependency(typeof(IDeviceFactory))]
    [CreatorDependency(typeof(ISerialRpcDevice), Key = "DlcDevice")]
    [CreatorDependency(typeof(IWorker), Key = "BlockableBusinessWorker")]
    [CreatorDependency(typeof(IPeripheralManager))]
    [CreatorDependency(typeof(ITimerFactory))]
    [CreatorDependency(typeof(IDosingModule))]
    [CreatorRegistration(typeof(IDosingLift))]
    [CreatorRegistration(typeof(IDosingLiftService))]
    [CreatorRegistration(typeof(IDosingModuleService))]
    [CreatorRegistration(typeof(ISampleChangerService))]
    public class DosingResourceAccessCreatorAndActivator : CreatorAndActivatorBase, ICreatorAndActivator
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(DosingResourceAccessCreatorAndActivator));

        /// <summary>
        /// Used to resolve dependencies in Create and Activate, and to register and unregister the
        /// built services.
        /// </summary>
        private readonly IocContainer _container;
        /// <summary>
        /// The three reservation managers are created and owned here, and each is disposed in
        /// Dispose.
        /// </summary>
        private ReservationManager<IDosingLift> _dosingLiftReservationManager;
        private ReservationManager<IDosingModule> _dosingModuleReservationManager;
        private ReservationManager<ISampleChangerDevice> _sampleChangerReservationManager;
        /// <summary>
        /// The lift is built from the device factory rather than resolved, so this class disposes
        /// it; the dosing module is resolved from the container and is never disposed here.
        /// </summary>
        private IDosingLift _dosingLift;
        private DosingLiftService _dosingLiftService;
        private SampleChangerService _sampleChangerService;
        private DosingModuleService _dosingModuleService;

        /// <summary>
        /// Initializes a new instance of the <see cref="DosingResourceAccessCreatorAndActivator"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public DosingResourceAccessCreatorAndActivator(IocContainer container)
        {
            _container = container.ThrowIfNull("container");
        }

        /// <summary>
        /// Create all available dosing services.
        /// </summary>
        public void Create()
        {
            Log.Debug("Creating dosing resource access services.");
            // The key matches the keyed CreatorDependency above; the lift is built on this
            // device's RPC dispatcher.
            var dlcDevice = _container.GetInstance<ISerialRpcDevice>("DlcDevice");
            var deviceFactory = _container.GetInstance<IDeviceFactory>();
            _dosingLift = deviceFactory.CreateDosingLift(dlcDevice.RpcDispatcher);
            var dosingModule = _container.GetInstance<IDosingModule>();
            var peripheralManager = _container.GetInstance<IPeripheralManager>();
            var timerFactory = _container.GetInstance<ITimerFactory>();
            var blockableBusinessWorker = _container.GetInstance<IWorker>("BlockableBusinessWorker");
            var loadcell = _container.GetInstance<ILoadcell>();
            var localization = _container.GetInstance<ILocalization>();

            // The lift, module and sample changer managers are separate instances built from the
            // same timer factory and worker.
            _dosingLiftReservationManager = new ReservationManager<IDosingLift>(timerFactory, blockableBusinessWorker);
            _dosingLiftService = new DosingLiftService(_dosingLiftReservationManager, _dosingLift);

            _dosingModuleReservationManager = new ReservationManager<IDosingModule>(timerFactory, blockableBusinessWorker);
            _dosingModuleService = new DosingModuleService(dosingModule, _dosingModuleReservationManager, localization);

            _sampleChangerReservationManager = new ReservationManager<ISampleChangerDevice>(timerFactory, blockableBusinessWorker);
            _sampleChangerService = new SampleChangerService(_sampleChangerReservationManager, peripheralManager, loadcell, localization);

            // Registration happens only after all three services are built, so an exception while
            // building them leaves none of them registered.
            _container.RegisterStaticInstance(_dosingLift);
            _container.RegisterStaticInstance<IDosingLiftService>(_dosingLiftService);
            _container.RegisterStaticInstance<IDosingModuleService>(_dosingModuleService);
            _container.RegisterStaticInstance<ISampleChangerService>(_sampleChangerService);
        }

        /// <summary>
        /// Activate all dosing services.
        /// </summary>
        /// <param name="callback">The result callback.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Activate(AsyncCallback callback)
        {
            try
            {
                Log.Debug("Activating dosing resource access services.");
                var dlcDevice = _container.GetInstance<ISerialRpcDevice>("DlcDevice");
                // The lookup covers the internal devices plus the main Device when it is non-null.
                // For example, two internal devices and a main device give a lookup over three; a
                // null Device gives just the two.
                var allDevices = dlcDevice.Device != null ? Enumerable.Concat(dlcDevice.InternalDevices, new[] { dlcDevice.Device }) : dlcDevice.InternalDevices;
                var deviceLookup = new RpcDeviceLookup(allDevices);
                // When dosing is unavailable the lift is deactivated instead of started, but all
                // three services are still activated below.
                if(FeatureFlags.IsDosingAvailable)
                    _dosingLift.Start(deviceLookup);
                else
                    _dosingLift.Deactivate();

                _dosingLiftService.Activate();
                _dosingModuleService.Activate();
                // The sample changer service is activated last and is the only one given the
                // callback.
                _sampleChangerService.Activate(callback);
            }
            catch (Exception e)
            {
                // Any exception from building the lookup, starting the lift or activating a
                // service is logged and reported through the callback as faulted rather than
                // rethrown.
                Log.Error(this.GetType().Name + ".Activate failed.", e);
                AsyncResult.NotifyFaulted(callback, e);
            }
        }

        /// <summary>
        /// Deactivate all dosing services.
        /// </summary>
        public void Deactivate()
        {
            Log.Debug("Deactivating dosing resource access services.");
            // The lift service is deactivated before the lift it wraps is shut down; the module
            // and sample changer follow.
            _dosingLiftService.Deactivate();
            _dosingLift.Shutdown();

            _dosingModuleService.Deactivate();

            _sampleChangerService.Deactivate();
        }

        /// <summary>
        /// Dispose all dosing controllers.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing branch does any work. Each group unregisters its container entry
        /// before disposing, so the container stops handing out that service before it is released.
        /// The null checks skip objects that were never created or are already released.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                Log.Debug("Disposing dosing resource access services");

                _container.UnregisterEntries<IDosingLiftService>();
                if (_dosingLiftService != null)
                {
                    _dosingLiftService.Dispose();
                    _dosingLiftService = null;
                }
                if (_dosingLiftReservationManager != null)
                {
                    _dosingLiftReservationManager.Dispose();
                    _dosingLiftReservationManager = null;
                }
                // The lift is disposed here because Create built it; the dosing module has no
                // matching step.
                if (_dosingLift != null)
                {
                    _dosingLift.Dispose();
                    _dosingLift = null;
                }

                _container.UnregisterEntries<IDosingModuleService>();
                if (_dosingModuleService != null)
                {
                    _dosingModuleService.Dispose();
                    _dosingModuleService = null;
                }
                if (_dosingModuleReservationManager != null)
                {
                    _dosingModuleReservationManager.Dispose();
                    _dosingModuleReservationManager = null;
                }

                _container.UnregisterEntries<ISampleChangerService>();
                if (_sampleChangerService != null)
                {
                    _sampleChangerService.Dispose();
                    _sampleChangerService = null;
                }
                if (_sampleChangerReservationManager != null)
                {
                    _sampleChangerReservationManager.Dispose();
                    _sampleChangerReservationManager = null;
                }
            }
        }
    }
}
