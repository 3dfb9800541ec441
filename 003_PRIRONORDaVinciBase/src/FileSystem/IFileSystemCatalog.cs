/*
 * Publishes named locations of the storage layout as read-only properties. These include directory
 * paths, file paths for the databases, configuration and terminal executable, and storage roots
 * for the SD card, flash disk and USB disks. UsbDriveEvent carries UsbDeviceChangedEventArgs from
 * the operating-system interface. The catalog is disposable, so its owner must dispose it.
 */
using System;
using System.Collections.ObjectModel;
using PRIRONOR.Spectra.OperatingSystemInterface;

namespace PRIRONOR.DaVinci.Base.FileSystem
{
   public interface IFileSystemCatalog : IDisposable
   {
      event EventHandler<UsbDeviceChangedEventArgs> UsbDriveEvent;

      string ApplicationDirectory { get; }
      string CurrentPersistenceDirectory { get; }
      string DeviceSoftwareDirectory { get; }
      string LogDirectory { get; }
      string HistoryDirectory { get; }
      string ProductSoftwareInfoXmlPath { get; }
      string InternalSdCardRoot { get; }
      string FlashDiskRoot { get; }
      string TempDirectory { get; }
      string TypeDataDirectory { get; }
      /// <summary>
      /// This is a ReadOnlyCollection, so callers can read the USB roots but cannot add or remove
      /// entries.
      /// </summary>
      ReadOnlyCollection<string> UsbDiskRoots { get; }
      string SystemDataDirectory { get; }
      string PreviousPersistencyDirectory { get; }
      string PersistencyRollbackDirectory { get; }
      string NewPersistencyDirectory { get; }
      string DaVinciDatabaseFilePath { get; }
      string HistoryDatabaseFilePath { get; }
      string TypeDatabaseFilePath { get; }
      string InstallationInfoDirectory { get; }
      string InstallationInfoOldFirmwareVersionDirectory { get; }
      string InstallationInfoNewFirmwareVersionDirectory { get; }
      string TerminalApplicationExecutableFilePath { get; }
      string TerminalApplicationDirectory { get; }
      string CryptoStoreDirectory { get; }
      string SystemTestDirectory { get; }
      string ConfigurationFilePath { get; }
   }
}
