/*
 * Checks whether a storage directory can be used. In order, it checks that the directory exists,
 * then the used space against a percentage limit, then whether it can create and delete a test
 * directory. The result is a StorageLocationStatus. Disk figures and the file system service are
 * fetched again each time they are read.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Base
{
    public class StorageLocation
    {
        private readonly string _rootDirectory;
        /// <summary>
        /// The default of 100 means the location only counts as full once UsedSpaceInPercent
        /// reaches 100, which also happens when the capacity is zero.
        /// </summary>
        private readonly int _storageFullThreshold = 100;
        
        public StorageLocation(string rootDirectory)
        {
            _rootDirectory = rootDirectory;
        }

        public StorageLocation(string rootDirectory, int storageFullThreshold)
        {
            _rootDirectory = rootDirectory;
            _storageFullThreshold = storageFullThreshold;
        }

        private static IFileSystem FileSystem
        {
            get { return ServiceLocator.Default.GetInstance<IFileSystem>(); }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public StorageLocationStatus CheckStatus()
        {
            // A missing directory is reported before any disk query or write attempt is made.
            if (!FileSystem.Directory.Exists(_rootDirectory))
            {
                return StorageLocationStatus.NotAvailable;
            }

            try
            {
                // The limit is inclusive. With a limit of 90, a location that is 90 percent used
                // is reported as Full, and no write test is run.
                if (Info.UsedSpaceInPercent >= _storageFullThreshold)
                {
                    return StorageLocationStatus.Full;
                }

                // Creating a directory is the write test. If it still does not exist afterwards,
                // the storage is treated as Corrupt and the test directory is not cleaned up.
                var tempDirectory = Path.Combine(_rootDirectory, "Temp_WriteProtectionTest");
                DirectoryHelper.CreateEmptyDirectory(tempDirectory);
                if (!FileSystem.Directory.Exists(tempDirectory))
                {
                    return StorageLocationStatus.Corrupt;
                }
                DirectoryHelper.DeleteRecursive(tempDirectory);
            }
            catch (UnauthorizedAccessException)
            {
                // Access being denied while checking space or writing means WriteProtected. Any
                // other exception from those steps is reported as Corrupt.
                return StorageLocationStatus.WriteProtected;
            }
            catch(Exception)
            {
                // Directory exists but is corrupt
                return StorageLocationStatus.Corrupt;
            }

            return StorageLocationStatus.Available;
        }

        public StorageInfo Info
        {
            // Queries the file system on every read. CheckStatus therefore uses up-to-date
            // figures.
            get { return FileSystem.GetFreeDiskSpace(_rootDirectory); }
        }
    }
}
