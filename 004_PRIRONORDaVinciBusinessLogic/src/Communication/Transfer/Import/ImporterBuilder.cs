namespace PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer.Import
{
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.FileSystem;
    using PRIRONOR.DaVinci.BusinessLogic.Communication.Encoding;
    using PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer.Import.Conflicts;
    using PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer.Import.Settings;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Threading;

    using FileService = PRIRONOR.DaVinci.BusinessLogic.Communication.FileService.FileService;

    /// <summary>
    /// Bulider class for the <see cref="ImporterBuilder"/> zip file transfer.
    /// </summary>
    internal class ImporterBuilder
    {
        /// <summary>
        /// The import conflict manager.
        /// </summary>
        private readonly IImportConflictManager _importConflictManager;

        /// <summary>
        /// The configuration area importer.
        /// </summary>
        private readonly ConfigurationAreaImporter _configurationAreaImporter;

        /// <summary>
        /// The absolute name of the import file (target), i.e. the file to be imported.
        /// </summary>
        private string _importFileAbsolutePath;

        /// <summary>
        /// The transaction service to be used within the import process.
        /// </summary>
        private readonly ILockTransactionScopeFactory _transactionService;

        /// <summary>
        /// The file system.
        /// </summary>
        private readonly IFileSystem _fileSystem;

        /// <summary>
        /// The worker.
        /// </summary>
        private readonly IWorker _worker;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImporterBuilder"/> class.
        /// </summary>
        /// <param name="transactionService">
        /// The transaction service.
        /// </param>
        /// <param name="configurationAreaImporter">
        /// The configuration area importer.
        /// </param>
        /// <param name="importConflictManager">
        /// The import conflict manager.
        /// </param>
        /// <param name="fileSystem">
        /// The file system.
        /// </param>
        /// <param name="worker">
        /// The worker.
        /// </param>
        public ImporterBuilder(
            ILockTransactionScopeFactory transactionService,
            ConfigurationAreaImporter configurationAreaImporter,
            IImportConflictManager importConflictManager,
            IFileSystem fileSystem,
            IWorker worker)
        {
            // Every collaborator is checked here, so a missing dependency fails when the builder
            // is constructed rather than later when Build hands it to the importer.
            _transactionService = transactionService.ThrowIfNull("transactionService");
            _configurationAreaImporter = configurationAreaImporter.ThrowIfNull("configurationAreaImporter");
            _importConflictManager = importConflictManager.ThrowIfNull("importConflictManager");
            _fileSystem = fileSystem.ThrowIfNull("fileSystem");
            _worker = worker.ThrowIfNull("worker");
        }

        /// <summary>
        /// Builds the zip file transfer.
        /// </summary>
        /// <returns>
        /// Returns the builded <see cref="ImporterBuilder"/>.
        /// </returns>
        internal Importer Build()
        {
            // The importer receives the same dependency instances held by this builder, so
            // importers built from one builder share the transaction factory, conflict manager,
            // file system and worker.
            var importer = new Importer(_transactionService, _configurationAreaImporter, _importConflictManager, _fileSystem, _worker);
            // Each Build call creates its own file service with a Base64 decoder, so content read
            // from the import file is Base64-decoded before use.
            var fileService = new FileService { Decoder = new Base64Decoder() };
            importer.FileService = fileService;
            // If WithImportFileNameAbsolutePath was never called, this assigns null; the director
            // always sets the path before calling Build.
            importer.ImportFileNameAbsolutePath = _importFileAbsolutePath;
            return importer;
        }

        /// <summary>
        /// Fluent interface builder method. Provides the name of the import file (target).
        /// </summary>
        /// <param name="importFileAbsolutePath">
        /// Absolute name of the file (target) of the import.
        /// </param>
        /// <returns>
        /// Returns the builded <see cref="ImporterBuilder"/>.
        /// </returns>
        internal ImporterBuilder WithImportFileNameAbsolutePath(string importFileAbsolutePath)
        {
            // Only null is rejected here; checking whether the name is valid is left to the
            // director, which does it before calling this.
            _importFileAbsolutePath = importFileAbsolutePath.ThrowIfNull("importFileAbsolutePath");
            // Returning this lets the path setter and Build be chained in one expression.
            return this;
        }
    }
}
