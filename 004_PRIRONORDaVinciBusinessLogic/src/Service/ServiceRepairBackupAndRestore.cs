/*
 * Builds a repair backup archive holding the database backups and the installed product software
 * package, and stages a restore from such an archive that finishes on the next start.
 * CreateRepairBackup assembles the zip in a temp folder: it starts empty, then gets one folder per
 * database under "Database", then the package and its signature under "Package", and is finally
 * copied to a unique target name. RepairRestoreInitialization validates and extracts an archive
 * into the Restore temp folder, moves the package to the new-package directory, sets the
 * installation flags and extracts the updater. After that, RebootAfterRepairRestoreInitialization
 * or UndoRepairRestoreInitialization is called. On startup,
 * ExecuteServiceRepairRestoreActionsOnStartup swaps the extracted database folders into place, or
 * discards the staging. The Restore paths and the static update flags are the state these steps
 * share.
 */
using System;
using System.IO;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate;
using PRIRONOR.DaVinci.BusinessLogic.Communication.FileService;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.DaVinci.Base.ZipStrategy;
using PRIRONOR.Spectra.OperatingSystemInterface;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer;

namespace PRIRONOR.DaVinci.BusinessLogic.Service
{
    /// <summary>
    /// Holds no state beyond the injected services and the Restore paths, which are recomputed from
    /// the temp directory in every constructor, so the startup step on a new instance finds what an
    /// earlier instance staged.
    /// </summary>
    public class ServiceRepairBackupAndRestore
    {
        /// <summary>
        /// Archive folder names shared by the backup layout, the validation prefix check and the
        /// extracted Restore subfolders.
        /// </summary>
        private const string DatabaseSubdirectory = "Database";
        private const string PackageSubdirectory = "Package";

        /// <summary>
        /// Named under the FirmwareUpdateService namespace so restore messages go to the update
        /// log; Log receives backup messages and the exceptions swallowed during validation.
        /// </summary>
        private static readonly ILog UpdateLog = LogManager.GetLogger(typeof(ServiceRepairBackupAndRestore).GetAssembly(), typeof(FirmwareUpdateService).Namespace + ".ServiceRepairBackupAndRestore");
        private static readonly ILog Log = LogManager.GetLogger(typeof(ServiceRepairBackupAndRestore));

        private IFileService FileService { get; set; }
        private IFileSystem _fileSystem;

        public ServiceRepairBackupAndRestore(IFileService fileService, IFileSystem fileSystem)
        {
            FileService = fileService;
            // Only the file system is null-checked; the file service is stored as given.
            _fileSystem = fileSystem.ThrowIfNull("fileSystem");
            RestoreDirectory = Path.Combine(_fileSystem.Catalog.TempDirectory, "Restore");
            RestoreDatabaseDirectory = Path.Combine(RestoreDirectory, DatabaseSubdirectory);
            RestorePackageDirectory = Path.Combine(RestoreDirectory, PackageSubdirectory);
        }

        private string RestoreDirectory { get; set; }
        private string RestoreDatabaseDirectory { get; set; }
        private string RestorePackageDirectory { get; set; }

