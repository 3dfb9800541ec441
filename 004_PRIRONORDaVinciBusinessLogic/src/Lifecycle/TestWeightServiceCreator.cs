/*
 * Creates the test weight factory and the test weight service and registers both in the container.
 * The factory is built from the permission service, the lock transaction scope factory, a new
 * DateTimeWrapper and the quality management data access. The service then receives that same
 * factory instance, together with the worker, the scope factory and the data access. This is only
 * a creator, with no activation step, and Dispose removes and disposes the service.
 */
using System;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Extensions;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    [CreatorRegistration(typeof(ITestWeightService))]
    [CreatorDependency(typeof(IQualityManagementDal))]
    [CreatorDependency(typeof(IWorker), Key = "BusinessWorker")]
    [CreatorDependency(typeof(ILockTransactionScopeFactory))]
    [CreatorDependency(typeof(IPermissionService))]
    [CreatorRegistration(typeof(ITestWeightFactory))]
    public class TestWeightServiceCreator : ICreator
    {
        private static readonly ILog Log = log4net.LogManager.GetLogger(typeof(TestWeightServiceCreator));
        private readonly Spectra.BaseFramework.Ioc.IocContainer _container;

        public TestWeightServiceCreator(Spectra.BaseFramework.Ioc.IocContainer container)
        {
            _container = container.ThrowIfNull("container");
        }

        #region ICreator Members

        public void Create()
        {
            Log.Debug("Creating test weight service");

            var worker = _container.GetInstance<IWorker>("BusinessWorker");
            var databaseAccess = _container.GetInstance<IQualityManagementDal>();
            var permissionService = _container.GetInstance<IPermissionService>();
            var lockTransactionScopeFactory = _container.GetInstance<ILockTransactionScopeFactory>();
            // A fresh DateTimeWrapper is created here rather than resolved from the container.
            var dateTimeWrapper = new DateTimeWrapper();
            // The factory must exist before the service because the service takes it as a
            // constructor argument. The container and the service share this one instance.
            var testWeightStateMachine = new TestWeightFactory(permissionService, lockTransactionScopeFactory, dateTimeWrapper, databaseAccess);

            _container.RegisterStaticInstance<ITestWeightFactory>(testWeightStateMachine);

            var testWeightService = new TestWeightService(worker, testWeightStateMachine, lockTransactionScopeFactory, databaseAccess);
            _container.RegisterStaticInstance<ITestWeightService>(testWeightService);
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
                Log.Debug("Disposing test weight service");

                ITestWeightService twService;

                // If the service was never registered, Dispose only logs. Otherwise its entry is
                // removed before it is disposed. Only the ITestWeightService entry is handled
                // here.
                if (_container.TryGetInstance(out twService))
                {
                    _container.UnregisterEntries<ITestWeightService>();
                    twService.Dispose();
                }
            }
        }
        #endregion
    }
}
