namespace PRIRONOR.DaVinci.Database
{
    using PRIRONOR.Spectra.Database;

    /// <summary>
    /// Data access layer of the service history.
    /// </summary>
    public class ServiceDal : DataAccessLayer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceDal"/> class.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <param name="expectedVersion">The expected version of the database.</param>
        public ServiceDal(IDatabase database, VersionInfo expectedVersion)
            : base(database, expectedVersion)
        {
            this.ServiceHistoryRepository = new ServiceHistoryRepository(this);
        }

        public IServiceHistoryRepository ServiceHistoryRepository { get; private set; }

        public override void OnConnectionOpened()
        {
        }

        public override void OnConnectionClosed()
        {
        }
    }
}
