using System;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Enums;
using System.Net;

namespace PRIRONOR.DaVinci.BusinessLogic.Service
{
    /// <summary>
    /// Defines a callback reciever that is called when a file operation function of the service operation service ends.
    /// </summary>
    /// <param name="success"><value>True</value> if backup was successfull.</param>
    /// <param name="message">The backup message.</param>
    public delegate void OnEndNotification(bool success, string message);

    /// <summary>
    /// Defines a device service operation service that creates and restore backups and logfiles and imports the logger configuration.
    /// </summary>
    public interface IServiceOperationService : IDisposable
    {
        /// <summary>
        /// Activates the service operation service.
        /// </summary>
        void Activate();

        /// <summary>
        /// Deactivates the service operation service.
        /// </summary>
        void Deactivate();

        /// <summary>
        /// Start creating a support file.
        /// </summary>
        /// <param name="directory">The directory where logfiles and other information will be saved.</param>
        /// <param name="onEndCreateSupportFile">Callback reciever for the result of the creation.</param>
        /// <param name="fileServiceType">Type of file transfer service.</param>
        /// <param name="credential">Network username, domain and password for network share authorisation.</param>
        /// <returns>The newly created support file filename. Will be created in file server or export file directory</returns>
        string CreateSupportFile(string directory, OnEndNotification onEndCreateSupportFile, FileServiceType fileServiceType, NetworkCredential credential);

        /// <summary>
        /// Start backups the terminal for repairs.
        /// </summary>
        /// <param name="backupDirectory">The backup directory. Will be created inside the export directory folder</param>
        /// <param name="onEndBackup">Callback reciever for the result of the repair backup.</param>
        /// <returns>The full path of the newly created support backup directory. Will be created in export file directory</returns>
        string StartRepairBackup(string backupDirectory, OnEndNotification onEndBackup);

        /// <summary>
        /// Returns true only when the given file can be used for StartRepairRestoreInitialization;
        /// a caller should check it before starting a restore.
        /// </summary>
        bool ValidateRepairRestoreFile(string restoreFileName);

        /// <summary>
        /// Starts the repair restore initialization.
        /// </summary>
        /// <param name="restoreFileName">Name of the restore file.</param>
        /// <param name="onEndRestorePreparation">The on end restore preparation.</param>
        void StartRepairRestoreInitialization(string restoreFileName,
                                              OnEndNotification onEndRestorePreparation);

        /// <summary>
        /// Starts the rollback of a repair restore initialization
        /// </summary>
        /// <param name="onEndUndo">The on end undo.</param>
        void StartUndoRepairRestoreInitialization(OnEndNotification onEndUndo);

        /// <summary>
        /// Reboots of the terminal after repair restore initialization.
        /// </summary>
        void RebootAfterRepairRestoreInitialization();

        /// <summary>
        /// Starts the backup the database.
        /// </summary>
        /// <param name="backupDirectory">The backup directory.</param>
        /// <param name="onEndBackup">The on end backup.</param>
        void StartBackupDatabase(string backupDirectory, OnEndNotification onEndBackup);

        /// <summary>
        /// Starts exporting the device logfiles.
        /// </summary>
        /// <param name="onEndExport">Callback reciever for the result of the export of device logfiles.</param>
        /// <returns>The full path to root directory for exported log files. This can be either the export file directory or file server.</returns>
        string ExportLogFiles(OnEndNotification onEndExport);

        /// <summary>
        /// Exports the log files to a specific directory
        ///  </summary>
        /// <param name="directory">The folder to which to export the logfiles.</param>
        /// <param name="onEndExport">The callback reciever for the result of the export of device logfiles.</param>
        /// <returns>The full path of the directory where the support files are saved. This can be either the export file directory or file server.</returns>
        string ExportLogFiles(string directory, OnEndNotification onEndExport);

        /// <summary>
        /// Starts the import of the device log configuration.
        /// </summary>
        /// <param name="fileName">Full path to the logger configuration file</param>
        /// <param name="fileServiceType">Type of file transfer service.</param>
        /// <param name="credential">Network username, domain and password for network share authorisation.</param>
        /// <param name="onEndImport">The callback reciever for the result of the import of the device log configuration.</param>
        void ImportLogConfiguration(string fileName, FileServiceType fileServiceType, NetworkCredential credential, OnEndNotification onEndImport);

        /// <summary>
        /// Cancels the current operation.
        /// </summary>
        /// <param name="onCancelled">The on cancelled.</param>
        /// <returns>True, if a cancel task was triggered otherwise false.</returns>
        bool CancelCurrentOperation(OnEndNotification onCancelled);
    }
}