        /// <summary>
        /// Returns without an audit entry if cancelled on entry. After the start entry, each
        /// cancellation point writes a canceled entry and returns, while exceptions such as a
        /// missing current package propagate without one.
        /// </summary>
        internal void CreateRepairBackup(string backupDirectory, string archiveFileName, CancelToken cancelToken)
        {
            if (cancelToken.IsCancelRequested)
            {
                return;
            }
            Log.Debug("Create repair backup to " + archiveFileName);
            CreateRepairBackupAuditTrailEntry(archiveFileName, "{ServiceRepairBackupAuditTrailAction}");
            // backupDirectory is also the parent of the temporary database backup made in
            // AddDatabaseBackupToZipArchive.
            _fileSystem.Directory.CreateDirectory(backupDirectory);
            var productSoftwareFinder = new ProductSoftwareFinder();
            var productSoftwarePackage = productSoftwareFinder.FindCurrentPackage();
            if (productSoftwarePackage == null)
            {
                throw new InvalidOperationException("No current package available.");
            }
            // Both the package and its signature are stored, because validation later demands
            // exactly two Package entries: a .zip and its matching .sig.
            var productSoftwareFiles = new[]
            {
                 Path.Combine(ProductSoftwarePackage.CurrentPackageDirectory, productSoftwarePackage.FileName),
                 Path.Combine(ProductSoftwarePackage.CurrentPackageDirectory, productSoftwarePackage.SignatureFileName)
            };
            if (cancelToken.IsCancelRequested)
            {
                CreateRepairBackupAuditTrailEntry(archiveFileName, "{ServiceRepairBackupCanceledAuditTrailAction}");
                return;
            }
            var tempDirectory = Path.Combine(_fileSystem.Catalog.TempDirectory, "RepairBackup");
            // The finally block below removes this working folder whether the method returns
            // normally, is cancelled or throws.
            DirectoryHelper.CreateEmptyDirectory(tempDirectory);
            try
            {
                // Path.GetFileName returns null only for a null name, in which case the temp
                // archive is called Backup.zip.
                var tempZipFile = Path.Combine(tempDirectory, Path.GetFileName(archiveFileName) ?? "Backup.zip");
                var zipFile = new ZipFileService(_fileSystem);
                // Creates the archive without files so the later steps can append to it.
                zipFile.CreateZipArchive(tempZipFile, new string[0], false, PackageSubdirectory);
                if (cancelToken.IsCancelRequested)
                {
                    CreateRepairBackupAuditTrailEntry(archiveFileName, "{ServiceRepairBackupCanceledAuditTrailAction}");
                    return;
                }
                AddDatabaseBackupToZipArchive(backupDirectory, tempZipFile, cancelToken);
                if (cancelToken.IsCancelRequested)
                {
                    CreateRepairBackupAuditTrailEntry(archiveFileName, "{ServiceRepairBackupCanceledAuditTrailAction}");
                    return;
                }
                zipFile.AppendFilesToZipArchive(tempZipFile, productSoftwareFiles, false, PackageSubdirectory);
                if (cancelToken.IsCancelRequested)
                {
                    CreateRepairBackupAuditTrailEntry(archiveFileName, "{ServiceRepairBackupCanceledAuditTrailAction}");
                    return;
                }
                // From here archiveFileName is the unique name, so the canceled entry and the
                // deletion below refer to the file actually written; CopyFile is called with
                // overwrite true.
                archiveFileName = FileService.GetUniqueFileName(archiveFileName);
                FileService.CopyFile(tempZipFile, archiveFileName, true);
                if (cancelToken.IsCancelRequested)
                {
                    CreateRepairBackupAuditTrailEntry(archiveFileName, "{ServiceRepairBackupCanceledAuditTrailAction}");
                    // A copy that completed before the cancel check is deleted so no backup is
                    // left for a cancelled run.
                    CancelToken.IgnoreFileSystemErrors(() => FileService.DeleteFile(archiveFileName));
                    return;
                }
                Log.Debug("Repair backup done");
            }
            finally
            {
                CancelToken.IgnoreFileSystemErrors(() => DirectoryHelper.DeleteRecursive(tempDirectory));
            }
        }

        /// <summary>
        /// The system parameter is formatted as "SN{Id} ({Version})" from the installed software,
        /// for example Id 1234 and Version 2.1 give "SN1234 (2.1)".
        /// </summary>
        private static void CreateRepairBackupAuditTrailEntry(string archiveFileName, string auditAction)
        {
            var info = ProductSoftwareInfo.CreateFromInstallation();
            var auditTrailSystem = StringHelper.Format("SN{0} ({1})", info.Id, info.Version);
            var auditTrailParameters =
                new[]
                {
                    new AuditTrailParameter("{ServiceRepairBackupAuditTrailParameterFileName}", string.Empty,
                        Path.GetFileName(archiveFileName)),
                    new AuditTrailParameter("{FirmwareUpdateAuditTrailParameterSystem}", string.Empty,
                        auditTrailSystem)
                };
            var entry = new AuditTrailEntry(auditAction, ActionType.ProcessExecution, auditTrailParameters);
            // Added through AddEntryIgnoreEnabledFlag rather than a plain add.
            ServiceLocator.Default.GetInstance<IAuditTrailService>().AddEntryIgnoreEnabledFlag(entry);
        }

