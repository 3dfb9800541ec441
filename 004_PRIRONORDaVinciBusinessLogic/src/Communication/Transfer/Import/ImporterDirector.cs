namespace PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer.Import
{
    using System;

    using PRIRONOR.DaVinci.BusinessLogic.Communication.Common;
    using PRIRONOR.Spectra.BaseFramework;

    /// <summary>
    /// Director class for the zip file transfer.
    /// </summary>
    internal class ImporterDirector
    {
        /// <summary>
        /// The ImporterBuilder.
        /// </summary>
        private ImporterBuilder _importerBuilder;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImporterDirector"/> class.
        /// </summary>
        /// <param name="importerBuilder">The zip file transfer builder to be used.</param>
        public ImporterDirector(ImporterBuilder importerBuilder)
        {
            // The director keeps a single builder, so each Create call overwrites the path stored
            // on that builder before building.
            _importerBuilder = importerBuilder.ThrowIfNull("importerBuilder");
        }

        /// <summary>
        /// Direct the construction of a essential zip file transfer.
        /// </summary>
        /// <param name="importFileAbsolutePath">
        /// Absolute file name of the import file.
        /// </param>
        /// <returns>
        /// Returns the initialized <see cref="Importer"/>.
        /// </returns>
        internal Importer Create(string importFileAbsolutePath)
        {
            // The name is validated before the builder is touched, so an invalid name leaves the
            // builder's stored path unchanged.
            CheckFileName(importFileAbsolutePath);
            return _importerBuilder.WithImportFileNameAbsolutePath(importFileAbsolutePath).Build();
        }

        /// <summary>
        /// Checks the file name against validity.
        /// </summary>
        /// <param name="transferFileAbsoluteFilename">The file name to check.</param>
        /// <exception cref="ArgumentNullException">Thrown when parameter <paramref name="transferFileAbsoluteFilename"/> is null.</exception>
        /// <exception cref="ArgumentOutOfRangeException">Thrown when parameter <paramref name="transferFileAbsoluteFilename"/> is not valid.</exception>
        private static void CheckFileName(string transferFileAbsoluteFilename)
        {
            // This null check keeps the documented ArgumentNullException for this parameter,
            // before the name itself is validated.
            if (transferFileAbsoluteFilename == null)
            {
                throw new ArgumentNullException("transferFileAbsoluteFilename");
            }

            // A non-null name that the file system utility rejects is reported as
            // ArgumentOutOfRangeException, so callers can tell it apart from a missing name.
            if (!FileSystemUtility.IsValidFileName(transferFileAbsoluteFilename))
            {
                throw new ArgumentOutOfRangeException("transferFileAbsoluteFilename", "Invalid import file name.");
            }
        }
    }
}
