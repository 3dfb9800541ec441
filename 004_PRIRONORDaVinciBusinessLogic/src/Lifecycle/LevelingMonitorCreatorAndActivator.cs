/*
 * Creates the leveling monitor from a timer factory and registers it in the container, together
 * with this creator under its own key. Activation switches the monitor on only when the device
 * registered as "DlcDevice" is not disabled, while deactivation switches it off unconditionally.
 * Dispose removes both registrations and disposes the monitor.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    using System;
    using log4net;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
    using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Ioc;

    /// <summary>
    /// Creator and activator of the LevelingMonitor.
    /// </summary>
    [CreatorDependency(typeof(ITimerFactory))]
    [CreatorRegistration(typeof(ICreatorAndActivator), Key = CreatorKey)]
    [CreatorRegistration(typeof(ILevelingMonitor))]
    public class LevelingMonitorCreatorAndActivator : CreatorAndActivatorBase, ICreatorAndActivator
    {
        private const string CreatorKey = "LevelingMonitorCreator";
        private static readonly ILog Log = LogManager.GetLogger(typeof(LevelingMonitorCreatorAndActivator));
        private readonly IocContainer _container;

        /// <summary>
        /// Initializes a new instance of the <see cref="LevelingMonitorCreatorAndActivator"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <exception cref="ArgumentNullException"><paramref name="container"/> is <c>null</c>.</exception>
        public LevelingMonitorCreatorAndActivator(IocContainer container)
        {
            _container = ParameterHelper.ThrowIfNull(container, nameof(container));
        }

        /// <summary>
        /// Creates the instance of the levelling monitor.
        /// </summary>
        public void Create()
        {
            Log.Debug("Creating leveling monitor");

            ITimerFactory timerFactory = _container.GetInstance<ITimerFactory>();

            _container.RegisterStaticInstance<ILevelingMonitor>(new LevelingMonitor(timerFactory));
            // Makes this creator resolvable as an ICreatorAndActivator under CreatorKey; Dispose
            // removes this entry before handling the monitor.
            _container.RegisterStaticInstance<ICreatorAndActivator>(this, CreatorKey);
        }

        /// <summary>
        /// Disposes of this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Activates the leveling monitor.
        /// </summary>
        public void Activate(PRIRONOR.DaVinci.Base.Threading.AsyncCallback callback)
        {
            ExecuteSyncActivate(Activate, callback);
        }

        private void Activate()
        {
            Log.Debug("Activating leveling monitor");

            // Resolved here, at activation, rather than in Create; this device is not listed in
            // the class's CreatorDependency attributes.
            ISerialRpcDevice dlcDevice = _container.GetInstance<ISerialRpcDevice>("DlcDevice");

            // If the device is disabled, the monitor is not activated, but Deactivate still calls
            // Deactivate on it.
            if (!dlcDevice.Disabled)
            {
                _container.GetInstance<ILevelingMonitor>().Activate();
            }
        }

        /// <summary>
        /// Deactivates the leveling monitor.
        /// </summary>
        public void Deactivate()
        {
            Log.Debug("Deactivating leveling monitor");

            _container.GetInstance<ILevelingMonitor>().Deactivate();
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                Log.Debug("Disposing leveling monitor");

                _container.UnregisterEntry<ICreatorAndActivator>(CreatorKey);

                ILevelingMonitor levelingMonitor;
                // TryGetInstance lets disposal proceed when the monitor was never registered. The
                // entry is removed before the monitor is disposed, so the container cannot return
                // a disposed instance.
                if (_container.TryGetInstance(out levelingMonitor))
                {
                    _container.UnregisterEntries<ILevelingMonitor>();
                    levelingMonitor.Dispose();
                }
            }
        }
    }
}
