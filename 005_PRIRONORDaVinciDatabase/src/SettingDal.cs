namespace PRIRONOR.DaVinci.Database
{
    using PRIRONOR.Spectra.Database;

    /// <summary>
    /// Data access layer of the settings and the software history.
    /// </summary>
    public class SettingDal : DataAccessLayer, ISettingDal
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SettingDal"/> class.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <param name="expectedVersion">The expected version of the database.</param>
        public SettingDal(IDatabase database, VersionInfo expectedVersion)
            : base(database, expectedVersion)
        {
            this.SystemSettingsEntityRepository = new SystemSettingsEntityRepository(this);
            this.AutomaticDoorSettingsEntityRepository = new AutomaticDoorSettingsEntityRepository(this);
            this.HistorySettingsEntityRepository = new HistorySettingsEntityRepository(this);
            this.SoftwareHistoryRepository = new SoftwareHistoryRepository(this);
        }

        public ISystemSettingsEntityRepository SystemSettingsEntityRepository { get; private set; }

        public IAutomaticDoorSettingsEntityRepository AutomaticDoorSettingsEntityRepository { get; private set; }

        public IHistorySettingsEntityRepository HistorySettingsEntityRepository { get; private set; }

        public ISoftwareHistoryRepository SoftwareHistoryRepository { get; private set; }

        /// <summary>
        /// Empties the history tables except the service and the software history.
        /// </summary>
        public void PurgeHistoryExceptServiceAndSoftwareHistory()
        {
            new AuditTrailParameterHistoryRepository(this).Purge();
            new AuditTrailHistoryRepository(this).Purge();
            new AdjustmentHistoryRepository(this).Purge();
            new RoutineTestStepHistoryRepository(this).Purge();
            new RoutineTestHistoryRepository(this).Purge();
            new CombinedTestWeightTestWeightHistoryRepository(this).Purge();
            new TestWeightHistoryRepository(this).Purge();
        }

        public override void OnConnectionOpened()
        {
        }

        public override void OnConnectionClosed()
        {
        }
    }
}
