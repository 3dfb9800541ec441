/*
 * Exports the chosen configuration areas into one archive file. Export builds the target and
 * temporary file names on the calling thread, then passes the work to the base Execute. That work
 * marks the chosen areas in the live system settings and saves them, then backs the database up
 * into a temporary directory. It then writes metadata into that copy and purges data from it, zips
 * it, rewrites the archive through FileService and moves it to the export directory. The cancel
 * token is checked after each step. The temporary directory is deleted in a finally block, and on
 * success one audit entry is written per area.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer.Export
{
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.FileSystem;
    using PRIRONOR.DaVinci.Base.ZipStrategy;
    using PRIRONOR.DaVinci.BusinessLogic.Communication.Enums;
    using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater;
    using PRIRONOR.DaVinci.BusinessLogic.Settings;
    using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
    using PRIRONOR.DaVinci.Database;
    using PRIRONOR.DaVinci.Devices;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Transactions;

    using PRIRONOR.DaVinci.BusinessLogic.Communication.FileServer;
    using PRIRONOR.DaVinci.BusinessLogic.Communication.FileService;
    using MethodStatus = PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.MethodStatus;

    internal class Exporter : ImporterExporterBase
    {
        #region Fields

        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(Exporter));

        /// <summary>
        /// Maps an area to the audit trail action text. Only four areas are present, and an indexer
        /// lookup with any other area, such as TestWeights, throws KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<ConfigurationArea, string> ConfigurationAuditTrailActionMap =
            new Dictionary<ConfigurationArea, string>
            {
                { ConfigurationArea.BalanceSettings,     "{CommunicationAuditTrailActionExportSystemsettings}" },
                { ConfigurationArea.UserManagementSettings, "{CommunicationAuditTrailActionExportUserManagement}" },
                { ConfigurationArea.MethodSettings,      "{CommunicationAuditTrailActionExportMethods}" },
                { ConfigurationArea.TestSettings,        "{CommunicationAuditTrailActionExportRoutineTests}" }
            };

        /// <summary>
        /// Replaced on each export by AddAreasToExport, then read by SetExportSettings and
        /// CreateAuditTrail.
        /// </summary>
        private readonly List<ConfigurationArea> _configurationAreasToExport;
        private readonly IAuditTrailService _auditTrailService;

        private readonly IDaVinciDatabase _daVinciDatabase;
        /// <summary>
        /// Opens a database from its database, history and type-data file paths.
        /// DoTransactionedActionOnExportDb uses it to open the backup copy in the temporary
        /// directory.
        /// </summary>
        private readonly Factory<string, string, string, IDaVinciDatabase> _createDaVinciDatabase;
        private readonly IFileSystem _fileSystem;
        private readonly ILockTransactionScopeFactory _lockTransactionScopeFactory;
        private readonly Factory<string, NetworkCredential, INetworkConnection> _createNetworkConnection;
        private readonly IProductSoftwareInfo _productSoftwareInfo;

        private readonly IZipFileService _zipFileService;
        /// <summary>
        /// Not checked for null. It goes into the export file name and into the export metadata.
        /// </summary>
        private readonly string _bridgeSerialNumber;

        #endregion Fields

        public Exporter(
            IAuditTrailService auditTrailService,
            IDaVinciDatabase daVinciDatabase,
            Factory<string, string, string, IDaVinciDatabase> createDaVinciDatabase,
            IFileSystem fileSystem,
            ILockTransactionScopeFactory lockTransactionScopeFactory,
            Factory<string, NetworkCredential, INetworkConnection> createNetworkConnection,
            IProductSoftwareInfo productSoftwareInfo,
            IWorker worker,
            IZipFileService zipFileService, 
            string bridgeSerialNumber)
            : base(worker)
        {
            _auditTrailService = ParameterHelper.ThrowIfNull(auditTrailService, "auditTrailService");
            _daVinciDatabase = ParameterHelper.ThrowIfNull(daVinciDatabase, "daVinciDatabase");
            _createDaVinciDatabase = ParameterHelper.ThrowIfNull(createDaVinciDatabase, "createDaVinciDatabase");
            _fileSystem = ParameterHelper.ThrowIfNull(fileSystem, "fileSystem");
            _lockTransactionScopeFactory = ParameterHelper.ThrowIfNull(lockTransactionScopeFactory, "lockTransactionScopeFactory");
            _createNetworkConnection = ParameterHelper.ThrowIfNull(createNetworkConnection, "createNetworkConnection");
            _productSoftwareInfo = ParameterHelper.ThrowIfNull(productSoftwareInfo, "productSoftwareInfo");
            _zipFileService = ParameterHelper.ThrowIfNull(zipFileService, "zipFileService");
            _bridgeSerialNumber = bridgeSerialNumber;

            _configurationAreasToExport = new List<ConfigurationArea>();
        }

        #region Properties

        /// <summary>
        /// Must be assigned before Export, because GenerateFileNames calls it straight away. It is
        /// also used to encode the archive and to move it.
        /// </summary>
        public IFileService FileService { get; set; }

        private static string TempDirectoryPath
        {
            get { return TransferHelper.ExportTempDirectoryPath; }
        }

        /// <summary>
        /// Must be assigned before Export. It is used to build the target path, and the directory
        /// is created on demand.
        /// </summary>
        public string ExportDirectoryAbsolutePath { get; set; }

        #region Temporary Paths

        /// <summary>
        /// Passed through GetUniqueFileName at three points: when it is generated, in
        /// PrepareExportPath and just before the move. Export returns the value it reads once
        /// Execute returns.
        /// </summary>
        private string ExportFileFullName { get; set; }

        private FileServiceType FileServiceType { get; set; }
        private NetworkCredential Credentials { get; set; }

        /// <summary>
        /// Lies in the root of the temporary directory, so PackageDbFiles never adds the archive to
        /// itself. It is deleted along with the directory.
        /// </summary>
        private string TemporaryExportFileFullName { get; set; }

        #endregion

        /// <summary>
        /// These three paths name the backup files inside the temporary directory. Any step that
        /// opens the export database must run after CreateDbBackup.
        /// </summary>
        private static string DatabaseAbsoluteFilePath
        {
            get { return Path.Combine(TempDirectoryPath, DaVinciDBFilePaths.DatabaseFileName); }
        }

        private static string HistoryAbsoluteFilePath
        {
            get { return Path.Combine(TempDirectoryPath, DaVinciDBFilePaths.HistoryFileName); }
        }

        private static string TypeDataAbsoluteFilePath
        {
            get { return Path.Combine(TempDirectoryPath, DaVinciDBFilePaths.TypeDataFileName); }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Checks the callback and builds the file names synchronously, then hands the export to
        /// Execute. A null or empty area list fails only inside the executed action, where
        /// AddAreasToExport or CheckAreas throws.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public string Export(IEnumerable<ConfigurationArea> areasToExport, FileServiceType fileServiceType,
                             NetworkCredential credentials,
                             OnEndNotification onEndExportConfiguration)
        {
            ParameterHelper.ThrowIfNull(onEndExportConfiguration, "completionCallback");

            GenerateFileNames();

            Execute(() => ExportSpecifiedAreas(areasToExport, fileServiceType, credentials),
                    true,
                    onEndExportConfiguration);

            return ExportFileFullName;
        }

        /// <summary>
        /// Stores the service type and credentials in properties because
        /// MoveExportFileToExportDirectory reads them much later in the pipeline.
        /// </summary>
        private void ExportSpecifiedAreas(IEnumerable<ConfigurationArea> areasToExport, FileServiceType fileServiceType,
                                          NetworkCredential credentials)
        {
            if (CurrentCancelToken.IsCancelRequested)
            {
                return;
            }

            AddAreasToExport(areasToExport);

            FileServiceType = fileServiceType;
            Credentials = credentials;

            ExportConfiguration();
        }

        /// <summary>
        /// Called by the base class when the export fails. It writes one generic entry with no
        /// area, whereas the success path writes one entry per area.
        /// </summary>
        protected override void CreateFailureAuditTrail()
        {
            var auditTrailEntryData = new AuditTrailEntry(
                "{CommunicationAuditTrailActionExportError}",
                ActionType.ConfigurationExport,
                string.Empty,
                string.Empty);

            _auditTrailService.AddEntry(auditTrailEntryData);
        }

        /// <summary>
        /// Builds a single name from the bridge serial number and uses it twice: once under the
        /// export directory, made unique there, and once under the temporary directory.
        /// </summary>
        private void GenerateFileNames()
        {
            var exportFileName = TransferHelper.CreateNewConfigurationExportFileName(_bridgeSerialNumber);

            ExportFileFullName =
                FileService.GetUniqueFileName(Path.Combine(ExportDirectoryAbsolutePath, exportFileName));

            TemporaryExportFileFullName = Path.Combine(TempDirectoryPath, exportFileName);
        }

        protected void AddAreasToExport(IEnumerable<ConfigurationArea> exportCategories)
        {
            // Copies a sequence that is not a list into a list, so CheckAreas and the loop below
            // do not enumerate it twice.
            var exportCategoriesList = exportCategories as IList<ConfigurationArea> ??
                                       exportCategories.ToList();

            CheckAreas(exportCategoriesList);

            // Clears the areas of the previous export. Duplicate areas are kept, so a duplicated
            // area produces duplicate audit entries.
            _configurationAreasToExport.Clear();

            foreach (var category in exportCategoriesList)
            {
                _configurationAreasToExport.Add(category);
            }
        }

        private static void CheckAreas(IEnumerable<ConfigurationArea> areasToExport)
        {
            if (!areasToExport.Any())
            {
                // An empty selection is rejected. It surfaces through Execute, because this runs
                // inside the executed action.
                throw new ArgumentOutOfRangeException("areasToExport");
            }
        }

        private void ExportConfiguration()
        {
            if (CurrentCancelToken.IsCancelRequested)
            {
                return;
            }

            // Creates the export directory, then makes the target name unique again in case a file
            // with that name appeared after GenerateFileNames.
            PrepareExportPath();

            CreateTemporaryExportDirectory();
            try
            {
                // The order matters. The selection flags are set and saved before the backup, so
                // the copy carries them. Metadata and purging change only that copy. Packaging
                // needs the backup files, and encoding rewrites the finished archive in place.
                Action[] actionBeforeDeleteTemporaryFiles =
                {
                    SetExportConfigurationAreaSelection,
                    PersistAllSystemSettings,
                    CreateDbBackup,
                    SetExportMetadata,
                    PurgeData,
                    PackageToExportFile,
                    EncodeExportFile
                };

                foreach (var action in actionBeforeDeleteTemporaryFiles)
                {
                    action();

                    // Stopping here leaves nothing in the export directory, and the finally block
                    // still removes the temporary files.
                    if (CurrentCancelToken.IsCancelRequested)
                    {
                        return;
                    }
                }

                MoveExportFileToExportDirectory();

                if (CurrentCancelToken.IsCancelRequested)
                {
                    // A cancel that arrives after the move deletes the moved file, ignoring
                    // file-system errors, and skips the audit entries.
                    Action removeExportFileAction = () => FileService.DeleteFile(ExportFileFullName);
                    CancelToken.IgnoreFileSystemErrors(removeExportFileAction);
                    return;
                }

                // Audit entries are written only when every step and the move have finished
                // without a cancel.
                CreateAuditTrail();
            }
            finally
            {
                // Runs after success, after a cancel and after an exception thrown inside the try
                // block.
                DeleteTemporaryFiles();
            }
        }

        private void PrepareExportPath()
        {
            _fileSystem.Directory.CreateDirectory(ExportDirectoryAbsolutePath);
            ExportFileFullName = FileService.GetUniqueFileName(ExportFileFullName);
        }

        private void SetExportMetadata()
        {
            // Opens the backup copy and writes all metadata in one locked transaction.
            DoTransactionedActionOnExportDb(exportDb =>
            {
                SetProductSoftwareMetadata(exportDb.SettingDal);
                SetAdditionalExportMetadata(exportDb.SettingDal);
                SetConfigurationFlags(exportDb.SettingDal);
            });
        }

        private void SetProductSoftwareMetadata(ISettingDal settingDal)
        {
            // This provider wraps the export copy's setting store, so the values go into the file
            // and not into the live settings.
            var systemSettingsProvider = new SystemSettingsProvider(settingDal, _fileSystem);

            systemSettingsProvider.SetProperty(
                "ExportProductSoftwareVersion",
                _productSoftwareInfo.Version);
        }

        private void SetAdditionalExportMetadata(ISettingDal settingDal)
        {
            var systemSettingsProvider = new SystemSettingsProvider(settingDal, _fileSystem);

            // Values are read from the live settings and copied into the export database.
            systemSettingsProvider.SetProperty(
                "ExportBalanceId",
                SystemSettings.Balance.BalanceId);

            systemSettingsProvider.SetProperty(
                "ExportHostName",
                SystemSettings.Communication.HostName);

            systemSettingsProvider.SetProperty(
                "ExportBluetoothId",
                SystemSettings.Communication.BluetoothId);

            systemSettingsProvider.SetProperty(
               "ExportAuditTrailEnabled",
               HistorySettings.General.AuditTrailEnabled);

            systemSettingsProvider.SetProperty(
               "ExportBridgeSerialNumber",
               _bridgeSerialNumber);

            systemSettingsProvider.SetProperty(
               "ExportIsXsrTerminal",
               TypeDataSettings.IsXsrTerminal);
        }

        private void SetConfigurationFlags(ISettingDal settingDal)
        {
            // The current automatic firmware update flag is written into the export copy.
            bool isAutomaticFirmwareUpdateDisabled =
                FirmwareUpdateFlagsCommon.IsAutomaticFirmwareUpdateDisabled;

            var systemSettingsProvider = new SystemSettingsProvider(settingDal, _fileSystem);

            systemSettingsProvider.SetProperty(
                "ExportIsAutomatFwUpdateDisabled",
                isAutomaticFirmwareUpdateDisabled);
        }

        private void SetExportConfigurationAreaSelection()
        {
            // Resetting and setting run in one lock transaction scope. Complete is skipped if
            // either step throws, so the scope is disposed without completing.
            using (var scope = _lockTransactionScopeFactory.CreateLockTransactionScope())
            {
                ResetAllExportSetting();

                SetExportSettings();

                scope.Complete();
            }
        }

        /// <summary>
        /// Clears every flag first, so areas left out of this export stay off. TestWeights falls
        /// through to the default branch and only logs, because its flag is cleared through the
        /// TestSettings case.
        /// </summary>
        private static void ResetAllExportSetting()
        {
            SetConfigurationArea(ConfigurationArea.BalanceSettings, false);
            SetConfigurationArea(ConfigurationArea.UserManagementSettings, false);
            SetConfigurationArea(ConfigurationArea.MethodSettings, false);
            SetConfigurationArea(ConfigurationArea.TestSettings, false);
            SetConfigurationArea(ConfigurationArea.TestWeights, false);
        }

        private void SetExportSettings()
        {
            foreach (var category in _configurationAreasToExport)
            {
                // An area the user lacks permission for keeps its flag false from the reset.
                if (TransferHelper.HasUserImportExportPermissions(category))
                {
                    SetConfigurationArea(category, true);
                }
            }
        }

        private static void SetConfigurationArea(ConfigurationArea configurationArea, bool settingValue)
        {
            switch (configurationArea)
            {
                case ConfigurationArea.BalanceSettings:
                    SystemSettings.Transfer.ExportBalanceSettings = settingValue;
                    break;

                case ConfigurationArea.UserManagementSettings:
                    SystemSettings.Transfer.ExportUserManagementSettings = settingValue;
                    break;

                case ConfigurationArea.MethodSettings:
                    SystemSettings.Transfer.ExportMethodSettings = settingValue;
                    break;

                // Test settings and test weight settings are exported together under a single
                // area.
                case ConfigurationArea.TestSettings:
                    SystemSettings.Transfer.ExportTestSettings = settingValue;
                    SystemSettings.Transfer.ExportTestWeightSettings = settingValue;
                    break;

                default:
                    Log.Info("No valid configuration area provided (" + configurationArea + ").");
                    break;
            }
        }

        private static void PersistAllSystemSettings()
        {
            // Saves the flags just set into the live database, so that CreateDbBackup, which runs
            // next, copies them.
            SystemSettings.PersistAll();
        }

        private void CreateDbBackup()
        {
            _daVinciDatabase.BackupDatabase(TempDirectoryPath, false, true, _fileSystem);
        }

        private void CreateAuditTrail()
        {
            foreach (var configurationArea in _configurationAreasToExport)
            {
                var auditTrailEntryData = CreateAuditTrailEntry(configurationArea);
                _auditTrailService.AddEntry(auditTrailEntryData);
            }
        }

        private static AuditTrailEntry CreateAuditTrailEntry(ConfigurationArea configurationArea)
        {
            // Any area missing from ConfigurationAuditTrailActionMap makes the lookup throw
            // KeyNotFoundException.
            return new AuditTrailEntry(ConfigurationAuditTrailActionMap[configurationArea],
                                       ActionType.ConfigurationExport, string.Empty, string.Empty);
        }

        private void PurgeData()
        {
            DoTransactionedActionOnExportDb(exportDatabase =>
            {
                // Removes tasks, batch statistics and historicized methods from the export copy
                // only; the live database is not touched.
                exportDatabase.MethodDal.DeleteAllTasks();
                exportDatabase.MethodDal.BatchStatisticRepository.Purge();
                PurgeHistoricizedMethods(exportDatabase.MethodDal);
            });
        }

        /// <summary>
        /// Opens the backup copy through the factory and runs the action inside a lock transaction.
        /// Complete is reached only if the action does not throw. The database is then closed, and
        /// it is disposed if it implements IDisposable, because the cast yields null otherwise and
        /// a null using is allowed.
        /// </summary>
        private void DoTransactionedActionOnExportDb(Action<IDaVinciDatabase> action)
        {
            var databaseOfConfigurationFile = _createDaVinciDatabase(DatabaseAbsoluteFilePath, HistoryAbsoluteFilePath, TypeDataAbsoluteFilePath);
            using (databaseOfConfigurationFile as IDisposable)
            {
                using (var scope = _lockTransactionScopeFactory.CreateLockTransactionScope())
                {
                    action(databaseOfConfigurationFile);
                    scope.Complete();
                }

                databaseOfConfigurationFile.Close();
            }
        }

        private static void PurgeHistoricizedMethods(IMethodDal methodDal)
        {
            DeleteMethodWithTasksByFilter(methodDal,
                entity => entity.Status == (Int16)MethodStatus.Historicized);
        }

        private static void DeleteMethodWithTasksByFilter(IMethodDal methodDal, Func<MethodEntity, bool> filter)
        {
            // The whole method repository is copied to a list and filtered in memory. Deleting
            // inside the loop therefore enumerates that copy, not the repository being changed.
            var methodEntityIds = (methodDal.MethodEntityRepository.ToList())
                                  .Where(filter)
                                  .Select(entity => (long)entity.EntityId);

            foreach (var methodEntityId in methodEntityIds)
            {
                methodDal.DeleteMethodWithTasksById(methodEntityId);
            }
        }

        private void CreateTemporaryExportDirectory()
        {
            _fileSystem.Directory.CreateDirectory(TempDirectoryPath);
        }

        private void DeleteTemporaryFiles()
        {
            // Deletes recursively. ExportConfiguration and ExecuteCleanup both call it.
            _fileSystem.Directory.Delete(TempDirectoryPath, true);
        }

        private void PackageToExportFile()
        {
            CreateArchive();
            PackageDbFiles();
        }

        private void CreateArchive()
        {
            // Creates an empty archive that PackageDbFiles then fills.
            _zipFileService.CreateZipArchive(TemporaryExportFileFullName, new List<string>(), false, string.Empty);
        }

        private void PackageDbFiles()
        {
            // Packs only subdirectories of the temporary directory, each under its own directory
            // name. Files that lie directly in the temporary directory, such as the archive
            // itself, are not added.
            var directories = new DirectoryInfo(TempDirectoryPath).GetDirectories();
            foreach (var directory in directories)
            {
                var filesToZip = directory.GetFiles().Select(fileInfo => fileInfo.FullName);
                _zipFileService.AppendFilesToZipArchive(TemporaryExportFileFullName, filesToZip, false, directory.Name);
            }
        }

        private void EncodeExportFile()
        {
            // Reads the archive through FileService and saves it back to the same path, so the
            // file ends up in the form that FileService.Save writes.
            var exportFileContent = FileService.Open(TemporaryExportFileFullName);

            FileService.Save(TemporaryExportFileFullName, exportFileContent);
        }

        private void MoveExportFileToExportDirectory()
        {
            if (FileServiceType == FileServiceType.FileServer)
            {
                // Opens the configured network share with the stored credentials. The move happens
                // inside the using block, so the connection stays open during the move, and a
                // non-zero error code aborts with an IOException.
                using (var connection = _createNetworkConnection(SystemSettings.Communication.GetNetShareName, Credentials))
                {
                    if (connection.ErrorCode != 0)
                    {
                        throw new IOException(
                            StringHelper.Format(
                                "Network connection failed with error code '{0}'", connection.ErrorCode));
                    }

                    // Makes the name unique once more just before the move, since the target
                    // directory may have changed during packaging.
                    ExportFileFullName = FileService.GetUniqueFileName(ExportFileFullName);

                    FileService.MoveFile(TemporaryExportFileFullName, ExportFileFullName);
                }
            }
            else
            {
                ExportFileFullName = FileService.GetUniqueFileName(ExportFileFullName);

                FileService.MoveFile(TemporaryExportFileFullName, ExportFileFullName);
            }
        }

        #region Overrides of ImporterExporterBase

        /// <summary>
        /// The base class's cleanup hook also removes the temporary directory.
        /// </summary>
        protected override void ExecuteCleanup()
        {
            DeleteTemporaryFiles();
        }

        #endregion

        #endregion Methods
    }
}
