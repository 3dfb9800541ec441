/*
 * Decides whether the internal SD card has room to install a package. It compares the card's free
 * bytes with an estimate built from the sizes of the package file and the database file.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using log4net;

namespace PRIRONOR.Newton.Updater
{
  internal static class FirmwareUpdateStorageCheck
  {
    private static readonly ILog Log = LogManager.GetLogger(typeof(FirmwareUpdateStorageCheck));

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    public static bool HasEnoughStorageForInstallation (string newPackageFile)
    {
      try
      {
        ulong freespaceInBytes;
        ulong totalBytes;
        ulong availableBytesToUser;
        NativeMethods.GetDiskFreeSpaceEx(BaseDirectories.InternalSdCardRootDirectory,
                                         out freespaceInBytes, out totalBytes, out availableBytesToUser);

        var packageSize = (ulong)new FileInfo(newPackageFile).Length;
        var databaseSize = (ulong)(File.Exists(PersistencyDirectories.DatabaseFileName) ? new FileInfo(PersistencyDirectories.DatabaseFileName).Length : 0);

        // For example, a 100 MB package and a 20 MB database need 400 + 60 = 460 MB; a missing
        // database counts as 0.
        var installationSize = 4 * packageSize;
        // 1 for unpacking persistency, 2 for persistency rollback backup
        installationSize += 3 * databaseSize;

        return freespaceInBytes >= installationSize;
      }
      catch (Exception exception)
      {
        Log.Error("Exception during storage check: ", exception);
        // Any failure, such as a missing package file, is logged and treated as not enough
        // storage.
        return false;
      }
    }
  }
}