        /// <summary>
        /// Creates the target folder first, then delegates the whole backup to the database service
        /// from the service locator.
        /// </summary>
        internal void BackupDatabase(string backupDirectory)
        {
            _fileSystem.Directory.CreateDirectory(backupDirectory);
            ServiceLocator.Default.GetInstance<DaVinciDatabase>().BackupDatabase(backupDirectory, true, true, _fileSystem);
        }
        /// <summary>
        /// Backs up into a "temp" folder under directory, then appends the files of each of its
        /// subfolders under Database/&lt;subfolder name&gt;. The startup restore looks for these
        /// subfolders by database file name without extension.
        /// </summary>
        internal void AddDatabaseBackupToZipArchive(string directory, string archiveFileName, CancelToken cancelToken)
        {
            // Deleted after success, or on cancellation with errors ignored; if an append throws,
            // the folder remains.
            var tempDatabaseBackupPath = Path.Combine(directory, "temp");
            BackupDatabase(tempDatabaseBackupPath);
            if (cancelToken.IsCancelRequested)
            {
                CancelToken.IgnoreFileSystemErrors(() => _fileSystem.Directory.Delete(tempDatabaseBackupPath, true));
                return;
            }
            var dbBackupFolderInfo = new DirectoryInfo(tempDatabaseBackupPath);
            foreach (var db in dbBackupFolderInfo.GetDirectories())
            {
                // GetFiles is not recursive, so only files directly inside each database folder
                // are archived.
                var dbPaths = db.GetFiles().Select(fi => fi.FullName);
                var zip = new ZipFileService(_fileSystem);
                zip.AppendFilesToZipArchive(archiveFileName, dbPaths, false, Path.Combine(DatabaseSubdirectory, db.Name));
                if (cancelToken.IsCancelRequested)
                {
                    CancelToken.IgnoreFileSystemErrors(() => _fileSystem.Directory.Delete(tempDatabaseBackupPath, true));
                    return;
                }
            }

            _fileSystem.Directory.Delete(tempDatabaseBackupPath, true);
        }

