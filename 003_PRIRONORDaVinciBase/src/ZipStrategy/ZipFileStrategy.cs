namespace PRIRONOR.DaVinci.Base.ZipStrategy
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Text;

    using Ionic.Zip;
    using Ionic.Zlib;

    using log4net;

    using PRIRONOR.Spectra.BaseFramework;

    /// <summary>
    /// Handles packaging zip archives.
    /// </summary>
    public class ZipFileStrategy : IZipFileService
    {
        /// <summary>
        /// Logger for the class.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(ZipFileStrategy));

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

            // The writer picks up the library status lines and logs only the skipped entries,
            // tagged with this context.
            using (var textWriter = new ZipFileTextWriter("CreateZipArchive " + zipFileName))
            using (var zip = new Ionic.Zip.ZipFile())
            {
                // Files that cannot be read are skipped, not thrown, so the archive can be saved
                // with fewer entries than asked for.
                zip.ZipErrorAction = ZipErrorAction.Skip;
                zip.StatusMessageTextWriter = textWriter;

                zip.AddFiles(fileNames, preserveDirectoryHierarchy, directoryPathInArchive);
                // The archive is written to the given file name, which replaces any file already
                // there.
                zip.Save(zipFileName);
            }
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

            using (var textWriter = new ZipFileTextWriter("AppendZipArchive " + zipFileName))
            using (var zip = Ionic.Zip.ZipFile.Read(zipFileName))
            {
                zip.ZipErrorAction = ZipErrorAction.Skip;
                zip.StatusMessageTextWriter = textWriter;
                zip.AddFiles(fileNames, preserveDirectoryHierarchy, directoryPathInArchive);
                zip.Save(zipFileName);
            }
        }

        /// <summary>
        /// Extracts all files from zip archive.
        /// </summary>
        /// <param name="zipFileName">Name of the zip file.</param>
        /// <param name="directory">The destination directory.</param>
        public void ExtractAllFromZipArchive(string zipFileName, string directory)
        {
            Log.Info("Extracting files from zip archive " + zipFileName);

            try
            {
                // The context text says AppendZipArchive, so extract warnings appear in the log
                // under that name.
                using (var textWriter = new ZipFileTextWriter("AppendZipArchive " + zipFileName))
                using (var zip = Ionic.Zip.ZipFile.Read(zipFileName))
                {
                    zip.ZipErrorAction = ZipErrorAction.Skip;
                    zip.StatusMessageTextWriter = textWriter;
                    // Entries that fail are skipped. The catch below turns only zlib decompression
                    // errors into InvalidDataException; other errors pass unchanged.
                    zip.ExtractAll(directory);
                }
            }
            catch (ZlibException ex)
            {
                throw new InvalidDataException(
                    StringHelper.Format("Exception during extracting '{0}' to directory {1}'", zipFileName, directory),
                    ex);
            }
        }

        /// <summary>
        /// Gets file names from zip archive.
        /// </summary>
        /// <param name="zipFileName">Name of the zip file.</param>
        /// <returns>
        /// List of file names.
        /// </returns>
        public IEnumerable<string> GetFileNamesFromZipArchive(string zipFileName)
        {
            try
            {
                using (var zip = Ionic.Zip.ZipFile.Read(zipFileName))
                {
                    // The names are read before the archive is disposed at the end of the using
                    // block.
                    return zip.EntryFileNames;
                }
            }
            catch (System.Exception ex)
            {
                // Every failure to open, including a missing file, surfaces as
                // InvalidDataException with the original as its inner exception.
                throw new InvalidDataException(StringHelper.Format("Exception during opening the zip file '{0}'", zipFileName), ex);
            }
        }

        /// <summary>
        /// Zip file text writer.
        /// </summary>
        private class ZipFileTextWriter : TextWriter
        {
            /// <summary>
            /// Logger for the class.
            /// </summary>
            private readonly string _logContext;

            /// <summary>
            /// Initializes a new instance of the <see cref="ZipFileTextWriter"/> class.
            /// </summary>
            /// <param name="logContext">Logger for the class.</param>
            public ZipFileTextWriter(string logContext)
                : base(CultureInfo.InvariantCulture)
            {
                // The writer only filters status lines into the log; it writes nothing else.
                this._logContext = logContext;
            }

            /// <summary>
            /// When overridden in a derived class, returns the character encoding in which the output is written.
            /// </summary>
            /// <returns>
            /// The character encoding in which the output is written.
            /// </returns>
            public override Encoding Encoding
            {
                get
                {
                    return Encoding.UTF8;
                }
            }

            /// <summary>
            /// Writes a string followed by a line terminator to the text string or stream.
            /// </summary>
            /// <param name="value">The string to write. If <paramref name="value"/> is null, only the line terminator is written.</param>
            /// <exception cref="T:System.ObjectDisposedException">The <see cref="T:System.IO.TextWriter"/> is closed. </exception>
            /// <exception cref="T:System.IO.IOException">An I/O error occurs. </exception>
            public override void WriteLine(string value)
            {
                // Only lines containing "Skipping" are logged, as warnings. A null value would
                // throw here.
                if (value.Contains("Skipping"))
                {
                    Log.WarnFormat("{0} {1}", this._logContext, value);
                }
            }
        }
    }
}
