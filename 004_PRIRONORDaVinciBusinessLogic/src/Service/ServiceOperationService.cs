/*
 * Runs service tasks on a background worker: building a support archive, repair backup and restore
 * steps, database backup, log file export and log configuration import. Most public methods build
 * a target file name, pass a lambda to Execute and return the expected path without waiting for
 * the work. Execute reserves the operation slot, runs the lambda through IWorker.DoTask, and
 * reports success or the exception text to the OnEndNotification callback before freeing the slot.
 * Cancelable work shares one static CancelToken, so only one cancelable operation can run across
 * all instances. The long steps poll that token between stages and remove partial output once
 * cancellation is requested.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml;
using System.Xml.Linq;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.ZipStrategy;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Enums;
using PRIRONOR.DaVinci.BusinessLogic.Communication.FileService;
using PRIRONOR.DaVinci.BusinessLogic.Communication.FileServer;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer;


namespace PRIRONOR.DaVinci.BusinessLogic.Service
{
    /// <summary>
    ///  Defines the <see cref="ServiceOperationService" />.
    /// </summary>
    public class ServiceOperationService : IServiceOperationService, IDisposable
    {
        #region Static Fields
        /// <summary>
        /// Extension of repair backup archives; StartRepairBackup appends it to the generated
        /// archive name.
        /// </summary>
        public static readonly string ServiceBackupFileExtension = ".dvb";
        /// <summary>
        /// Extension of support archives; CreateSupportFile appends it to the generated name.
        /// </summary>
        public static readonly string SupportFileExtension = ".dvs";
        private static readonly ILog Log = LogManager.GetLogger(typeof(ServiceOperationService));
        /// <summary>
        /// Guards the static cancel flag and token. Being static, it serializes access across every
        /// instance of the service.
        /// </summary>
        private static readonly object Lock = new object();
        #endregion

        #region Fields
        private IWorker _worker;
        private readonly IFileSystem _fileSystem;
        private readonly ServiceRepairBackupAndRestore _serviceRepairBackupAndRestore;
        private readonly IDeviceLogger _deviceLogger;
        /// <summary>
        /// Static flag recording whether the most recently started operation was cancelable; the
        /// CurrentCancelToken getter refuses access while it is false. EndOperation never resets
        /// it.
        /// </summary>
        private static bool _isCancelable;
        private bool _disposed;
        /// <summary>
        /// The single token shared by the running cancelable operation. It is null when no
        /// cancelable operation holds the slot, and is read and written only through
        /// CurrentCancelToken or under Lock.
        /// </summary>
        private static CancelToken _currentOperationCancelToken;
        #endregion

        #region Constructor
        /// <summary>
        ///  Initializes a new instance of the ServiceOperationService class.
        /// </summary>
        /// <param name="worker">Worker instance</param>
        /// <param name="fileService"><see cref="IFileService" /> used to copy files.</param>
        /// <param name="fileSystem"><see cref="IFileSystem" /> used for all file operation.</param>
        /// <param name="serviceRepairBackupAndRestore"><see cref="ServiceRepairBackupAndRestore" /> used for repair backup and restore function.</param>
        /// <param name="deviceLogger"><see cref="IDeviceLogger" /> used to set the log level of the devices.</param>
        public ServiceOperationService(IWorker worker, IFileService fileService, IFileSystem fileSystem, ServiceRepairBackupAndRestore serviceRepairBackupAndRestore, IDeviceLogger deviceLogger)
        {
            // The worker and the repair helper are stored without a null check, unlike the three
            // dependencies that go through ThrowIfNull.
            _worker = worker;
            FileService = fileService.ThrowIfNull("fileService");
            _fileSystem = fileSystem.ThrowIfNull("fileSystem");
            _serviceRepairBackupAndRestore = serviceRepairBackupAndRestore;
            _deviceLogger = deviceLogger.ThrowIfNull("deviceLogger");
        }
        #endregion

        public void Activate()
        {
            _deviceLogger.Activate();
        }

        public void Deactivate()
        {
            _deviceLogger.Deactivate();
        }

        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "Ok.")]
        public string CreateSupportFile(string directory, OnEndNotification onEndCreateSupportFile, FileServiceType fileServiceType, NetworkCredential credential)
        {
            // Second-precision timestamp in the invariant culture, giving "SupportFile_", eight
            // date digits, "_", six time digits and ".dvs".
            var zipFileName = string.Format(CultureInfo.InvariantCulture, "SupportFile_{0:yyyyMMdd_HHmmss}{1}", DateTime.Now, SupportFileExtension);
          
            Execute(() =>
                        {
                            ExportSupportFile(directory, zipFileName, fileServiceType, credential); 
                        },
                        actionIsCancelable: true,
                        onEndCallback: onEndCreateSupportFile);
            // Returned immediately, while the archive may still be under construction on the
            // worker; completion is signalled only through onEndCreateSupportFile.
            return Path.Combine(directory, zipFileName);
        }

        /// <summary>
        ///  Gets or sets the IFileService.
        /// </summary>
        private IFileService FileService { get; set; }

        #region Export SupportFile

        private void ExportSupportFile(string directory, string zipFileName, FileServiceType fileServiceType, NetworkCredential credential)
        {
            if (fileServiceType == FileServiceType.FileServer)
            {
                // For a file server target, the network share connection stays open for the whole
                // export and is disposed once the archive has been copied or the export has
                // failed.
                using (new NetworkConnection(SystemSettings.Communication.GetNetShareName, credential))
                {
                    ExportSupportFile(directory, zipFileName);
                }
            }
            else
            {
                ExportSupportFile(directory, zipFileName);
            }
        }

        private void ExportSupportFile(string directory, string zipFileName)
        {
            // Lets a cancel that arrives before the worker starts skip all file work.
            if (CurrentCancelToken.IsCancelRequested)
            {
                return;
            }

            using (new EnglishCultureScope())
            {
                // The destination directory is created up front, before any archive content is
                // gathered.
                _fileSystem.Directory.CreateDirectory(directory);
                var tempDirectory = Path.Combine(_fileSystem.Catalog.TempDirectory, "SupportFile");
                var tempArchiveFileName = Path.Combine(tempDirectory, zipFileName);
                _fileSystem.Directory.CreateDirectory(tempDirectory);
                try
                {
                    // Build SupportFile.zip in temp directory first and then move it to destination directory.
                    // In this way only a proper and comlete created file will be moved to the destination directory.
                    // In addition setting the upload file handling to overwrite is save by concept.
                    var zipFileService = new ZipFileService(_fileSystem);
                    // The order matters: the first action creates an empty archive that every
                    // later action appends to. The log folder is added under "Log" only when it
                    // exists, and the database backup step receives the token so it can stop
                    // early.
                    Action[] actions = 
                    {
                        () => zipFileService.CreateZipArchive(tempArchiveFileName, new List<string>(), false, string.Empty),
                        () => _serviceRepairBackupAndRestore.AddDatabaseBackupToZipArchive(tempDirectory, tempArchiveFileName, CurrentCancelToken),
                        () => { if(_fileSystem.Directory.Exists(_fileSystem.Catalog.LogDirectory)) zipFileService.AppendFilesToZipArchive(tempArchiveFileName, _fileSystem.Directory.GetFiles(_fileSystem.Catalog.LogDirectory), false, "Log"); },
                        () => AddBalanceInfoToZipArchive(tempDirectory, tempArchiveFileName), 
                        () => AddSystemMessagesToZipArchive(tempDirectory, tempArchiveFileName) 
                    };

                    foreach (var action in actions)
                    {
                        action();
                        // Cancellation is checked between stages rather than inside them.
                        // Returning here leaves the half-built temp archive to the finally block,
                        // so nothing reaches the destination.
                        if (CurrentCancelToken.IsCancelRequested)
                        {
                            return;
                        }
                    }

                    var archiveFileName = Path.Combine(directory, zipFileName);
                    archiveFileName = FileService.GetUniqueFileName(archiveFileName);
                    // The finished archive is copied with overwrite enabled. It exists at the
                    // destination only after every stage has completed.
                    FileService.CopyFile(tempArchiveFileName, archiveFileName, true);
                    // A cancel that lands during the copy removes the destination copy again, so
                    // no audit entry is written for it.
                    if (CurrentCancelToken.IsCancelRequested)
                    {
                        CancelToken.IgnoreFileSystemErrors(() => FileService.DeleteFile(archiveFileName));
                        return;
                    }

                    // Only write the enty to the Audit Trail when the operation was successfull
                    var auditTrailEntry = new AuditTrailEntry("{ServiceSupportFileAuditTrailAction}", ActionType.Created, "{ServiceSupportFileAuditTrailObjectName}", Path.GetFileName(archiveFileName));
                    // Written through AddEntryIgnoreEnabledFlag, so the support file creation is
                    // recorded even when the audit trail's enabled flag is off.
                    ServiceLocator.Default.GetInstance<IAuditTrailService>().AddEntryIgnoreEnabledFlag(auditTrailEntry);
                }
                finally
                {
                    // Runs on success, cancel and exception alike, removing the temp directory
                    // together with the temp archive and any leftover XML files.
                    CancelToken.IgnoreFileSystemErrors(() => DirectoryHelper.DeleteRecursive(tempDirectory));
                }
            }
        }

        /// <summary>
        /// Writes BalanceInfo.xml into the temp directory, appends it at the archive root with no
        /// folder and no directory hierarchy, then deletes the loose file.
        /// AddSystemMessagesToZipArchive repeats the same pattern for SystemMessages.xml.
        /// </summary>
        private void AddBalanceInfoToZipArchive(string directory, string archiveFileName)
        {
            var balanceInfoFileName = Path.Combine(directory, "BalanceInfo.xml");
            BalanceInfoFile.Create(balanceInfoFileName);
            new ZipFileService(_fileSystem).AppendFilesToZipArchive(archiveFileName, new[] { balanceInfoFileName }, preserveDirectoryHierarchy: false,
                                                                                   directoryPathInArchive: string.Empty);
            _fileSystem.File.Delete(balanceInfoFileName);
        }

        private void AddSystemMessagesToZipArchive(string directory, string archiveFileName)
        {
            var systemMessagesFileName = Path.Combine(directory, "SystemMessages.xml");
            SystemMessagesFile.Create(systemMessagesFileName);
            new ZipFileService(_fileSystem).AppendFilesToZipArchive(archiveFileName, new[] { systemMessagesFileName }, preserveDirectoryHierarchy: false,
                                                                                   directoryPathInArchive: string.Empty);
            _fileSystem.File.Delete(systemMessagesFileName);
        }
        #endregion

        #region Repair => Backup and Restore

        public string StartRepairBackup(string backupDirectory, OnEndNotification onEndBackup)
        {
            // The serial number goes into the file name so that backups from different devices can
            // be told apart.
            var serialNumber = GetSerialNumber();
            // Uses minute precision, unlike the support and log archives. Two backups started in
            // the same minute therefore produce the same name.
            var archiveFileName = string.Format(CultureInfo.InvariantCulture, "RepairBackup_{0}_{1:yyyyMMdd_HHmm}{2}", serialNumber, DateTime.Now, ServiceBackupFileExtension);
            var fullBackupPath = Path.Combine(backupDirectory, archiveFileName);
            Execute(() => _serviceRepairBackupAndRestore.CreateRepairBackup(backupDirectory, fullBackupPath, CurrentCancelToken),
                        actionIsCancelable: true,
                        onEndCallback: onEndBackup);
            return Path.Combine(backupDirectory, archiveFileName);
        }

        private static string GetSerialNumber()
        {
            ILoadcellSettings loadcellSettings;
            // Uses the load cell bridge serial number when ILoadcellSettings is registered with
            // the service locator, and otherwise falls back to the terminal serial number.
            return ServiceLocator.Default.TryGetInstance(out loadcellSettings) ? loadcellSettings.BridgeSerialNumber : TypeDataSettings.TerminalSerialNumber;
        }

        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "Fine here.")]
        public bool ValidateRepairRestoreFile(string restoreFileName)
        {
            // Runs synchronously on the caller's thread, does not go through Execute and does not
            // claim the operation slot.
            return _serviceRepairBackupAndRestore.ValidateRepairRestoreFile(restoreFileName);
        }

        public void StartRepairRestoreInitialization(string restoreFileName, OnEndNotification onEndRestorePreparation)
        {
            // Cancelable, so the restore preparation can poll the shared token.
            Execute(() =>
                {
                    _serviceRepairBackupAndRestore.RepairRestoreInitialization(restoreFileName,
                                                                               CurrentCancelToken);
                },
                    actionIsCancelable: true,
                    onEndCallback: onEndRestorePreparation);
        }

        public void RebootAfterRepairRestoreInitialization()
        {
            // A direct static call that does not use the worker or the operation slot.
            ServiceRepairBackupAndRestore.RebootAfterRepairRestoreInitialization();
        }

        public void StartUndoRepairRestoreInitialization(OnEndNotification onEndUndo)
        {
            // Registered as non-cancelable, so UndoRepairRestoreInitialization must not read
            // CurrentCancelToken, and CancelCurrentOperation has no effect on it.
            Execute(_serviceRepairBackupAndRestore.UndoRepairRestoreInitialization, actionIsCancelable: false,
                    onEndCallback: onEndUndo);
        }

        public void StartBackupDatabase(string backupDirectory, OnEndNotification onEndBackup)
        {
            // Cancellation is checked only after BackupDatabase returns. The backup itself runs to
            // completion and is then discarded.
            Execute(() => {
                _serviceRepairBackupAndRestore.BackupDatabase(backupDirectory);
                if(CurrentCancelToken.IsCancelRequested){
                    // Deletes the whole backupDirectory passed in by the caller, not just the
                    // files the backup produced.
                    CancelToken.IgnoreFileSystemErrors(() => DirectoryHelper.DeleteRecursive(backupDirectory)); 
                }
            }, actionIsCancelable: true,
                    onEndCallback: onEndBackup);
        }

        #endregion

        #region Export LogFiles

        public string ExportLogFiles(OnEndNotification onEndExport)
        {
            // Prefers the first USB disk root when one is listed and currently exists, and
            // otherwise uses the internal SD card root. For example, with no USB stick inserted
            // the export goes to the SD card's "Diagnostics" folder.
            var rootDirectory = (_fileSystem.Catalog.UsbDiskRoots.Count > 0) && _fileSystem.Directory.Exists(_fileSystem.Catalog.UsbDiskRoots.First()) ? _fileSystem.Catalog.UsbDiskRoots.First() : _fileSystem.Catalog.InternalSdCardRoot;
            return ExportLogFiles(Path.Combine(rootDirectory, "Diagnostics"), onEndExport);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "Methot is internally called by Service method.")]
        public string ExportLogFiles(string directory, OnEndNotification onEndExport)
        {
            // Unlike the support archive, this name uses a plain .zip extension and has no
            // uniqueness step, so a second export in the same second targets the same path.
            var zipFileName = string.Format(CultureInfo.InvariantCulture, "LogFiles_{0:yyyyMMdd_HHmmss}.zip", DateTime.Now);
            Execute(() =>
            { 
                    ExportLogFiles(directory, zipFileName);
                    // When cancel was requested, the zip that was just written is deleted before
                    // CallOnEndCallback sends the cancel notification.
                    if (CurrentCancelToken.IsCancelRequested)
                    {
                        CancelToken.IgnoreFileSystemErrors(() => _fileSystem.File.Delete(Path.Combine(directory, zipFileName))); 
                    }
                },
                        actionIsCancelable: true,
                        onEndCallback: onEndExport);
            return Path.Combine(directory, zipFileName);
        }

        private void ExportLogFiles(string directory, string zipFileName)
        {
            if (CurrentCancelToken.IsCancelRequested)
            {
                return;
            }

            _fileSystem.Directory.CreateDirectory(directory);
            // Unlike the support archive, there is no existence check on the log directory here.
            // The archive is written directly at its destination, with the log files placed under
            // a "Log" folder.
            new ZipFileService(_fileSystem).CreateZipArchive(Path.Combine(directory, zipFileName), _fileSystem.Directory.GetFiles(_fileSystem.Catalog.LogDirectory), false, "Log");
        }

        #endregion

        #region Import LogConfiguration

        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "Ok.")]
        public void ImportLogConfiguration(string fileName, FileServiceType fileServiceType, NetworkCredential credential, OnEndNotification onEndImport)
        {
            // The wrapper callback below is never null, so Execute always reports exceptions from
            // this import through the callback instead of rethrowing them.
            Execute(() =>
            {
                if (CurrentCancelToken.IsCancelRequested)
                {
                    return;
                }

                if (fileServiceType == FileServiceType.FileServer)
                {
                    using (new NetworkConnection(SystemSettings.Communication.GetNetShareName, credential))
                    {
                        ImportLogConfiguration(fileName);
                    }
                }
                else
                {
                    ImportLogConfiguration(fileName);
                }
            },
            actionIsCancelable: true,
            onEndCallback: (success, message) =>
            {
                // Update the log level of the devices.
                if (success)
                {
                    // Device log levels are refreshed only after the new log4net configuration has
                    // been applied successfully. On a cancel, CallOnEndCallback sends the cancel
                    // notification and this wrapper is not called.
                    _deviceLogger.UpdateLogLevelsFromLogConfiguration();
                }
                onEndImport(success, message);
            });
        }

        private void ImportLogConfiguration(string fileName)
        {
            // The active configuration is TraceConfiguration.config in the application directory.
            var currentConfigFileInfo = new FileInfo(Path.Combine(_fileSystem.Catalog.ApplicationDirectory, "TraceConfiguration.config"));

            // Selecting the active file itself just reapplies it; no copy or validation takes
            // place.
            if (currentConfigFileInfo.FullName.Equals(fileName, StringComparison.OrdinalIgnoreCase))
            {
                XmlConfiguratorHelper.Configure(typeof(ServiceOperationService).GetAssembly(), currentConfigFileInfo);
                return;
            }

            // Path.ChangeExtension turns the target into TraceConfiguration.new next to it, a
            // staging copy that is validated before anything is replaced.
            var newConfigFileInfo = new FileInfo(Path.ChangeExtension(currentConfigFileInfo.FullName, "new"));
            _fileSystem.File.CopyForced(fileName, newConfigFileInfo.FullName, FileAttributes.Normal);
            try
            {
                if (CurrentCancelToken.IsCancelRequested)
                {
                    return;
                }

                XDocument xdoc;
                try
                {
                    xdoc = XDocument.Load(newConfigFileInfo.FullName);
                    // Accepts only a document whose root element's local name is log4net, compared
                    // case-insensitively. A missing root and malformed XML both end up as
                    // XmlException.
                    if ((xdoc.Root == null) || !"log4net".Equals(xdoc.Root.Name.LocalName, StringComparison.OrdinalIgnoreCase))
                    {
                        throw new XmlException("Missing root element 'log4net'.");
                    }
                }
                catch (XmlException ex)
                {
                    // The wrapped exception surfaces through Execute as a failed callback whose
                    // message names the staging file.
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Invalid log configuration file '{0}'.", newConfigFileInfo.FullName), ex);
                }

                if (CurrentCancelToken.IsCancelRequested)
                {
                    return;
                }

                // The new configuration is applied before it overwrites the stored file, so an
                // invalid or cancelled import leaves TraceConfiguration.config unchanged.
                XmlConfiguratorHelper.Configure(typeof(ServiceOperationService).GetAssembly(), newConfigFileInfo);
                _fileSystem.File.CopyForced(newConfigFileInfo.FullName, currentConfigFileInfo.FullName, FileAttributes.Normal);
            }
            finally
            {
                // The staging copy is removed on every path, including validation failure and
                // cancel.
                CancelToken.IgnoreFileSystemErrors(() => _fileSystem.File.DeleteForced(newConfigFileInfo.FullName));
            }
        }
        #endregion

        /// <summary>
        /// Gets the Current Operation Cancel Token
        /// </summary>
        /// <returns>The Current Cancel Token is it is cancelable operation. Otherwise an Exception is thrown</returns>
        /// <exception cref="System.InvalidOperationException">Thrown if operation is not Cancelable.</exception>
        private static CancelToken CurrentCancelToken
        {
            get
            {
                CancelToken cancelToken;
                lock (Lock)
                {
                    // Reading the token while the last started operation was non-cancelable throws
                    // instead of returning null. This stops non-cancelable actions from observing
                    // another operation's token.
                    if (!_isCancelable)
                    {
                        throw new InvalidOperationException("Since operation is not cancelable, this access is not valid.");
                    }
                    cancelToken = _currentOperationCancelToken;
                }
                return cancelToken;
            }
            set
            {
                lock (Lock)
                {
                    _currentOperationCancelToken = value;
                }
            }
        }

        /// <summary>
        /// Returns false when no cancelable operation holds a token. Otherwise it only flags the
        /// token; the running action notices the flag at its next check, and CallOnEndCallback then
        /// invokes onCancelled through NotifyCancel.
        /// </summary>
        public bool CancelCurrentOperation(OnEndNotification onCancelled)
        {
            lock (Lock)
            {
                // The getter takes Lock again while it is already held here; Monitor locks are
                // reentrant on the same thread.
                if (CurrentCancelToken == null)
                {
                    return false;
                }
                // Converts the callback into the Communication.Transfer delegate type that
                // CancelRequest receives. A null callback is passed on as null.
                CurrentCancelToken.CancelRequest(onCancelled == null ? null : new Communication.Transfer.OnEndNotification(onCancelled));
                return true;
            }
        }

        /// <summary>
        /// Executes the given action and calls the given onEnd callback when done.
        /// </summary>
        /// <param name="action">Action that shall be executed asynchronously.</param>
        /// <param name="actionIsCancelable">Indicates if the action is cancelable or not.</param>
        /// <param name="onEndCallback">onEnd callback that shall be called when action has been executed.</param>
        private void Execute(Action action, bool actionIsCancelable, OnEndNotification onEndCallback)
        {
            // The slot is claimed before the disposed check, so an overlapping cancelable call
            // throws InvalidOperationException synchronously to the caller even after Dispose.
            StartOperation(actionIsCancelable);

            if (_disposed)
            {
                // Called before EndOperation so that, for cancelable calls, the token still exists
                // when CallOnEndCallback reads it.
                CallOnEndCallback(success: false, message: "Service is disposed.", onEndCallback: onEndCallback, isCancelable: actionIsCancelable);
                EndOperation(actionIsCancelable);
                return;
            }

            _worker.DoTask(() =>
            {
                try
                {
                    action();
                    // Sent only when the action returns normally. If cancellation was requested
                    // meanwhile, CallOnEndCallback sends the cancel notification instead.
                    CallOnEndCallback(success: true, message: "Success.", onEndCallback: onEndCallback, isCancelable: actionIsCancelable);
                }
                catch (DirectoryNotFoundException ex)
                {
                    if (onEndCallback == null)
                    {
                        // Without a callback, the exception is rethrown into the worker instead of
                        // being logged here.
                        throw;                            
                    }

                    Log.Error("DirectoryNotFoundException has occured.", ex);
                    CallOnEndCallback(success: false, message: ex.ToString(), onEndCallback: onEndCallback, isCancelable: actionIsCancelable);
                }
                catch (IOException ex)
                {
                    if (onEndCallback == null)
                    {
                        throw;
                    }

                    Log.Error("IOException has occured.", ex);
                    CallOnEndCallback(success: false, message: ex.ToString(), onEndCallback: onEndCallback, isCancelable: actionIsCancelable);
                }
                catch (Exception ex)
                {
                    if (onEndCallback == null)
                    {
                        throw;
                    }

                    Log.Error("Exception has occured.", ex);
                    CallOnEndCallback(success: false, message: ex.ToString(), onEndCallback: onEndCallback, isCancelable: actionIsCancelable);
                }
                finally
                {
                    // Frees the cancel slot after the callback has run, whether the action
                    // succeeded, failed or rethrew.
                    EndOperation(actionIsCancelable);
                }
            });
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "That is okay.")]
        private static void StartOperation(bool isCancelable)
        {
            // The flag is set even for non-cancelable operations, so that their action cannot read
            // the token, but not while a cancelable operation still holds the token and reads it.
            if (!isCancelable && _currentOperationCancelToken != null)
            {
                return;
            }
            _isCancelable = isCancelable;
            if (!_isCancelable)
            {
                return;
            }

            // The getter is safe to read here because _isCancelable was just set to true. A token
            // that is still present means another cancelable operation is running.
            if (CurrentCancelToken != null)
            {
                throw new InvalidOperationException("Only one cancelable operation at a time is allowed.");
            }
            CurrentCancelToken = new CancelToken();
        }

        private static void EndOperation(bool isCancelable)
        {
            if (!isCancelable)
            {
                return;
            }

            // Throws when a cancelable operation ends and finds no token, meaning the slot was
            // already released.
            if (CurrentCancelToken == null)
            {
                throw new InvalidOperationException("The current operation was not marked as cancelable.");
            }
            CurrentCancelToken = null;
        }

        private static void CallOnEndCallback(bool success, string message, OnEndNotification onEndCallback, bool isCancelable)
        {
            // A requested cancel replaces the normal end callback. NotifyCancel delivers the
            // callback given to CancelCurrentOperation, so the caller receives one notification,
            // not two.
            if (isCancelable && CurrentCancelToken.IsCancelRequested)
            {
                CurrentCancelToken.NotifyCancel();
                return;
            }

            if (onEndCallback != null)
            {
                onEndCallback(success, message);
            }
        }

        #region IDisposable

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "Ok.")]
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // After this, Execute reports "Service is disposed." through the callback instead
                // of using the cleared worker. Work already handed to the worker is not stopped.
                _disposed = true;
                _worker = null;
            }
        }

        #endregion
    }
}
