namespace PRIRONOR.DaVinci.Database
{
    using PRIRONOR.Spectra.Database;

    /// <summary>
    /// Data access layer of the configured peripherals.
    /// </summary>
    public class PeripheralDal : DataAccessLayer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PeripheralDal"/> class.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <param name="expectedVersion">The expected version of the database.</param>
        public PeripheralDal(IDatabase database, VersionInfo expectedVersion)
            : base(database, expectedVersion)
        {
            this.PeripheralEntityRepository = new PeripheralEntityRepository(this);
        }

        public IPeripheralEntityRepository PeripheralEntityRepository { get; private set; }

        public override void OnConnectionOpened()
        {
        }

        public override void OnConnectionClosed()
        {
        }
    }
}
