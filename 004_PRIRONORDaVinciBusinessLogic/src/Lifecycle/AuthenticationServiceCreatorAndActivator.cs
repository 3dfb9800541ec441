using System;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    /// <summary>
    /// Creates the terminal's user and group store (the local user directory) and reads it from
    /// the database, so the users are known to the services created after it.
    /// </summary>
    [CreatorDependency(typeof(DaVinciDatabase))]
    [CreatorDependency(typeof(ILockTransactionScopeFactory))]
    [CreatorDependency(typeof(IDateTimeAccess))]
    [CreatorRegistration(typeof(IAuthenticationService))]
    public class AuthenticationServiceCreatorAndActivator : CreatorAndActivatorBase, ICreatorAndActivator
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(AuthenticationServiceCreatorAndActivator));
        private readonly IocContainer _container;

        public AuthenticationServiceCreatorAndActivator(IocContainer container)
        {
            _container = container.ThrowIfNull("container");
        }

        public void Create()
        {
            Log.Debug("Creating authentication service");
            var directory = new LocalUserDirectory(_container.GetInstance<DaVinciDatabase>(),
                _container.GetInstance<ILockTransactionScopeFactory>(), _container.GetInstance<IDateTimeAccess>());
            directory.Load();
            _container.RegisterStaticInstance<IAuthenticationService>(directory);
        }

        public void Activate(AsyncCallback callback)
        {
            ExecuteSyncActivate(() => Log.Debug("Activating authentication service"), callback);
        }

        public void Deactivate()
        {
            Log.Debug("Deactivating authentication service");
        }

        public void Dispose()
        {
            IAuthenticationService service;
            if (_container.TryGetInstance(out service))
            {
                _container.UnregisterEntries<IAuthenticationService>();
            }
            GC.SuppressFinalize(this);
        }
    }
}
