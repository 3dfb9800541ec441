using System;

using log4net;

using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;


namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    /// <summary>
    /// Database access layers creator class.
    /// </summary>
    [CreatorDependency(typeof(IDateTimeAccess))]
    [CreatorRegistration(typeof(IBatchStatisticsAccessService))]
    [CreatorDependency(typeof(DaVinciDatabase))]
    public class DatabaseAccessLayersCreator : ICreator
    {
        #region Fields

        /// <summary>
        /// Logger of actual type.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(DatabaseAccessLayersCreator));

        /// <summary>
        /// IocContainer link.
        /// </summary>
        private readonly IocContainer _container;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseAccessLayersCreator"/> class.
        /// </summary>
        /// <param name="container">IocContainer.</param>
        public DatabaseAccessLayersCreator(IocContainer container)
        {
            // A null container fails here at construction, not later in Create or Dispose.
            _container = ParameterHelper.ThrowIfNull(container, "container");
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        public void Create()
        {
            Log.Debug("Creating database access layers");

            // Both instances must already be registered; they are the types named in the
            // CreatorDependency attributes on this class.
            var database = _container.GetInstance<DaVinciDatabase>();
            var dateTimeAccess = _container.GetInstance<IDateTimeAccess>();

            // One shared instance, registered under the type named in CreatorRegistration.
            _container.RegisterStaticInstance<IBatchStatisticsAccessService>(new BatchStatisticsAccessService(database, dateTimeAccess));
        }

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                Log.Debug("Disposing database access layers");

                // Only the registration made in Create is removed; the database and date-time
                // access are not disposed here.
                _container.UnregisterEntries<IBatchStatisticsAccessService>();
            }
        }

        #endregion
    }
}