        /// <summary>
        /// Rejects invalid archives with InvalidOperationException, then extracts, moves the
        /// package and extracts the updater, checking for cancellation between steps. The later
        /// cancellation points also undo what they have done so far.
        /// </summary>
        internal void RepairRestoreInitialization(string restoreFileName, CancelToken cancelToken)
        {
            if (cancelToken.IsCancelRequested)
            {
                return;
            }
            UpdateLog.Info("----------------- Repair restore started ------------------");
            UpdateLog.Debug("Initializing repair restore of " + restoreFileName);
            if (!ValidateRepairRestoreFile(restoreFileName))
            {
                var message = StringHelper.Format("File '{0}' is not a valid repair backup", restoreFileName);
                UpdateLog.Warn(message);
                throw new InvalidOperationException(message);
            }
            if (cancelToken.IsCancelRequested)
            {
                return;
            }
            // Extraction gives RestoreDirectory the Database and Package subfolders, so
            // RestoreDatabaseDirectory and RestorePackageDirectory point into it.
            var restoreDirectory = RestoreDirectory;
            _fileSystem.Directory.CreateDirectory(restoreDirectory);
            var zip = new ZipFileService(_fileSystem);
            zip.ExtractAllFromZipArchive(restoreFileName, restoreDirectory);

            if (cancelToken.IsCancelRequested)
            {
                CancelToken.IgnoreFileSystemErrors(() => _fileSystem.Directory.Delete(restoreDirectory, true));
                return;
            }
            var packageFinder = new ProductSoftwareFinder();
            // Looks only in the extracted Package folder; validation has already required exactly
            // two entries there.
            var productSoftwarePackage = packageFinder.FindFirstPackage(RestorePackageDirectory);
            if (productSoftwarePackage == null)
            {
                var message = StringHelper.Format("Product software package not found in {0}.", restoreFileName);
                UpdateLog.Warn(message);
                throw new InvalidOperationException(message);
            }
            if (cancelToken.IsCancelRequested)
            {
                return;
            }
            UpdateLog.InfoFormat("Installing {0} ({1}) version {2}...", productSoftwarePackage.Info.Name, productSoftwarePackage.Info.Id, productSoftwarePackage.Info.Version);
            DirectoryHelper.CreateEmptyDirectory(ProductSoftwarePackage.NewPackageDirectory);
            // The package leaves the Restore folder, while the extracted Database folder stays
            // there for the startup step.
            productSoftwarePackage.MoveToDirectory(ProductSoftwarePackage.NewPackageDirectory);
            if (cancelToken.IsCancelRequested)
            {
                CancelToken.IgnoreFileSystemErrors(() => _fileSystem.Directory.Delete(restoreDirectory, true));
                CancelToken.IgnoreFileSystemErrors(() => _fileSystem.Directory.Delete(ProductSoftwarePackage.NewPackageDirectory, true));
                UpdateLog.Debug("Repair restore initialization cancelled.");
                return;
            }
            // These flags are what RebootAfterRepairRestoreInitialization and the startup step
            // read, so a cancellation below has to reset them as well as delete the directories.
            FirmwareUpdateFlagsCommon.IsAutomaticInstallation = true;
            FirmwareUpdateFlags.IsServiceRepairRestoreInstallation = true;
            new FirmwareUpdateService(ServiceLocator.Default.GetInstance<IBridgeInfo>(), _fileSystem).WriteInstallationInfoUserId();
            productSoftwarePackage.ExtractUpdater();
            if (cancelToken.IsCancelRequested)
            {
                FirmwareUpdateFlagsCommon.IsAutomaticInstallation = false;
                FirmwareUpdateFlags.IsServiceRepairRestoreInstallation = false;
                CancelToken.IgnoreFileSystemErrors(() => _fileSystem.Directory.Delete(ProductSoftwarePackage.UpdaterExtractionDirectory, true));
                CancelToken.IgnoreFileSystemErrors(() => _fileSystem.Directory.Delete(ProductSoftwarePackage.NewPackageDirectory, true));
                CancelToken.IgnoreFileSystemErrors(() => _fileSystem.Directory.Delete(restoreDirectory, true));
                UpdateLog.Debug("Repair restore initialization cancelled.");
                return;
            }

            UpdateLog.Debug("Repair restore initialization done.");
        }

