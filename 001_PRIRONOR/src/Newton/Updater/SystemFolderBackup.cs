/*
 * Keeps a copy of the system data directory in a SystemBackup folder under the operating-system
 * extraction directory. Create copies system data there when it exists. RestoreIfRequired copies
 * the backup back only when the system data directory is missing, then removes the backup. Create
 * therefore has to run before any step that may remove system data, and RestoreIfRequired after
 * it.
 */
namespace PRIRONOR.Newton.Updater
{
    using System.IO;
    using log4net;
    using PRIRONOR.Spectra.BaseFramework;

    internal static class SystemFolderBackup
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(SystemFolderBackup));
        private static readonly string BackupDirectory = Path.Combine(ProductSoftwarePackage.TerminalOperatingSystemExtractionDirectory, "SystemBackup");

        public static bool Exists
        {
            get 
            {
                return Directory.Exists(BackupDirectory);
            }
        }

        public static void Create()
        {
            // With no system data, nothing is copied and no backup folder is made.
            if (!Directory.Exists(FirmwareUpdateConstants.SystemDataDirectory))
            {
                return;
            }

            var fileManager = new FileManager();

            DirectoryHelper.CreateEmptyDirectory(BackupDirectory);

            fileManager.CopyDirectory(FirmwareUpdateConstants.SystemDataDirectory, BackupDirectory);

            Log.Debug("System backup created");
        }

        public static void RestoreIfRequired()
        {
            // An existing system data directory is left untouched; only the backup is discarded.
            if (!Directory.Exists(FirmwareUpdateConstants.SystemDataDirectory))
            {
                var fileManager = new FileManager();

                DirectoryHelper.CreateEmptyDirectory(FirmwareUpdateConstants.SystemDataDirectory);

                fileManager.CopyDirectory(BackupDirectory, FirmwareUpdateConstants.SystemDataDirectory);

                Log.Debug("System backup restored");
            }

            // This runs on both paths, so the backup is removed whether or not it was used.
            DirectoryHelper.DeleteRecursive(BackupDirectory);
        }
    }
}
