using log4net;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    /// <summary>
    /// Creates and activates firmware update service.
    /// </summary>
    [CreatorDependency(typeof(IBridgeInfo))]
    [CreatorDependency(typeof(IFileSystem))]
    [CreatorRegistration(typeof(IFirmwareUpdateService))]
    public class FirmwareUpdateServiceCreatorAndActivator : CreatorAndActivatorBase, ICreatorAndActivator
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(FirmwareUpdateServiceCreatorAndActivator));

        private readonly IocContainer _container;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="FirmwareUpdateServiceCreatorAndActivator"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public FirmwareUpdateServiceCreatorAndActivator(IocContainer container)
        {
            _container = ParameterHelper.ThrowIfNull(container, "container");
        }

        /// <summary>
        /// Creates the application's firmware update service.
        /// </summary>
        public void Create()
        {
            // The service is only built and registered here; Activate does the first work on it.
            Log.Debug("Creating firmware update service");

            var bridgeInfo = _container.GetInstance<IBridgeInfo>();
            var fileSystem = _container.GetInstance<IFileSystem>();

            var firmwareUpdateService = new FirmwareUpdateService(bridgeInfo, fileSystem);
            _container.RegisterStaticInstance<IFirmwareUpdateService>(firmwareUpdateService);
        }

        /// <summary>
        /// Performs application tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Activates the application's firmware update service.
        /// </summary>
        /// <param name="callback">Callback that will be invoked when the activation is finished.</param>
        public void Activate(AsyncCallback callback)
        {
            // The base helper runs the parameterless overload below and reports through the
            // callback.
            ExecuteSyncActivate(Activate, callback);
        }

        /// <summary>
        /// Activates the application's firmware update service.
        /// </summary>
        private void Activate()
        {
            Log.Debug("Activating firmware update service");
            // The service is resolved from the container, so Create must have registered it first.
            var firmwareUpdateService = _container.GetInstance<IFirmwareUpdateService>();
            firmwareUpdateService.EnsureTerminalLayoutVariant();
        }

        /// <summary>
        /// Deactivates the application's firmware update service.
        /// </summary>
        public void Deactivate()
        {
            // Deactivation only logs. The service stays registered until Dispose.
            Log.Debug("Deactivating firmware update service");
        }


        /// <summary>
        /// Releases unmanaged resources and optionally releases managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release
        /// only unmanaged resources.</param>
        private void Dispose(bool disposing)
        {
            // Dispose(bool) is private and only called with true.
            if (disposing)
            {
                Log.Debug("Disposing firmware update service");

                IFirmwareUpdateService unregisteredFirmwareUpdateService;
                // The lookup lets Dispose run even when Create never registered the service.
                if (_container.TryGetInstance(out unregisteredFirmwareUpdateService))
                {
                    // The entry is removed before the instance is disposed, so the container stops
                    // returning it before it is torn down.
                    _container.UnregisterEntries<IFirmwareUpdateService>();
                    ((System.IDisposable)unregisteredFirmwareUpdateService).Dispose();
                }
            }
        }
    }
}
