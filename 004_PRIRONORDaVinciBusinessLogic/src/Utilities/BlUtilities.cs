/*
 * Holds one process-wide set of business-logic services behind static properties, all guarded by a
 * single lock. InitializeUtilities stores the services and returns a new Guid. Any later call
 * throws until Teardown is called with that same Guid, which clears every field. Each property
 * reads its field under the lock only after CheckInitialized confirms that an initialization is in
 * place. Access before initialization or after teardown therefore throws InvalidOperationException
 * instead of returning null.
 */
using System;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Utilities
{
    /// <summary>
    /// Provides all utilities of the whole bl.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Bl")]
    public static class BlUtilities
    {
        /// <summary>
        /// One lock is shared by initialization, teardown and every getter, so a getter cannot read
        /// the fields while another thread is initializing or tearing down.
        /// </summary>
        private static readonly object Lock = new object();
        /// <summary>
        /// Guid.Empty means not initialized; any other value is the token returned to the
        /// initializer, and Teardown requires that token.
        /// </summary>
        private static Guid _initializationId;
        /// <summary>
        /// This is used only to name the earlier initializer in the exception thrown by a second
        /// InitializeUtilities call.
        /// </summary>
        private static string _callerInfo;
        private static IAuthorization _authorization;
        private static IAuthenticatedUserProvider _authenticatedUserProvider;
        private static ILocalization _localization;
        private static ITaskScheduler _taskScheduler;
        private static IDateTimeAccess _dateTimeAccess;
        private static ILockTransactionScopeFactory _transaction;
        private static IResourcesReserverFactory _resourcesReserverFactory;

        /// <summary>
        /// Initializes all utilities.
        /// </summary>
        /// <param name="authorization">Authorization utility.</param>
        /// <param name="authenticatedUserProvider">Authenticated user provider utility.</param>
        /// <param name="taskScheduler">Task scheduler utility.</param>
        /// <param name="localization">Localization utility.</param>
        /// <param name="dateTimeAccess">Date/time access utility.</param>
        /// <param name="lockTransactionScopeFactory">Lock transaction scope factory utility.</param>
        /// <param name="resourcesReserverFactory">Resources reserver factory utility.</param>
        /// <param name="callerInfo">Caller info.</param>
        /// <returns>Initialization ID.</returns>
        /// <exception cref="InvalidOperationException">Utility manager has already been initialized</exception>
        public static Guid InitializeUtilities(
            IAuthorization authorization, 
            IAuthenticatedUserProvider authenticatedUserProvider, 
            ITaskScheduler taskScheduler, 
            ILocalization localization, 
            IDateTimeAccess dateTimeAccess,
            ILockTransactionScopeFactory lockTransactionScopeFactory,
            IResourcesReserverFactory resourcesReserverFactory,
            string callerInfo)
        {
            lock (Lock)
            {
                // Only one initialization may be active; a second caller gets an exception naming
                // both callers, and the stored services are not overwritten.
                if (_initializationId != Guid.Empty)
                {
                    string msg = StringHelper.Format("Skipping initialization by {0}, already initialized by {1}", callerInfo, _callerInfo);
                    throw new InvalidOperationException(msg);
                }

                _callerInfo = callerInfo;
                // Each initialization gets a new Guid, so the token from an earlier initialization
                // that was torn down no longer matches.
                _initializationId = Guid.NewGuid();

                // ThrowIfNull returns its argument, so each service is checked and stored in one
                // step.
                _authenticatedUserProvider = ParameterHelper.ThrowIfNull(authenticatedUserProvider, "authenticatedUserProvider");
                _authorization = ParameterHelper.ThrowIfNull(authorization, "authorization");
                _localization = ParameterHelper.ThrowIfNull(localization, "localization");

                _taskScheduler = ParameterHelper.ThrowIfNull(taskScheduler, "taskScheduler");
                _dateTimeAccess = ParameterHelper.ThrowIfNull(dateTimeAccess, "dateTimeAccess");
                _transaction = ParameterHelper.ThrowIfNull(lockTransactionScopeFactory, "lockTransactionScopeFactory");
                _resourcesReserverFactory = ParameterHelper.ThrowIfNull(resourcesReserverFactory, "resourcesReserverFactory");
                return _initializationId;
            }
        }

        /// <summary>
        /// Tears down this utility manager.
        /// </summary>
        /// <param name="initializationId">The initialization id.</param>
        public static void Teardown(Guid initializationId)
        {
            lock (Lock)
            {
                // Only a caller holding the current token can tear down; any other Guid throws and
                // leaves the services in place.
                if (_initializationId != initializationId)
                {
                    throw new InvalidOperationException("Invalid initialization ID");
                }

                // Resetting to Guid.Empty makes every getter throw and allows a new
                // InitializeUtilities call.
                _initializationId = Guid.Empty;
                _callerInfo = null;
                _authenticatedUserProvider = null;
                _authorization = null;
                _localization = null;
                _taskScheduler = null;
                _dateTimeAccess = null;
                _transaction = null;
                _resourcesReserverFactory = null;
            }
        }

        /// <summary>
        /// This is called only while Lock is held, so the check and the field read that follows see
        /// the same state.
        /// </summary>
        private static void CheckInitialized()
        {
            if (_initializationId == Guid.Empty)
            {
                throw new InvalidOperationException("Not initialized");
            }
        }

        /// <summary>
        /// Gets the authorization (access control) utility.
        /// </summary>
        /// <value>The authorization utility.</value>
        public static IAuthorization Authorization
        {
            // All the getters follow this pattern: check initialization and copy the field under
            // the lock, then return the copy outside it.
            get
            {
                IAuthorization ret;
                lock (Lock)
                {
                    CheckInitialized();
                    ret = _authorization;
                }
                return ret;
            }
        }

        /// <summary>
        /// Gets the authentication(who-am-I) utility.
        /// </summary>
        /// <value>The authentication utility.</value>
        public static IAuthenticatedUserProvider Authentication
        {
            // Returns the object stored from the authenticatedUserProvider argument.
            get
            {
                IAuthenticatedUserProvider ret;
                lock (Lock)
                {
                    CheckInitialized();
                    ret = _authenticatedUserProvider;
                }
                return ret;
            }
        }

        /// <summary>
        /// Gets the localization utility.
        /// </summary>
        /// <value>The localization utility.</value>
        public static ILocalization Localization
        {
            get
            {
                ILocalization ret;
                lock (Lock)
                {
                    CheckInitialized();
                    ret = _localization;
                }
                return ret;
            }
        }

        /// <summary>
        /// Gets the task scheduler utility.
        /// </summary>
        /// <value>The task scheduler utility.</value>
        public static ITaskScheduler Task
        {
            // The property named Task returns the stored task scheduler.
            get
            {
                ITaskScheduler ret;
                lock (Lock)
                {
                    CheckInitialized();
                    ret = _taskScheduler;
                }
                return ret;
            }
        }

        /// <summary>
        /// Gets the date/time access utility.
        /// </summary>
        /// <value>The date/time access utility.</value>
        public static IDateTimeAccess DateTime
        {
            // Inside this class, the name DateTime refers to this property, which returns the
            // date/time access service, and not to System.DateTime.
            get
            {
                IDateTimeAccess ret;
                lock (Lock)
                {
                    CheckInitialized();
                    ret = _dateTimeAccess;
                }
                return ret;
            }
        }

        /// <summary>
        /// Gets the lock transaction scope factory utility.
        /// </summary>
        /// <value>The lock transaction scope factory utility.</value>
        public static ILockTransactionScopeFactory Transaction
        {
            // Returns the factory that was passed as lockTransactionScopeFactory.
            get
            {
                ILockTransactionScopeFactory ret;
                lock (Lock)
                {
                    CheckInitialized();
                    ret = _transaction;
                }
                return ret;
            }
        }

        /// <summary>
        /// Gets the resources reserver factory utility.
        /// </summary>
        /// <value>The resources reserver factory utility.</value>
        public static IResourcesReserverFactory Resources
        {
            // Returns the factory that was passed as resourcesReserverFactory; like every getter,
            // it throws after Teardown.
            get
            {
                IResourcesReserverFactory ret;
                lock (Lock)
                {
                    CheckInitialized();
                    ret = _resourcesReserverFactory;
                }
                return ret;
            }
        }
    }
}
