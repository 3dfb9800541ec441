namespace PRIRONOR.Newton.Updater
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.Spectra.BaseFramework;

    /// <summary>
    /// This class provides logic to determine the status of a storage.
    /// </summary>
    public class StorageLocation
    {
        private readonly string _rootDirectory;
        private readonly int _storageFullThreshold = 100;

        /// <summary>
        /// Initializes a new instance of the <see cref="StorageLocation" /> class.
        /// </summary>
        /// <param name="rootDirectory">The root directory of the storage to check.</param>
        public StorageLocation(string rootDirectory)
        {
            _rootDirectory = rootDirectory;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StorageLocation" /> class.
        /// </summary>
        /// <param name="rootDirectory">The root directory of the storage to check.</param>
        /// <param name="storageFullThreshold">The storage is used up to this size then the <see cref="StorageLocationStatus.Full" /> is returned.</param>
        public StorageLocation(string rootDirectory, int storageFullThreshold)
        {
            _rootDirectory = rootDirectory;
            _storageFullThreshold = storageFullThreshold;
        }

        /// <summary>
        /// Determines the status of a storage.
        /// </summary>
        /// <returns>
        /// Returns the status of a storage.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public StorageLocationStatus CheckStatus()
        {
            if (!Directory.Exists(_rootDirectory))
            {
                return StorageLocationStatus.NotAvailable;
            }

            // Checks run in a fixed order: Full is reported before any write is tried, so a full
            // drive is never written to and never reported as WriteProtected or Corrupt.
            try
            {
                // Storage is full
                if (this.Info.UsedSpaceInPercent >= _storageFullThreshold)
                {
                    return StorageLocationStatus.Full;
                }

                // Try to create a dummy directory
                var dummyDirectory = Path.Combine(_rootDirectory, "Temp_WriteProtectionTest");
                DirectoryHelper.CreateEmptyDirectory(dummyDirectory);

                // Creation can fail without throwing, so the directory is checked again and a
                // missing one counts as damaged storage.
                if (!Directory.Exists(dummyDirectory))
                {
                    return StorageLocationStatus.Corrupt;
                }

                // The test directory is removed so that repeated checks leave nothing behind on
                // the storage.
                DirectoryHelper.DeleteRecursive(dummyDirectory);
            }
            catch (UnauthorizedAccessException)
            {
                return StorageLocationStatus.WriteProtected;
            }
            catch (Exception)
            {
                return StorageLocationStatus.Corrupt;
            }

            return StorageLocationStatus.Available;
        }

        /// <summary>
        /// Gets the storage info.
        /// </summary>
        /// <value>
        /// The storage info.
        /// </value>
        public StorageInfo Info
        {
            get
            {
                // The return value of the native call is not checked, so on failure the figures
                // passed to StorageInfo are not meaningful.
                ulong freeBytesAvailable, totalNumberOfBytes, totalNumberOfFreeBytes;
                NativeMethods.GetDiskFreeSpaceEx(_rootDirectory, out freeBytesAvailable, out totalNumberOfBytes, out totalNumberOfFreeBytes);

                return new StorageInfo(totalNumberOfBytes, totalNumberOfFreeBytes);
            }
        }
    }
}
