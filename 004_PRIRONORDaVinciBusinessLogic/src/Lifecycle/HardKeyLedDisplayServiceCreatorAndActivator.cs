/*
 * Builds the hard-key LED display service and ties it into the IoC container's lifecycle. Create
 * gets the GPIO control service from the operating-system services locator and wraps it in a
 * HardKeyLedController. It switches the tare and zero LEDs off, then builds a
 * HardKeyLedDisplayService from that controller and three services taken from the container, and
 * registers it as a static instance. Activate and Deactivate look that instance up again by its
 * concrete type, so Create must run first. Dispose removes the registration.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    using System;
    using log4net;
    using PRIRONOR.DaVinci.BusinessLogic.HardKeyLed;
    using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
    using PRIRONOR.DaVinci.BusinessLogic.Methods;
    using PRIRONOR.DaVinci.BusinessLogic.Production.FunctionalTests;
    using PRIRONOR.DaVinci.Devices.DigitalIO;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Ioc;
    using PRIRONOR.Spectra.OperatingSystemInterface;

    /// <summary>
    /// Creator and activator of the HardKeyLedDisplayService.
    /// </summary>
    [CreatorDependency(typeof(IAutomaticWeighingService))]
    [CreatorDependency(typeof(IFunctionalTestService))]
    [CreatorDependency(typeof(IWeighingTaskService))]
    [CreatorRegistration(typeof(HardKeyLedDisplayService))]
    public class HardKeyLedDisplayServiceCreatorAndActivator : CreatorAndActivatorBase, ICreatorAndActivator
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(HardKeyLedDisplayServiceCreatorAndActivator));
        /// <summary>
        /// Registry that supplies the three services the display service depends on and holds the
        /// created service between Create, Activate, Deactivate and Dispose.
        /// </summary>
        private readonly IocContainer _container;

        /// <summary>
        /// Initializes a new instance of the <see cref="HardKeyLedDisplayServiceCreatorAndActivator" /> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <exception cref="ArgumentNullException"><paramref name="container" /> is <c>null</c>.</exception>
        public HardKeyLedDisplayServiceCreatorAndActivator(IocContainer container)
        {
            _container = ParameterHelper.ThrowIfNull(container, nameof(container));
        }

        /// <summary>
        /// Creates the instance of the HardKeyLedDisplayService.
        /// </summary>
        public void Create()
        {
            Log.Debug("Creating HardKeyLedDisplayService");

            IGpioControlService gpioControlService = OperatingSystemServicesLocator.Current.GetInstance<IGpioControlService>();

            HardKeyLedController hardKeyLedController = new HardKeyLedController(gpioControlService);
            // Both LEDs are switched off before the display service is constructed, so they are
            // off when it takes over the controller.
            hardKeyLedController.SwitchTareLed(false);
            hardKeyLedController.SwitchZeroLed(false);

            // These three match the CreatorDependency attributes on the class; they are resolved
            // here, at creation time, and passed to the display service's constructor.
            IAutomaticWeighingService automaticWeighingService = _container.GetInstance<IAutomaticWeighingService>();
            IFunctionalTestService functionalTestService = _container.GetInstance<IFunctionalTestService>();
            IWeighingTaskService weighingTaskService = _container.GetInstance<IWeighingTaskService>();

            HardKeyLedDisplayService hardKeyLedDisplayService = new HardKeyLedDisplayService(hardKeyLedController, automaticWeighingService, functionalTestService, weighingTaskService);
            // Registered under its concrete type, which is the same type Activate, Deactivate and
            // Dispose use to address it. The controller itself is not registered and is reachable
            // only through the service.
            _container.RegisterStaticInstance(hardKeyLedDisplayService);
        }

        /// <summary>
        /// Activates the instance of the HardKeyLedDisplayService.
        /// </summary>
        public void Activate(PRIRONOR.DaVinci.Base.Threading.AsyncCallback callback)
        {
            // The parameterless private Activate is handed to the base class's ExecuteSyncActivate
            // together with the caller's callback.
            ExecuteSyncActivate(Activate, callback);
        }

        private void Activate()
        {
            _container.GetInstance<HardKeyLedDisplayService>().Activate();
        }

        /// <summary>
        /// Deactivates the instance of the HardKeyLedDisplayService.
        /// </summary>
        public void Deactivate()
        {
            _container.GetInstance<HardKeyLedDisplayService>().Deactivate();
        }

        /// <summary>
        /// Disposes of this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                Log.Debug("Disposing HardKeyLedDisplayService");
                // Only the container entry is removed; this method does not call Dispose on the
                // display service.
                _container.UnregisterEntries<HardKeyLedDisplayService>();
            }
        }
    }
}