        /// <summary>
        /// Returns false for a missing file and for each failed archive check, and also for
        /// directory-not-found, I/O and invalid-data exceptions, which are logged. Other exceptions
        /// propagate.
        /// </summary>
        internal bool ValidateRepairRestoreFile(string restoreFileName)
        {
            try
            {
                var archiveExists = _fileSystem.File.Exists(restoreFileName);
                if (!archiveExists)
                {
                    return false;
                }
                var zipFileService = new ZipFileService(_fileSystem);
                var fileNames = zipFileService.GetFileNamesFromZipArchive(restoreFileName).ToList();
                // Each of the three database file names from the catalog must end some entry,
                // case-insensitively, so its folder inside the archive does not matter; for
                // example "Database/Main/Main.db" matches a catalog file "Main.db".
                if (!(fileNames.Any(fileName => fileName.EndsWith(Path.GetFileName(_fileSystem.Catalog.DaVinciDatabaseFilePath).ThrowIfNullOrEmpty(
                            "DatabaseFileName"), StringComparison.OrdinalIgnoreCase)) && fileNames.Any(
                                fileName =>
                                fileName.EndsWith(
                                    Path.GetFileName(_fileSystem.Catalog.HistoryDatabaseFilePath).ThrowIfNullOrEmpty("HistoryFileName"),
                                    StringComparison.OrdinalIgnoreCase)) && fileNames.Any(
                                        fileName =>
                                        fileName.EndsWith(
                                            Path.GetFileName(_fileSystem.Catalog.TypeDatabaseFilePath).ThrowIfNullOrEmpty("TypeDataFileName"),
                                            StringComparison.OrdinalIgnoreCase))))
                {
                    UpdateLog.WarnFormat("ValidateRepairRestoreFile '{0}' does not contain a valid database backup.", restoreFileName);
                    return false;
                }

                // StartsWith compares the raw prefix, so any entry beginning with "Package"
                // counts; a package and its signature make the required count of two.
                if (fileNames.Count(f => f.StartsWith(PackageSubdirectory, StringComparison.OrdinalIgnoreCase)) != 2)
                {
                    UpdateLog.WarnFormat("ValidateRepairRestoreFile '{0}' does not contain a single software package.", restoreFileName);
                    return false;
                }

                // Requires a .zip under Package whose exact name plus ".sig" is also an entry, for
                // example "Package/a.zip" with "Package/a.zip.sig".
                if (
                    !fileNames.Where(f => f.StartsWith(PackageSubdirectory, StringComparison.OrdinalIgnoreCase) && f.EndsWith(".zip", StringComparison.OrdinalIgnoreCase))
                           .Any(f => fileNames.Any(f2 => f2.Equals(f + ".sig", StringComparison.OrdinalIgnoreCase))))
                {
                    UpdateLog.WarnFormat("ValidateRepairRestoreFile '{0}' does not contain a valid software package.", restoreFileName);
                    return false;
                }
                return true;
            }
            catch (DirectoryNotFoundException exception)
            {
                Log.Error("DirectoryNotFoundException has occured.", exception);
                return false;
            }
            catch (IOException exception)
            {
                Log.Error("IOException has occured.", exception);
                return false;
            }
            catch (InvalidDataException exception)
            {
                Log.Error("InvalidDataException has occured.", exception);
                return false;
            }
        }

        /// <summary>
        /// Static because it only reads the static restore flag; a reboot is refused unless
        /// initialization set that flag.
        /// </summary>
        internal static void RebootAfterRepairRestoreInitialization()
        {
            if (!FirmwareUpdateFlags.IsServiceRepairRestoreInstallation)
            {
                throw new InvalidOperationException("Repair restore not initialized.");
            }
            UpdateLog.Debug("Reboot after repair restore initialization.");
            OperatingSystemServicesLocator.Current.GetInstance<IPowerControlService>().Reboot();
        }

        /// <summary>
        /// Clears both flags and deletes the updater, new-package and Restore directories. Unlike
        /// the cancellation paths, deletion errors are not ignored here.
        /// </summary>
        internal void UndoRepairRestoreInitialization()
        {
            FirmwareUpdateFlags.IsServiceRepairRestoreInstallation = false;
            FirmwareUpdateFlagsCommon.IsAutomaticInstallation = false;
            _fileSystem.Directory.Delete(ProductSoftwarePackage.UpdaterExtractionDirectory, true);
            _fileSystem.Directory.Delete(ProductSoftwarePackage.NewPackageDirectory, true);
            _fileSystem.Directory.Delete(RestoreDirectory, true);
        }

