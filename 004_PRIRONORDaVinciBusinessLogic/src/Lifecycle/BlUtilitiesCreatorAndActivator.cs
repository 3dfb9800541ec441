/*
 * Builds the shared business-logic utilities at startup. Create resolves eight services from the
 * IoC container, two of them workers fetched by key. It builds a TaskScheduler from the two
 * workers and the timer factory, then passes everything to BlUtilities.InitializeUtilities. The id
 * that call returns is kept so that Dispose can hand it to BlUtilities.Teardown. Activate and
 * Deactivate do no work of their own, so Create must have run before Dispose for a teardown to
 * happen.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using log4net;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    /// <summary>
    /// Creator for the Bl-Utilities including the TaskScheduler
    /// </summary>
    [CreatorDependency(typeof(IDateTimeAccess))]
    [CreatorDependency(typeof(IAuthenticatedUserProvider))]
    [CreatorDependency(typeof(IWorker), Key = "BlockableBusinessWorker")]
    [CreatorDependency(typeof(ITimerFactory))]
    [CreatorDependency(typeof(IWorker), Key = "BusinessWorker")]
    [CreatorDependency(typeof(ILockTransactionScopeFactory))]
    [CreatorDependency(typeof(IPermissionService))]
    [CreatorDependency(typeof(ILocalization))]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Bl")]
    [CreatorDependency(typeof(IWorker), Key = "BusinessWorker")]
    public class BlUtilitiesCreatorAndActivator : ICreatorAndActivator
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(BlUtilitiesCreatorAndActivator));

        private readonly IocContainer _container;
        /// <summary>
        /// Passed unchanged to InitializeUtilities as its last argument; the constructor does not
        /// check it, so it may be null.
        /// </summary>
        private readonly string _callerInfo;
        /// <summary>
        /// Holds the id returned by InitializeUtilities. It keeps its initial value until Create
        /// has run, and Dispose uses that to decide whether a teardown is due.
        /// </summary>
        private Guid _utilitiesInitializationId = Guid.Empty;

        public BlUtilitiesCreatorAndActivator(IocContainer container, string callerInfo)
        {
            _container = container.ThrowIfNull("container");
            _callerInfo = callerInfo;
        }

        public void Create()
        {
            Log.Debug("Creating system message service");

            // The types and keys resolved here are the ones declared by the CreatorDependency
            // attributes on the class.
            IWorker businessWorker = _container.GetInstance<IWorker>("BusinessWorker");
            IWorker blockableBusinessWorker = _container.GetInstance<IWorker>("BlockableBusinessWorker");
            IAuthenticatedUserProvider authenticatedUserProvider = _container.GetInstance<IAuthenticatedUserProvider>();
            IPermissionService permissionService = _container.GetInstance<IPermissionService>();
            ITimerFactory timerFactory = _container.GetInstance<ITimerFactory>();
            ILocalization localization = _container.GetInstance<ILocalization>();
            IDateTimeAccess dateTimeAccess = _container.GetInstance<IDateTimeAccess>();
            ILockTransactionScopeFactory lockTransactionScopeFactory = _container.GetInstance<ILockTransactionScopeFactory>();

            // The scheduler gets both the plain and the blockable business worker. The blockable
            // one is also given to the ResourcesReserverFactory below, so both objects share that
            // worker.
            var taskScheduler = new TaskScheduler(businessWorker,
                                                  blockableBusinessWorker,
                                                  timerFactory);

            _utilitiesInitializationId = BlUtilities.InitializeUtilities(permissionService,
                                                                         authenticatedUserProvider,
                                                                         taskScheduler,
                                                                         localization,
                                                                         dateTimeAccess,
                                                                         lockTransactionScopeFactory,
                                                                         new ResourcesReserverFactory(blockableBusinessWorker),
                                                                         _callerInfo);
        }

        public void Activate(AsyncCallback callback)
        {
            // Nothing needs starting, so the callback is reported complete straight away.
            AsyncResult.NotifyCompleted(callback);
        }

        /// <summary>
        /// Empty: the utilities stay initialized until Dispose.
        /// </summary>
        public void Deactivate()
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // The id is not cleared after teardown, so a second Dispose passes the same id to
            // Teardown again.
            if (disposing)
            {
                if (_utilitiesInitializationId != Guid.Empty)
                {
                    BlUtilities.Teardown(_utilitiesInitializationId);
                }
            }
        }
    }
}
