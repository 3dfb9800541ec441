using log4net;
using PRIRONOR.DaVinci.BusinessLogic.Production.FunctionalTests;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    /// <summary>
    /// Creates functional test service.
    /// </summary>
    [CreatorDependency(typeof(IWorker), Key = "BusinessWorker")]
    [CreatorRegistration(typeof(IFunctionalTestService))]
    public class FunctionalTestServiceCreator : ICreator
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(FunctionalTestServiceCreator));

        private readonly IocContainer _container;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="FunctionalTestServiceCreator"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public FunctionalTestServiceCreator(IocContainer container)
        {
            _container = ParameterHelper.ThrowIfNull(container, "container");
        }

        /// <summary>
        /// Creates the application's functional test service.
        /// </summary>
        public void Create()
        {
            Log.Debug("Create functional test service");
            // The functional test service is given the BusinessWorker that the CreatorDependency
            // attribute names.
            var worker = _container.GetInstance<IWorker>("BusinessWorker");
            var functionalTestService = new FunctionalTestService(worker);
            _container.RegisterStaticInstance<IFunctionalTestService>(functionalTestService);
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
        /// Releases unmanaged resources and optionally releases managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release
        /// only unmanaged resources.</param>
        private void Dispose(bool disposing)
        {
            // Dispose(bool) is private and only called with true.
            if (disposing)
            {
                Log.Debug("Disposing functional test service");

                IFunctionalTestService unregisteredFunctionalTestService;
                // The lookup lets Dispose run even when Create never registered the service.
                if (_container.TryGetInstance(out unregisteredFunctionalTestService))
                {
                    // The entry is removed before the instance is disposed, so the container stops
                    // returning it before it is torn down.
                    _container.UnregisterEntries<IFunctionalTestService>();
                    ((System.IDisposable)unregisteredFunctionalTestService).Dispose();
                }
            }
        }
    }
}