        /// <summary>
        /// On an automatic rollback, a set flag or a leftover Restore folder is discarded.
        /// Otherwise a Restore folder without the flag is deleted as an orphan. Nothing happens
        /// without both the flag and the Database folder. With both, the three databases are
        /// replaced and the Restore folder is removed.
        /// </summary>
        public void ExecuteServiceRepairRestoreActionsOnStartup()
        {
            if (FirmwareUpdateFlagsCommon.IsAutomaticRollback)
            {
                if (FirmwareUpdateFlags.IsServiceRepairRestoreInstallation || _fileSystem.Directory.Exists(RestoreDirectory))
                {
                    UpdateLog.Debug("Reset service repair restore initialization.");
                    ResetServiceRepairRestore();
                }
            }
            else
            {
                if (!FirmwareUpdateFlags.IsServiceRepairRestoreInstallation && _fileSystem.Directory.Exists(RestoreDirectory))
                {
                    UpdateLog.Warn("Orphan service repair restore directory exists. Deleting the directory " + RestoreDirectory);
                    DirectoryHelper.DeleteRecursive(RestoreDirectory);
                    return;
                }
                if (!(FirmwareUpdateFlags.IsServiceRepairRestoreInstallation && _fileSystem.Directory.Exists(RestoreDatabaseDirectory)))
                {
                    return;
                }
                // All three backups are checked before any database is replaced, so an incomplete
                // backup leaves every live database untouched; the staging is reset before the
                // exception is thrown.
                if (!(CheckBackupExists(_fileSystem.Catalog.DaVinciDatabaseFilePath) && CheckBackupExists(_fileSystem.Catalog.HistoryDatabaseFilePath) && CheckBackupExists(_fileSystem.Catalog.TypeDatabaseFilePath)))
                {
                    UpdateLog.Error("Reset service repair restore initialization due to an incomplete database backup.");
                    ResetServiceRepairRestore();
                    throw new InvalidOperationException("Database backup is not complete.");
                }
                ReplaceDatabaseDirectory(_fileSystem.Catalog.DaVinciDatabaseFilePath);
                ReplaceDatabaseDirectory(_fileSystem.Catalog.HistoryDatabaseFilePath);
                ReplaceDatabaseDirectory(_fileSystem.Catalog.TypeDatabaseFilePath);

                DirectoryHelper.DeleteRecursive(RestoreDirectory);
            }
        }

        /// <summary>
        /// Clears only the restore flag; IsAutomaticInstallation is left as it is.
        /// </summary>
        private void ResetServiceRepairRestore()
        {
            FirmwareUpdateFlags.IsServiceRepairRestoreInstallation = false;
            _fileSystem.Directory.Delete(RestoreDirectory, true);
        }

        /// <summary>
        /// For a catalog path ending in "Main.db", this needs the folder Restore/Database/Main and
        /// the file Main.db inside it.
        /// </summary>
        private bool CheckBackupExists(string dbFileName)
        {
            var backupPath = GetDbBackupPath(dbFileName);
            return _fileSystem.Directory.Exists(backupPath) && _fileSystem.File.Exists(Path.Combine(backupPath,
                Path.GetFileName(dbFileName).ThrowIfNull("dbFileName")));
        }

        /// <summary>
        /// The backup folder is named after the database file without its extension, matching the
        /// archive's Database/&lt;name&gt; layout.
        /// </summary>
        private string GetDbBackupPath(string dbFileName)
        {
            return Path.Combine(RestoreDatabaseDirectory, Path.GetFileNameWithoutExtension(dbFileName).ThrowIfNullOrEmpty("dbFileName"));
        }

        /// <summary>
        /// Copies the backup files into a staging folder first and only then deletes the live
        /// database directory, so a copy failure leaves the old data in place. For a database file
        /// in the Data/Db folder, for example Data/Db/Main.db, the staging folder is
        /// Data/MainRestore, which is then moved to Data/Db.
        /// </summary>
        private void ReplaceDatabaseDirectory(string databaseFileName)
        {
            var databaseDirectory = Path.GetDirectoryName(databaseFileName).ThrowIfNull("databaseFileName");
            var database = new DirectoryInfo(GetDbBackupPath(databaseFileName));

            var tempDatabaseRestorePath = Path.Combine(Path.GetDirectoryName(databaseDirectory), database.Name + "Restore");
            _fileSystem.Directory.CreateDirectory(tempDatabaseRestorePath);

            foreach (var f in database.GetFiles())
            {
                // FileInfo.CopyTo without overwrite throws if the staging folder already holds a
                // file of the same name.
                f.CopyTo(Path.Combine(tempDatabaseRestorePath, f.Name));
            }

            // The whole directory is replaced, so files in it that are not in the backup folder
            // are not kept.
            _fileSystem.Directory.Delete(databaseDirectory, true);

            _fileSystem.Directory.Move(tempDatabaseRestorePath, databaseDirectory);
            UpdateLog.Debug("Restore " + databaseFileName + " done.");
        }
    }
}
