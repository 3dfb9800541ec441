namespace PRIRONOR.DaVinci.Base.ZipStrategy
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    using log4net;

    using PRIRONOR.DaVinci.Base.FileSystem;

    /// <summary>
    /// Service that checks and replaces updates in the backup.
    /// This class is used by the external and the internal update process.
    /// </summary>
    public class ZipFileService : IZipFileService
    {
        /// <summary>
        /// The zip file strategy.
        /// </summary>
        private readonly IZipFileService _zipFileStrategy;

        /// <summary>
        /// Logger for the class.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(ZipFileService));

        /// <summary>
        /// Initializes a new instance of the <see cref="ZipFileService"/> class.
        /// </summary>
        /// <param name="fileSystem">The file system.</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "fileSystem",
            Justification = "Used in non WEC7 code.")]
        public ZipFileService(IFileSystem fileSystem)
        {
            // The file system parameter is not used; every operation goes to a ZipFileStrategy
            // created here.
            this._zipFileStrategy = new ZipFileStrategy();
        }

        /// <summary>
        /// Packages the files to a zip archive.
        /// </summary>
        /// <param name="zipFileName">Name of the zip file.</param>
        /// <param name="fileNames">The file names.</param>
        /// <param name="preserveDirectoryHierarchy">if set to <c>true</c> [preserve directory hierarchy].</param>
        /// <param name="directoryPathInArchive">The directory path in archive.</param>
        public void CreateZipArchive(string zipFileName, IEnumerable<string> fileNames, bool preserveDirectoryHierarchy, string directoryPathInArchive)
        {
            Log.Info("Creating zip archive " + zipFileName);
            // The strategy logs the same message itself, so each call is logged twice.
            this._zipFileStrategy.CreateZipArchive(zipFileName, fileNames, preserveDirectoryHierarchy, directoryPathInArchive);
        }

        /// <summary>
        /// Appends the files to zip archive.
        /// </summary>
        /// <param name="zipFileName">Name of the zip file.</param>
        /// <param name="fileNames">The file names.</param>
        /// <param name="preserveDirectoryHierarchy">if set to <c>true</c> [preserve directory hierarchy].</param>
        /// <param name="directoryPathInArchive">The directory path in archive.</param>
        public void AppendFilesToZipArchive(string zipFileName, IEnumerable<string> fileNames, bool preserveDirectoryHierarchy, string directoryPathInArchive)
        {
            Log.Info("Appending files to zip archive " + zipFileName);
            this._zipFileStrategy.AppendFilesToZipArchive(zipFileName, fileNames, preserveDirectoryHierarchy, directoryPathInArchive);
        }

        /// <summary>
        /// Extracts all files from zip archive.
        /// </summary>
        /// <param name="zipFileName">Name of the zip file.</param>
        /// <param name="directory">The destination directory.</param>
        public void ExtractAllFromZipArchive(string zipFileName, string directory)
        {
            Log.Info("Extracting files from zip archive " + zipFileName);
            this._zipFileStrategy.ExtractAllFromZipArchive(zipFileName, directory);
        }

        /// <summary>
        /// Gets file names from zip archive.
        /// </summary>
        /// <param name="zipFileName">Name of the zip file.</param>
        /// <returns>List of file names</returns>
        public IEnumerable<string> GetFileNamesFromZipArchive(string zipFileName)
        {
            // Unlike the other operations, this call is not logged here.
            return this._zipFileStrategy.GetFileNamesFromZipArchive(zipFileName);
        }
    }
}
