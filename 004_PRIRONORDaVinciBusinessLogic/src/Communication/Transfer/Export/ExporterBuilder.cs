/*
 * Builds a ready-to-use Exporter from its dependencies. The constructor checks the services for
 * null but not the export path or the bridge serial number. Each call to Build creates a new
 * Exporter and a new FileService with a Base64Encoder, and assigns the two properties that
 * Exporter.Export needs before it runs.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer.Export
{
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.FileSystem;
    using PRIRONOR.DaVinci.Base.ZipStrategy;
    using PRIRONOR.DaVinci.BusinessLogic.Communication.Encoding;
    using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater;
    using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
    using PRIRONOR.DaVinci.Database;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using System.Net;

    using PRIRONOR.DaVinci.BusinessLogic.Communication.FileServer;

    internal class ExporterBuilder
    {
        /// <summary>
        /// Holds the most recently built exporter, and each call to Build overwrites it.
        /// </summary>
        private Exporter _exporter;

        private readonly IAuditTrailService _auditTrailService;
        private readonly IDaVinciDatabase _daVinciDatabase;
        private readonly Factory<string, string, string, IDaVinciDatabase> _createDaVinciDatabase;
        private readonly IFileSystem _fileSystem;
        private readonly ILockTransactionScopeFactory _lockTransactionScopeFactory;
        private readonly Factory<string, NetworkCredential, INetworkConnection> _createNetworkConnection;
        private readonly IProductSoftwareInfo _productSoftwareInfo;
        private readonly string _exportDirectoryAbsolutePath;
        private readonly IWorker _worker;
        private readonly IZipFileService _zipFileService;
        private readonly string _bridgeSerialNumber;

        public ExporterBuilder(IAuditTrailService auditTrailService,
                               IDaVinciDatabase daVinciDatabase,
                               Factory<string, string, string, IDaVinciDatabase> createDaVinciDatabase,
                               IFileSystem fileSystem,
                               ILockTransactionScopeFactory lockTransactionScopeFactory,
                               Factory<string, NetworkCredential, INetworkConnection> createNetworkConnection,
                               IProductSoftwareInfo productSoftwareInfo,
                               string exportDirectoryAbsolutePath,
                               IWorker worker, 
                               IZipFileService zipFileService, 
                               string bridgeSerialNumber)
        {
            _auditTrailService = ParameterHelper.ThrowIfNull(auditTrailService, "auditTrailService");
            _daVinciDatabase = ParameterHelper.ThrowIfNull(daVinciDatabase, "daVinciDatabase");
            _createDaVinciDatabase = ParameterHelper.ThrowIfNull(createDaVinciDatabase, "createDaVinciDatabase");
            _fileSystem = ParameterHelper.ThrowIfNull(fileSystem, "fileSystem");
            _lockTransactionScopeFactory = ParameterHelper.ThrowIfNull(lockTransactionScopeFactory, "lockTransactionScopeFactory");
            _createNetworkConnection = ParameterHelper.ThrowIfNull(createNetworkConnection, "createNetworkConnection");
            _productSoftwareInfo = ParameterHelper.ThrowIfNull(productSoftwareInfo, "productSoftwareInfo");
            // Neither this path nor the bridge serial number is checked. A null path fails only
            // when Exporter combines it into a file name.
            _exportDirectoryAbsolutePath = exportDirectoryAbsolutePath;
            // The name passed for the worker argument differs from the parameter name, so a
            // failure here reports "workTer".
            _worker = ParameterHelper.ThrowIfNull(worker, "workTer");
            _zipFileService = ParameterHelper.ThrowIfNull(zipFileService, "zipFileService");
            _bridgeSerialNumber = bridgeSerialNumber;
        }

        public Exporter Build()
        {
            _exporter = new Exporter(_auditTrailService, _daVinciDatabase, _createDaVinciDatabase, _fileSystem,
                                     _lockTransactionScopeFactory, _createNetworkConnection, _productSoftwareInfo,
                                     _worker, _zipFileService, _bridgeSerialNumber);

            // Every exporter gets its own FileService whose encoder is a Base64Encoder.
            // Exporter.EncodeExportFile rewrites the archive through this service.
            var fileService = new Communication.FileService.FileService { Encoder = new Base64Encoder() };

            // These are properties rather than constructor arguments. Exporter.Export calls
            // FileService and uses ExportDirectoryAbsolutePath at once, so both are set before the
            // exporter is returned.
            _exporter.FileService = fileService;
            _exporter.ExportDirectoryAbsolutePath = _exportDirectoryAbsolutePath;

            return _exporter;
        }
    }
}
