namespace PRIRONOR.DaVinci.Database
{
    using PRIRONOR.Spectra.Database;

    /// <summary>
    /// Data access layer of the quality management: adjustments, routine tests, test weights, audit trail, tolerance profiles and calibrations.
    /// </summary>
    public class QualityManagementDal : DataAccessLayer, IQualityManagementDal
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="QualityManagementDal"/> class.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <param name="expectedVersion">The expected version of the database.</param>
        public QualityManagementDal(IDatabase database, VersionInfo expectedVersion)
            : base(database, expectedVersion)
        {
            this.AdjustmentHistoryRepository = new AdjustmentHistoryRepository(this);
            this.RoutineTestEntityRepository = new RoutineTestEntityRepository(this);
            this.RoutineTestHistoryRepository = new RoutineTestHistoryRepository(this);
            this.RoutineTestStepEntityRepository = new RoutineTestStepEntityRepository(this);
            this.RoutineTestStepHistoryRepository = new RoutineTestStepHistoryRepository(this);
            this.TestWeightEntityRepository = new TestWeightEntityRepository(this);
            this.TestWeightHistoryRepository = new TestWeightHistoryRepository(this);
            this.CombinedTestWeightEntityRepository = new CombinedTestWeightEntityRepository(this);
            this.CombinedTestWeightEntityRelationRepository = new CombinedTestWeightTestWeightEntityRepository(this);
            this.CombinedTestWeightHistoryRelationRepository = new CombinedTestWeightTestWeightHistoryRepository(this);
            this.AuditTrailHistoryRepository = new AuditTrailHistoryRepository(this);
            this.AuditTrailParameterHistoryRepository = new AuditTrailParameterHistoryRepository(this);
            this.ToleranceProfileRepository = new ToleranceProfileEntityRepository(this);
            this.CalibrationRepository = new CalibrationEntityRepository(this);
        }

        public IAdjustmentHistoryRepository AdjustmentHistoryRepository { get; private set; }

        public IRoutineTestEntityRepository RoutineTestEntityRepository { get; private set; }

        public IRoutineTestHistoryRepository RoutineTestHistoryRepository { get; private set; }

        public IRoutineTestStepEntityRepository RoutineTestStepEntityRepository { get; private set; }

        public IRoutineTestStepHistoryRepository RoutineTestStepHistoryRepository { get; private set; }

        public ITestWeightEntityRepository TestWeightEntityRepository { get; private set; }

        public ITestWeightHistoryRepository TestWeightHistoryRepository { get; private set; }

        public ICombinedTestWeightEntityRepository CombinedTestWeightEntityRepository { get; private set; }

        public ICombinedTestWeightTestWeightEntityRepository CombinedTestWeightEntityRelationRepository { get; private set; }

        public ICombinedTestWeightTestWeightHistoryRepository CombinedTestWeightHistoryRelationRepository { get; private set; }

        public IAuditTrailHistoryRepository AuditTrailHistoryRepository { get; private set; }

        public IAuditTrailParameterHistoryRepository AuditTrailParameterHistoryRepository { get; private set; }

        public IToleranceProfileEntityRepository ToleranceProfileRepository { get; private set; }

        public ICalibrationEntityRepository CalibrationRepository { get; private set; }

        public override void OnConnectionOpened()
        {
        }

        public override void OnConnectionClosed()
        {
        }
    }
}
