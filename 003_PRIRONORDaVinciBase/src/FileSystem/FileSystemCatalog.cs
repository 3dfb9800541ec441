using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using PRIRONOR.Spectra.OperatingSystemInterface;

namespace PRIRONOR.DaVinci.Base.FileSystem
{
    /// <summary>
    /// The terminal's directories below one root: the flash disk (application, system data, type
    /// data, crypto store), the internal SD card (persistency, history, logs, device software,
    /// temporary files) and the USB disks. The layout is the one the firmware updater uses.
    /// </summary>
    internal class FileSystemCatalog : IFileSystemCatalog
    {
        private readonly string _rootDirectory;

        public FileSystemCatalog(string rootDirectory)
        {
            _rootDirectory = rootDirectory;
        }

        /// <summary>
        /// Not raised by the catalog itself; UsbDiskRoots is read from the root on every access.
        /// </summary>
        public event EventHandler<UsbDeviceChangedEventArgs> UsbDriveEvent;

        internal static string ExecutingDirectory
        {
            get { return Path.GetDirectoryName(typeof(FileSystemCatalog).Assembly.Location); }
        }

        public string ApplicationDirectory
        {
            get { return Path.GetDirectoryName((System.Reflection.Assembly.GetEntryAssembly() ?? typeof(FileSystemCatalog).Assembly).Location); }
        }

        public string FlashDiskRoot { get { return Path.Combine(_rootDirectory, "FlashDisk"); } }
        public string InternalSdCardRoot { get { return Path.Combine(_rootDirectory, "SDCard"); } }

        /// <summary>
        /// The attached USB disks: the directories "UsbDisk", "UsbDisk2", ... below the root.
        /// </summary>
        public ReadOnlyCollection<string> UsbDiskRoots
        {
            get
            {
                var roots = System.IO.Directory.Exists(_rootDirectory)
                    ? System.IO.Directory.GetDirectories(_rootDirectory, "UsbDisk*").OrderBy(d => d, StringComparer.Ordinal).ToList()
                    : new System.Collections.Generic.List<string>();
                return roots.AsReadOnly();
            }
        }

        public string SystemDataDirectory { get { return Path.Combine(FlashDiskRoot, "System"); } }
        public string TerminalApplicationDirectory { get { return Path.Combine(FlashDiskRoot, "Application"); } }
        public string TerminalApplicationExecutableFilePath { get { return Path.Combine(TerminalApplicationDirectory, "MainApplication.exe"); } }
        public string ProductSoftwareInfoXmlPath { get { return Path.Combine(Path.Combine(SystemDataDirectory, "ProductSoftwareInfo"), "ProductSoftwareInfo.xml"); } }
        public string TypeDataDirectory { get { return Path.Combine(SystemDataDirectory, "TerminalTypeData"); } }
        public string TypeDatabaseFilePath { get { return Path.Combine(TypeDataDirectory, "TypeData.sqlite"); } }
        public string ConfigurationFilePath { get { return Path.Combine(SystemDataDirectory, "DaVinci.config"); } }
        public string CryptoStoreDirectory { get { return Path.Combine(FlashDiskRoot, "CryptoStore"); } }

        public string CurrentPersistenceDirectory { get { return Path.Combine(InternalSdCardRoot, "CurrentPersistency"); } }
        public string DaVinciDatabaseFilePath { get { return Path.Combine(CurrentPersistenceDirectory, "DaVinci.sqlite"); } }
        public string PreviousPersistencyDirectory { get { return Path.Combine(InternalSdCardRoot, "PreviousPersistency"); } }
        public string HistoryDirectory { get { return Path.Combine(InternalSdCardRoot, "History"); } }
        public string HistoryDatabaseFilePath { get { return Path.Combine(HistoryDirectory, "History.sqlite"); } }
        public string DeviceSoftwareDirectory { get { return Path.Combine(InternalSdCardRoot, "DeviceSoftware"); } }
        public string LogDirectory { get { return Path.Combine(InternalSdCardRoot, "Log"); } }
        public string SystemTestDirectory { get { return Path.Combine(InternalSdCardRoot, "SystemTest"); } }
        public string TempDirectory { get { return Path.Combine(InternalSdCardRoot, "Temp"); } }
        public string PersistencyRollbackDirectory { get { return Path.Combine(TempDirectory, "PersistencyRollback"); } }
        public string NewPersistencyDirectory { get { return Path.Combine(TempDirectory, "NewPersistency"); } }
        public string InstallationInfoDirectory { get { return Path.Combine(TempDirectory, "InstallationInfo"); } }
        public string InstallationInfoOldFirmwareVersionDirectory { get { return Path.Combine(InstallationInfoDirectory, "OldFirmwareVersion"); } }
        public string InstallationInfoNewFirmwareVersionDirectory { get { return Path.Combine(InstallationInfoDirectory, "NewFirmwareVersion"); } }

        public void Dispose()
        {
            UsbDriveEvent = null;
        }
    }
}
