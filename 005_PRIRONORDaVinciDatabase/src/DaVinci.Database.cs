namespace PRIRONOR.DaVinci.Database
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;

    using log4net;

    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.FileSystem;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Transactions;
    using PRIRONOR.Spectra.Database;

    /// <summary>
    /// Represents a DaVinci database, consisting of three databases: <see cref="DaVinciDatabase"/>, <see cref="History"/>
    /// and <see cref="TypeData"/>.
    /// </summary>
    public class DaVinciDatabase : SQLiteDatabase, IDaVinciDatabase
    {
        /// <summary>
        /// The key for the version in the <see cref="DaVinciDatabase"/>.
        /// </summary>
        private const string CommonKey = "DaVinci.Common";

        /// <summary>
        /// The key for the version in the <see cref="History"/>.
        /// </summary>
        private const string HistoryKey = "DaVinci.History";

        /// <summary>
        /// The key for the version in the <see cref="TypeData"/>.
        /// </summary>
        private const string TypeDataKey = "DaVinci.TypeData";

        private static readonly ILog Log = LogManager.GetLogger(typeof(DaVinciDatabase));

        private static readonly VersionInfo CommonVersionInitial = new VersionInfo(CommonKey, 0, 3, 0, 0);

        /// <summary>
        /// The version prior to the release of version 2010.
        /// </summary>
        private static readonly VersionInfo CommonVersionR2010 = new VersionInfo(CommonKey, 2, 0, 1, 0);

        /// <summary>
        /// The version prior to the release of version 2020.12.
        /// </summary>
        private static readonly VersionInfo CommonVersionR202012 = new VersionInfo(CommonKey, 2, 0, 201, 2);

        /// <summary>
        /// The version prior to the release of version 2020.40.
        /// </summary>
        private static readonly VersionInfo CommonVersionR202040 = new VersionInfo(CommonKey, 2, 0, 204, 0);

        /// <summary>
        /// The version prior to the release of version 2030.10.
        /// </summary>
        private static readonly VersionInfo CommonVersionR203010 = new VersionInfo(CommonKey, 2, 0, 301, 0);

        /// <summary>
        /// The version prior to the release of version 2030.20.
        /// </summary>
        private static readonly VersionInfo CommonVersionR203020 = new VersionInfo(CommonKey, 2, 0, 302, 0);

        /// <summary>
        /// The version prior to the release of version 2040.10.
        /// </summary>
        private static readonly VersionInfo CommonVersionR204010 = new VersionInfo(CommonKey, 2, 0, 401, 0);

        /// <summary>
        /// The version prior to the release of version 2050.10.
        /// </summary>
        private static readonly VersionInfo CommonVersionR205010 = new VersionInfo(CommonKey, 2, 0, 501, 0);

        /// <summary>
        /// The current database version.
        /// </summary>
        private static readonly VersionInfo CommonVersion = CommonVersionR205010;

        /// <summary>
        /// The version of a brand new <see cref="History"/>.
        /// </summary>
        private static readonly VersionInfo HistoryVersionInitial = new VersionInfo(HistoryKey, 0, 3, 0, 0);

        /// <summary>
        /// The version prior to the release of version 2010.
        /// </summary>
        private static readonly VersionInfo HistoryVersionR2010 = new VersionInfo(HistoryKey, 2, 0, 1, 0);

        /// <summary>
        /// The version prior to the release of version 2020.12.
        /// </summary>
        private static readonly VersionInfo HistoryVersionR202012 = new VersionInfo(HistoryKey, 2, 0, 201, 2);

        /// <summary>
        /// The version prior to the release of version 2030.10.
        /// </summary>
        private static readonly VersionInfo HistoryVersionR203010 = new VersionInfo(HistoryKey, 2, 0, 301, 0);

        /// <summary>
        /// The version prior to the release of version 2030.20.
        /// </summary>
        private static readonly VersionInfo HistoryVersionR203020 = new VersionInfo(HistoryKey, 2, 0, 302, 0);

        /// <summary>
        /// The current version of <see cref="History"/>.
        /// </summary>
        private static readonly VersionInfo HistoryVersion = HistoryVersionR203020;

        /// <summary>
        /// The version of a brand new <see cref="TypeData"/>.
        /// </summary>
        private static readonly VersionInfo TypeDataVersionInitial = new VersionInfo(TypeDataKey, 0, 3, 0, 0);

        /// <summary>
        /// Service to manage transactions.
        /// </summary>
        private readonly ILockTransactionScopeFactory _transactionService;

        /// <summary>
        /// Initializes a new instance of the <see cref="DaVinciDatabase"/> class.
        /// </summary>
        /// <param name="transactionService">The transaction service.</param>
        /// <param name="databaseFileName">The DaVinci database file name.</param>
        /// <param name="historyFileName">The history database file name.</param>
        /// <param name="typeDataFileName">The type data database file name.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="transactionService"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="databaseFileName"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="historyFileName"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="typeDataFileName"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="databaseFileName"/> is <see cref="string.Empty"/>.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="historyFileName"/> is <see cref="string.Empty"/>.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="typeDataFileName"/> is <see cref="string.Empty"/>.
        /// </exception>
        public DaVinciDatabase(
            ILockTransactionScopeFactory transactionService,
            string databaseFileName,
            string historyFileName,
            string typeDataFileName)
            : base(transactionService, GetConnectionString(ParameterHelper.ThrowIfNullOrEmpty(databaseFileName, "databaseFileName")), CommonVersion)
        {
            // The base constructor has already run with the validated database file name. This
            // check still throws for a null transaction service, but only after the base
            // constructor has used it.
            this._transactionService = ParameterHelper.ThrowIfNull(transactionService, "transactionService");

            // Every data access layer receives the same CommonVersion, the version this code
            // expects the common database to have.
            this.TypeDataDal = new TypeDataDal(this, CommonVersion);
            this.SettingDal = new SettingDal(this, CommonVersion);
            this.UserManagementDal = new UserManagementDal(this, CommonVersion);
            this.MethodDal = new MethodDal(this, CommonVersion);
            this.QualityManagementDal = new QualityManagementDal(this, CommonVersion);
            this.PeripheralDal = new PeripheralDal(this, CommonVersion);
            this.ServiceDal = new ServiceDal(this, CommonVersion);

            // The database file name is validated a second time here, because the base call only
            // used the value to build the connection string.
            this.DatabaseFileName = ParameterHelper.ThrowIfNullOrEmpty(databaseFileName, "databaseFileName");
            this.HistoryFileName = ParameterHelper.ThrowIfNullOrEmpty(historyFileName, "historyFileName");
            this.TypeDataFileName = ParameterHelper.ThrowIfNullOrEmpty(typeDataFileName, "typeDataFileName");

            // The constructor opens the connection and attaches History and TypeData immediately.
            // Files should already be verified by CheckAndMigrateDatabase.
            this.Reopen();
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="DaVinciDatabase"/> and <see cref="History"/> and
        /// <see cref="TypeData"/> are new or initialized.
        /// </summary>
        /// <value><c>True</c> when the databases are new; <c>false</c> otherwise.</value>
        public static bool IsNew { get; private set; }

        /// <summary>
        /// The size of the <see cref="DaVinciDatabase"/> file and and the size of the
        /// <see cref="History"/> file and the size of the <see cref="TypeData"/> in bytes.
        /// </summary>
        /// <value>The combined file size in bytes.</value>
        public long FileSizeInBytes
        {
            get
            {
                // Checked arithmetic throws OverflowException rather than wrapping if the sum
                // exceeds long.MaxValue. A missing file adds 0.
                return checked(GetFileSize(this.DatabaseFileName) + GetFileSize(this.HistoryFileName) + GetFileSize(this.TypeDataFileName));
            }
        }

        #region dals

        /// <summary>
        /// Gets the type data data access layer.
        /// </summary>
        /// <value>The type data data access layer.</value>
        public TypeDataDal TypeDataDal { get; private set; }

        /// <summary>
        /// Gets the setting data access layer.
        /// </summary>
        /// <value>The setting data access layer.</value>
        public ISettingDal SettingDal { get; private set; }

        /// <summary>
        /// Gets the user management data access layer.
        /// </summary>
        /// <value>The user management data access layer.</value>
        public UserManagementDal UserManagementDal { get; private set; }

        /// <summary>
        /// Gets the method data access layer.
        /// </summary>
        /// <value>The method data access layer.</value>
        public IMethodDal MethodDal { get; private set; }

        /// <summary>
        /// Gets the quality management data access layer.
        /// </summary>
        /// <value>The quality management data access layer.</value>
        public IQualityManagementDal QualityManagementDal { get; private set; }

        /// <summary>
        /// Gets the peripheral data access layer.
        /// </summary>
        /// <value>The peripheral data access layer.</value>
        public PeripheralDal PeripheralDal { get; private set; }

        /// <summary>
        /// Gets the service data access layer.
        /// </summary>
        /// <value>The service data access layer.</value>
        public ServiceDal ServiceDal { get; private set; }

        #endregion

        #region properties

        private string DatabaseFileName { get; set; }

        private string HistoryFileName { get; set; }

        private string TypeDataFileName { get; set; }

        #endregion

        #region methods

        /// <summary>
        /// Reopens this <see cref="DaVinciDatabase"/> file.
        /// </summary>
        public void Reopen()
        {
            // A connection that is still open is closed first, so Open starts from a clean state
            // and earlier attachments are dropped.
            if (this.Connection != null && this.Connection.State != ConnectionState.Closed)
            {
                this.Close();
            }

            this.Open();

            // The attach must follow Open, because ATTACH runs on the live connection. Queries
            // refer to these aliases. A missing or empty path is skipped silently, leaving that
            // alias unavailable.
            AttachDatabase(this.Connection, this.HistoryFileName, "History");
            AttachDatabase(this.Connection, this.TypeDataFileName, "TypeData");
        }

        /// <summary>
        /// Checks all the <see cref="DaVinciDatabase"/> and <see cref="History"/> and <see cref="TypeData"/> for their
        /// versions. If any database is outdated, reset or the versions are invalid, it will be recreated with its new
        /// version and a set of default values. All migration steps will also be executed.
        /// </summary>
        public static void CheckAndMigrateDatabase(
            ITransactionService transactionService,
            string databaseFileName,
            string historyFileName,
            string typeDataFileName,
            IFileSystem fileSystem)
        {
            // Check databases for their version, if version is lower than current, migrate the database
            // If the version is invalid or does not exist (-> new database), execute initial script.

            ParameterHelper.ThrowIfNullOrEmpty(databaseFileName, "databaseFileName");
            ParameterHelper.ThrowIfNullOrEmpty(historyFileName, "historyFileName");
            ParameterHelper.ThrowIfNullOrEmpty(typeDataFileName, "typeDataFileName");
            ParameterHelper.ThrowIfNull(fileSystem, "fileSystem");

            // Get a list of migration steps to upgrade the common database and the history database.
            List<DatabaseMigrationStep> migrationsCommon = GetCommonMigrationSteps();
            // This reads the history version from the catalog path, so it touches disk before the
            // checks below.
            List<DatabaseMigrationStep> migrationsHistory = GetHistoryMigrationSteps(transactionService, fileSystem);

            // This is read before VerifyDatabase so the post-migration script still sees the
            // version that existed before any reset.
            VersionInfo currentCommonVersion = GetVersion(transactionService, databaseFileName, CommonKey, fileSystem);

            // The database is reset if its version is neither the initial version nor a version reached by any migration step.
            bool reset = (currentCommonVersion != CommonVersionInitial)
                         && migrationsCommon.All(step => step.ProductVersion != currentCommonVersion);

            IsNew = VerifyDatabase(
                    transactionService,
                    databaseFileName,
                    reset,
                    "DaVinci.Database.Initial.sql",
                    CommonVersionInitial,
                    fileSystem);

            VersionInfo currentHistoryVersion = GetVersion(transactionService, historyFileName, HistoryKey, fileSystem);
            bool resetHistory = HistoryVersion > currentHistoryVersion && HistoryVersionInitial != currentHistoryVersion
                                && migrationsHistory.All(step => step.ProductVersion != currentHistoryVersion);

            // The history file is reset or created independently of the common file's result.
            VerifyDatabase(
                    transactionService,
                    historyFileName,
                    resetHistory,
                    "History.Database.Initial.sql",
                    HistoryVersionInitial,
                    fileSystem);

            // Upgrade not required for the TypeData. This one will be updated up-front via DatabaseExchange.
            // Therefore, just check that a valid version exists.
            VerifyDatabase(transactionService, typeDataFileName, false, "TypeData.Database.Initial.sql", TypeDataVersionInitial, fileSystem);

            // Post upgrade migration. This simulates a meta "migration step", which will be executed every time the database is upgraded
            // because of a version change. This can be used e.g. to re-add unsupported database objects (triggers, views, ..) that will
            // otherwise be overwritten/lost on version upgrades that require unsupported ALTER commands (indices, columns, constraints, ..).
            var postMigrationScript = new ResourceMigrationScript(
                    "DaVinci.PostMigration.sql",
                    DatabaseScriptResourceAssembly,
                    currentCommonVersion,
                    CommonVersion);

            // Only the common database gets the post-migration script. History is migrated with
            // its own steps alone.
            MigrateDatabase(transactionService, databaseFileName, migrationsCommon, postMigrationScript);
            MigrateDatabase(transactionService, historyFileName, migrationsHistory, null);
        }

        public void BackupDatabase(string backupDirectory, bool includeHistoryInBackup, bool includeTypeDataInBackup, IFileSystem fileSystem)
        {
            Log.DebugFormat("Start BackupDatabase to {0}", backupDirectory);

            DirectoryHelper.CreateDirectory(backupDirectory);

            string backupDatabaseFilePath = CreateBackupFileAbsolutePath(backupDirectory, this.DatabaseFileName);
            string backupHistoryFilePath = CreateBackupFileAbsolutePath(backupDirectory, this.HistoryFileName);
            string backupTypeDataFilePath = CreateBackupFileAbsolutePath(backupDirectory, this.TypeDataFileName);

            // The backup files go through the same verify-and-migrate path first, so they exist
            // with the current schema before the copy.
            CheckAndMigrateDatabase(this._transactionService, backupDatabaseFilePath, backupHistoryFilePath, backupTypeDataFilePath, fileSystem);

            var stopwatch = new Stopwatch();

            // The connection built from the backup path is named source, and the one built from
            // the live file is named destination. The direction of the copy depends on
            // BackupDatabase.
            using (var sourceConnection = new DatabaseConnection(this._transactionService, GetConnectionString(backupDatabaseFilePath)))
            using (var destinationConnection = new DatabaseConnection(this._transactionService, GetConnectionString(this.DatabaseFileName)))
            {
                sourceConnection.Open();
                destinationConnection.Open();

                // Both connections attach the same alias so the matching schemas line up during
                // the copy.
                if (includeHistoryInBackup)
                {
                    AttachAdditionalDatabase(sourceConnection, backupHistoryFilePath, "History");
                    AttachAdditionalDatabase(destinationConnection, this.HistoryFileName, "History");
                }

                if (includeTypeDataInBackup)
                {
                    AttachAdditionalDatabase(sourceConnection, backupTypeDataFilePath, "TypeData");
                    AttachAdditionalDatabase(destinationConnection, this.TypeDataFileName, "TypeData");
                }

                stopwatch.Start();
                destinationConnection.BackupDatabase(sourceConnection);
                stopwatch.Stop();
            }

            // The elapsed time is converted from milliseconds to seconds; for example, 2500 ms is
            // logged as 2.5.
            Log.DebugFormat("Backup database done in {0} seconds.", stopwatch.ElapsedMilliseconds / 1000.0);
        }

        private static string CreateBackupFileAbsolutePath(string backupDirectory, string databaseFileAbsolutePath)
        {
            // Each file gets its own subfolder named after it. For example, History.db under a
            // backup directory becomes backup\History\History.db. A path with no file name throws.
            string directoryPath = Path.Combine(backupDirectory, ParameterHelper.ThrowIfNullOrEmpty(Path.GetFileNameWithoutExtension(databaseFileAbsolutePath), "databaseFileAbsolutePath"));
            return Path.Combine(directoryPath, ParameterHelper.ThrowIfNullOrEmpty(Path.GetFileName(databaseFileAbsolutePath), "databaseFileAbsolutePath"));
        }

        private static void AttachAdditionalDatabase(DatabaseConnection connection, string file, string alias)
        {
            AttachDatabase(connection, file, alias);
        }

        /// <summary>
        /// Gets the connection string which is used to access the database at the specified file path.
        /// </summary>
        /// <param name="databaseFilePath">The database file path.</param>
        /// <returns>The connection string to be used to access the database at the specified file path.</returns>
        private static string GetConnectionString(string databaseFilePath)
        {
            string connectionString = string.Format(
                    CultureInfo.InvariantCulture,
                    "Data Source={0} ;Cache Size=125; Page Size=4096;Foreign Keys=True;Journal Mode=Persist;DateTimeKind=Utc",
                    ParameterHelper.ThrowIfNullOrEmpty(databaseFilePath, "databaseFilePath"));

            connectionString = connectionString.Replace("Foreign Keys=False", "Foreign Keys=True");
            return connectionString;
        }

        /// <summary>
        /// Migrates the database to the version which is used by the current executable. The database migration
        /// is done in separate steps.
        /// </summary>
        /// <param name="transactionService">
        /// The service to handle transactions.
        /// </param>
        /// <param name="databaseFileName">
        /// Name of the database file.
        /// </param>
        /// <param name="steps">
        /// The list of database migration steps , each of them representing the process of migrating the
        /// database from an old version to the next newer version.
        /// </param>
        /// <param name="postMigrationScript">
        /// A script which is to be executed
        /// after all migration steps have been completed. This can be used e.g. for drop/create of DB
        /// schema objects which require explicit re-generation (like triggers or views). May be
        /// <see langword="null"/>.
        /// </param>
        private static void MigrateDatabase(
                ITransactionService transactionService,
                string databaseFileName,
                IList<DatabaseMigrationStep> steps,
                ResourceMigrationScript postMigrationScript
            )
        {
            // A separate connection is used, which is opened and closed here, apart from the
            // instance connection.
            using (var stepDatabase = Spectra.Database.SQLiteDatabase.CreateInstance(transactionService, Spectra.Database.SQLiteDatabase.BuildConnectionString(databaseFileName)))
            {
                stepDatabase.Open();

                Log.Debug("Starting database migration.");
                stepDatabase.Migrate(steps);

                if (postMigrationScript != null
                    && postMigrationScript.CurrentVersion != postMigrationScript.TargetVersion)
                {
                    // The version in the database differs from the default values which are used in the binaries,
                    // so the migration is executed.
                    stepDatabase.ExecuteScript(postMigrationScript.Script);
                }

                Log.Debug("Database migration finished.");

                stepDatabase.Close();
            }
        }

        private static void AttachDatabase(DatabaseConnection connection, string additionalFile, string alias)
        {
            // A null or empty path, or a file that does not exist, is skipped without error.
            if (!string.IsNullOrEmpty(additionalFile))
            {
                var dbFileInfo = new FileInfo(additionalFile);

                if (dbFileInfo.Exists)
                {
                    using (IDbCommand attachCommand = connection.CreateCommand())
                    {
                        // Single quotes in the path are doubled so it stays a valid SQL string
                        // literal. The alias is inserted as given, and every caller shown passes a
                        // constant.
                        attachCommand.CommandText = string.Format(
                                CultureInfo.InvariantCulture,
                                "ATTACH DATABASE '{0}' AS '{1}'",
                                dbFileInfo.FullName.Replace("'", "''"),
                                alias);
                        attachCommand.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// Gets the assembly containing the embedded initial and migration SQL scripts.
        /// </summary>
        /// <value>The assembly containing the embedded initial and migration SQL scripts.</value>
        private static Assembly DatabaseScriptResourceAssembly
        {
            get
            {
                return typeof(DaVinciDatabase).Assembly;
            }
        }

        private static bool CreateIfNotExisting(ITransactionService transactionService, string databaseFileName, string scriptName, VersionInfo version, IFileSystem fileSystem)
        {
            if (!fileSystem.File.Exists(databaseFileName))
            {
                // GetDirectoryName returns null for a root path, so the catalog's persistence
                // directory is used instead.
                string directoryPath = Path.GetDirectoryName(databaseFileName) ?? fileSystem.Catalog.CurrentPersistenceDirectory;
                if (!fileSystem.Directory.Exists(directoryPath))
                {
                    Log.DebugFormat(CultureInfo.InvariantCulture, "Creating database directory ({0})!", directoryPath);
                    DirectoryHelper.CreateDirectory(directoryPath);
                }

                // The same version is passed as both start and target because this script creates
                // the file rather than migrating it.
                var initialScript = new ResourceMigrationScript(scriptName, DatabaseScriptResourceAssembly, version, version);

                Spectra.Database.SQLiteDatabase.CreateEmptyDatabase(transactionService, Spectra.Database.SQLiteDatabase.BuildConnectionString(databaseFileName), initialScript.Script);

                VersionInfo newVersion = GetVersion(transactionService, databaseFileName, version.VersionedObject, fileSystem);
                if (version != newVersion)
                {
                    // If the creation script leaves a version other than the expected one, a
                    // single comment-only step is run, going from the version the script left to
                    // the creation version. This lets Migrate bring the stored version to the
                    // expected one without changing the schema.
                    MigrateDatabase(transactionService, databaseFileName, new[] { new DatabaseMigrationStep(version, new[] { new DatabaseMigrationScript("--", newVersion, version) }) }, null);
                }

                return true;
            }

            return false;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static bool VerifyDatabase(ITransactionService transactionService, string databaseFileName, bool doReset, string creationScriptName, VersionInfo creationVersion, IFileSystem fileSystem)
        {
            if (fileSystem.File.Exists(databaseFileName))
            {
                bool delete = doReset;
                if (delete)
                {
                    Log.WarnFormat(CultureInfo.InvariantCulture, "Forced reset of database '{0}'; file will be recreated!", databaseFileName);
                }
                else
                {
                    string connectionString = Spectra.Database.SQLiteDatabase.BuildConnectionString(databaseFileName);
                    using (var database = Spectra.Database.SQLiteDatabase.CreateInstance(transactionService, connectionString))
                    {
                        try
                        {
                            database.Open();
                            // Only the presence of the VersionInfo table is checked here. Its
                            // contents are read by GetVersion, which CheckAndMigrateDatabase calls
                            // before this method.
                            object result = database.ExecuteScalar("SELECT [sql] FROM [sqlite_master] WHERE [tbl_name] = 'VersionInfo' LIMIT (1)");
                            if (result == null)
                            {
                                Log.WarnFormat(
                                        CultureInfo.InvariantCulture,
                                        "Database '{0}' does not contain 'VersionInfo' table; file will be recreated!",
                                        databaseFileName);
                                delete = true;
                            }

                            // A failure while logging versions is caught inside LogVersions, so it
                            // never marks the file for deletion.
                            LogVersions(databaseFileName, database, fileSystem);
                            database.Close();
                        }
                        catch (Exception ex) when (!IsLockedOrUnreadable(ex))
                        {
                            // Any other failure while opening or querying is treated as damage. The
                            // file is deleted below and rebuilt from the creation script, so its data
                            // is lost.
                            Log.WarnFormat(CultureInfo.InvariantCulture, "Database error detected ({0}, {1}); file will be recreated!", databaseFileName, ex.Message);
                            delete = true;
                        }
                    }
                }

                // Deletion happens only inside the exists branch. CreateIfNotExisting then
                // recreates the file and returns true, which is how a reset counts as new.
                if (delete)
                {
                    fileSystem.File.Delete(databaseFileName);
                }
            }

            // Returns true only when the file was missing or deleted and has now been created from
            // the script.
            return CreateIfNotExisting(transactionService, databaseFileName, creationScriptName, creationVersion, fileSystem);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static void LogVersions(string databaseFileName, Spectra.Database.SQLiteDatabase database, IFileSystem fileSystem)
        {
            string fileWithoutExtension = fileSystem.File.GetFileNameWithoutExtension(databaseFileName);
            try
            {
                // Failures here are only logged, so an unreadable version list never stops
                // verification.
                foreach (VersionInfo version in database.SystemDal.VersionInfoList)
                {
                    Log.InfoFormat("Database Version '{0}': '{1}'={2}", fileWithoutExtension, version.VersionedObject, version.VersionNumber);
                }
            }
            catch (Exception ex)
            {
                Log.Warn("Unable to retrieve DB version infos for " + fileWithoutExtension, ex);
            }
        }

        private static List<DatabaseMigrationStep> GetCommonMigrationSteps()
        {
            var migration0200010 = new ResourceMigrationScript(
                    "DaVinci.Rel.02_00_01_00.sql",
                    DatabaseScriptResourceAssembly,
                    CommonVersionInitial,
                    CommonVersionR2010);

            var migration0202012 = new ResourceMigrationScript(
                    "DaVinci.Rel.02_00_201_02.sql",
                    DatabaseScriptResourceAssembly,
                    CommonVersionR2010,
                    CommonVersionR202012);

            var migration020204 = new ResourceMigrationScript(
                    "DaVinci.Rel.02_00_204_00.sql",
                    DatabaseScriptResourceAssembly,
                    CommonVersionR202012,
                    CommonVersionR202040);

            var migration0203010 = new ResourceMigrationScript(
                    "DaVinci.Rel.02_00_301_00.sql",
                    DatabaseScriptResourceAssembly,
                    CommonVersionR202040,
                    CommonVersionR203010);

            var migration0203020 = new ResourceMigrationScript(
                    "DaVinci.Rel.02_00_302_00.sql",
                    DatabaseScriptResourceAssembly,
                    CommonVersionR203010,
                    CommonVersionR203020);

            // 2040
            var migration020401 = new ResourceMigrationScript(
                    "DaVinci.Rel.02_00_401_00.sql",
                    DatabaseScriptResourceAssembly,
                    CommonVersionR203020,
                    CommonVersionR204010);
            

            // 2050
            var migration020501 = new ResourceMigrationScript(
                    "DaVinci.Rel.02_00_501_00.sql",
                    DatabaseScriptResourceAssembly,
                    CommonVersionR204010,
                    CommonVersionR205010);

            // calculate migrations from current version of DB to latest version
            // important: never omit any of these, or the upgrade might fail!
            var list = new List<DatabaseMigrationStep>();
            // The steps form a chain in which each script starts at the previous step's target,
            // from CommonVersionInitial to CommonVersion. Any stored version that is not in this
            // chain, apart from the initial one, causes a reset in CheckAndMigrateDatabase.
            list.Add(new DatabaseMigrationStep(CommonVersionR2010, new[] { migration0200010 }));
            list.Add(new DatabaseMigrationStep(CommonVersionR202012, new[] { migration0202012 }));
            list.Add(new DatabaseMigrationStep(CommonVersionR202040, new[] { migration020204 }));
            list.Add(new DatabaseMigrationStep(CommonVersionR203010, new[] { migration0203010 }));
            list.Add(new DatabaseMigrationStep(CommonVersionR203020, new[] { migration0203020 }));
            list.Add(new DatabaseMigrationStep(CommonVersionR204010, new[] { migration020401}));
            list.Add(new DatabaseMigrationStep(CommonVersionR205010, new[] { migration020501}));
            return list;
        }

        private static List<DatabaseMigrationStep> GetHistoryMigrationSteps(ITransactionService transactionService, IFileSystem fileSystem)
        {
            var migration01 = new ResourceMigrationScript(
                    "History.Rel.02_00_01_00.sql",
                    DatabaseScriptResourceAssembly,
                    HistoryVersionInitial,
                    HistoryVersionR2010);

            var migration02 = new ResourceMigrationScript(
                    "History.Rel.02_00_201_02.sql",
                    DatabaseScriptResourceAssembly,
                    HistoryVersionR2010,
                    HistoryVersionR202012);

            var migration03 = new ResourceMigrationScript(
                    "History.Rel.02_00_301_00.sql",
                    DatabaseScriptResourceAssembly,
                    HistoryVersionR202012,
                    HistoryVersionR203010);

            var migration04 = new ResourceMigrationScript(
                    "History.Rel.02_00_302_00.sql",
                    DatabaseScriptResourceAssembly,
                    HistoryVersionR203010,
                    HistoryVersionR203020);

            var list = new List<DatabaseMigrationStep>();
            list.Add(new DatabaseMigrationStep(HistoryVersionR2010, new[] { migration01 }));
            list.Add(new DatabaseMigrationStep(HistoryVersionR202012, new[] { migration02 }));
            list.Add(new DatabaseMigrationStep(HistoryVersionR203010, new[] { migration03 }));
            list.Add(new DatabaseMigrationStep(HistoryVersionR203020, new[] { migration04 }));

            VersionInfo currentVersion = GetVersion(transactionService, fileSystem.Catalog.HistoryDatabaseFilePath, HistoryKey, fileSystem);
            // When the history file is newer than any version this code knows, a no-op step ending
            // at that version is appended. Without it, no step would reach the stored version. The
            // version is read from the catalog's history path, not from a parameter of
            // CheckAndMigrateDatabase.
            if (HistoryVersion < currentVersion)
            {
                list.Add(
                        new DatabaseMigrationStep(
                                currentVersion,
                                new[] { new DatabaseMigrationScript("-- do nothing", HistoryVersion, currentVersion) }));
            }

            return list;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static VersionInfo GetVersion(ITransactionService transactionService, string file, string key, IFileSystem fileSystem)
        {
            var defaultVersion = new VersionInfo(key, 0, 0, 0, 0);

            if (!fileSystem.File.Exists(file))
            {
                return defaultVersion;
            }

            try
            {
                using (var database = Spectra.Database.SQLiteDatabase.CreateInstance(transactionService, Spectra.Database.SQLiteDatabase.BuildConnectionString(file)))
                {
                    database.Open();
                    VersionInfo version = database.SystemDal.GetObjectVersion(key) ?? defaultVersion;
                    database.Close();

                    return version;
                }
            }
            catch (Exception ex) when (!IsLockedOrUnreadable(ex))
            {
            }

            return defaultVersion;
        }

        private static bool IsLockedOrUnreadable(Exception ex)
        {
            // A file held locked by another connection, or one that cannot be opened, is not damaged:
            // its error is passed on rather than counting as version 0 or damage, which deletes the file.
            var sqliteException = ex.GetBaseException() as System.Data.SQLite.SQLiteException;
            return sqliteException != null
                   && (sqliteException.ResultCode == System.Data.SQLite.SQLiteErrorCode.Busy
                       || sqliteException.ResultCode == System.Data.SQLite.SQLiteErrorCode.Locked
                       || sqliteException.ResultCode == System.Data.SQLite.SQLiteErrorCode.CantOpen);
        }

        private static long GetFileSize(string absoluteFilePath)
        {
            var fileInfo = new FileInfo(absoluteFilePath);
            // A missing file counts as zero bytes instead of throwing.
            return fileInfo.Exists ? fileInfo.Length : 0;
        }

        #endregion
    }
}
