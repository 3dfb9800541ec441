namespace PRIRONOR.DaVinci.Database
{
    using PRIRONOR.Spectra.Database;

    /// <summary>
    /// Data access layer of the type data (the TypeData database file).
    /// </summary>
    public class TypeDataDal : DataAccessLayer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TypeDataDal"/> class.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <param name="expectedVersion">The expected version of the database.</param>
        public TypeDataDal(IDatabase database, VersionInfo expectedVersion)
            : base(database, expectedVersion)
        {
            this.TypeDataEntityRepository = new TypeDataEntityRepository(this);
        }

        public ITypeDataEntityRepository TypeDataEntityRepository { get; private set; }

        public override void OnConnectionOpened()
        {
        }

        public override void OnConnectionClosed()
        {
        }
    }
}
