using log4net;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater
{
    /// <summary>
    /// Object used to check if the terminal data partition has enough space for the update process (installation or rollback).
    /// </summary>
    internal static class FirmwareUpdateStorageCheck
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(FirmwareUpdateStorageCheck));

        /// <summary>
        /// Gets the file system in use, everything has to be wrapped in File System Object FSO and should be passed in like this (rather than just PRIRONOR.Base.File.Copy).
        /// </summary>
        private static IFileSystem FileSystem
        {
            get
            {
                return ServiceLocator.Default.GetInstance<IFileSystem>();
            }
        }

        /// <summary>
        /// Checks the storage size for installation.
        /// </summary>
        /// <param name="newPackageFile">The new package file.</param>
        /// <returns><code>true</code> if enough storage size is available, <code>false</code> otherwise.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static bool HasEnoughStorageForInstallation(string newPackageFile)
        {
            try
            {
                // Free space is measured on the partition behind the internal SD card root, and
                // all required sizes are compared against it in bytes.
                ulong freeSpaceInTerminalDataPartition = FileSystem.GetFreeDiskSpace(FileSystem.Catalog.InternalSdCardRoot).FreeSpaceInBytes;

                //// package can be 2x decrypted unsigned and 2x copied unsigned
                ulong newPackageFileSize = checked((ulong)new FileInfo(newPackageFile).Length);
                // A missing database file counts as zero bytes, so that only the package term
                // applies.
                ulong db = FileSystem.File.Exists(FileSystem.Catalog.DaVinciDatabaseFilePath) ? checked((ulong)new FileInfo(FileSystem.Catalog.DaVinciDatabaseFilePath).Length) : 0;
                // The package is counted four times: it can be decrypted twice and copied twice.
                // For example, a 100 MB package with a 50 MB database needs 400 + 150 = 550 MB
                // free.
                ulong requiredStorageSize = checked(newPackageFileSize * 4);

                ////db can be x2 copied temporary at update
                requiredStorageSize = checked(requiredStorageSize + (db * 3));

                // A checked overflow, a missing package file or any other exception ends in the
                // catch and reports not enough storage.
                return freeSpaceInTerminalDataPartition >= requiredStorageSize;
            }
            catch (Exception e)
            {
                Log.Error("Exception during storage check: ", e);
                return false;
            }
        }
    }
}
