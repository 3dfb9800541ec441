/*
 * Validates an export directory path and assembles an Exporter through ExporterBuilder from
 * collaborators captured once at construction. The constructor stores eleven dependencies. Create
 * checks the path, picks the bridge serial number to stamp on the export, and passes the stored
 * dependencies plus those two values to a new builder. It returns that builder's Build result.
 * Because every Create call makes a new builder, one director can produce several exporters for
 * different directories, all given the same service references.
 */
using System;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.BusinessLogic.Communication.FileServer;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Common;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.DaVinci.Base.ZipStrategy;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer.Export
{
    /// <summary>
    /// Exporter Director used to create an Exporter
    /// </summary>
    /// <remarks>Use the Exporter Builder</remarks>
    /// <seealso cref="ExporterBuilder"/>
    internal class ExporterDirector
    {
        private readonly IDaVinciApplication _daVinciApplication;
        private readonly IAuditTrailService _auditTrailService;
        private readonly IDaVinciDatabase _daVinciDatabase;
        /// <summary>
        /// Never called here; every builder receives this factory unchanged.
        /// </summary>
        private readonly Factory<string, string, string, IDaVinciDatabase> _createDaVinciDatabase;
        private readonly IFileSystem _fileSystem;
        /// <summary>
        /// Read only in Create, and only when the application is not in the BridgeError state.
        /// </summary>
        private readonly ILoadcellSettings _loadcellSettings;
        private readonly ILockTransactionScopeFactory _lockTransactionScopeFactory;
        /// <summary>
        /// Not used by the director itself; it is handed to each builder unchanged.
        /// </summary>
        private readonly Factory<string, System.Net.NetworkCredential, INetworkConnection> _createNetworkConnection;
        private readonly IProductSoftwareInfo _productSoftwareInfo;
        private readonly IWorker _worker;
        private readonly IZipFileService _zipFileService;


        /// <summary>
        /// Every argument goes through ParameterHelper.ThrowIfNull, and the value it returns is
        /// what gets stored in the matching readonly field.
        /// </summary>
        public ExporterDirector(IDaVinciApplication daVinciApplication, 
                                IAuditTrailService auditTrailService, 
                                IDaVinciDatabase daVinciDatabase, 
                                Factory<string, string, string, IDaVinciDatabase> createDaVinciDatabase, 
                                IFileSystem fileSystem,
                                ILoadcellSettings loadcellSettings,
                                ILockTransactionScopeFactory lockTransactionScopeFactory,
                                Factory<string, System.Net.NetworkCredential, INetworkConnection> createNetworkConnection,
                                IProductSoftwareInfo productSoftwareInfo, 
                                IWorker worker,
                                IZipFileService zipFileService)
        {
            _daVinciApplication = ParameterHelper.ThrowIfNull(daVinciApplication, "daVinciApplication");
            _auditTrailService = ParameterHelper.ThrowIfNull(auditTrailService, "auditTrailService");
            _daVinciDatabase = ParameterHelper.ThrowIfNull(daVinciDatabase, "daVinciDatabase");
            _createDaVinciDatabase = ParameterHelper.ThrowIfNull(createDaVinciDatabase, "createDaVinciDatabase");
            _fileSystem = ParameterHelper.ThrowIfNull(fileSystem, "fileSystem");
            _loadcellSettings = ParameterHelper.ThrowIfNull(loadcellSettings, "loadcellSettings");
            _lockTransactionScopeFactory = ParameterHelper.ThrowIfNull(lockTransactionScopeFactory, "lockTransactionScopeFactory");
            _createNetworkConnection = ParameterHelper.ThrowIfNull(createNetworkConnection, "createNetworkConnection");
            _productSoftwareInfo = ParameterHelper.ThrowIfNull(productSoftwareInfo, "productSoftwareInfo");
            _worker = ParameterHelper.ThrowIfNull(worker, "worker");
            _zipFileService = ParameterHelper.ThrowIfNull(zipFileService, "zipFileService");
        }

        /// <summary>
        /// Returns a freshly built exporter for the given directory. The path is checked first, so
        /// a null or rejected path throws before any builder is created.
        /// </summary>
        internal Exporter Create(string exportDirectoryAbsolutePath)
        {
            CheckDirectory(exportDirectoryAbsolutePath);

            // In the BridgeError state, the fixed text UnknownBridgeSerialNr is used and the
            // loadcell settings are not read at all. In any other state, the current
            // BridgeSerialNumber is taken. The state is read on each call, so a state change
            // between two Create calls gives different serial numbers.
            string balanceSerialNumber = _daVinciApplication.OperationState == OperationState.BridgeError ? "UnknownBridgeSerialNr"
                                                                                                          : _loadcellSettings.BridgeSerialNumber;
            // The path and serial number come from this call, while every other argument is a
            // field shared by all exporters this director creates.
            var exporter = new ExporterBuilder(_auditTrailService, 
                                               _daVinciDatabase,
                                               _createDaVinciDatabase,
                                               _fileSystem,
                                               _lockTransactionScopeFactory,
                                               _createNetworkConnection,
                                               _productSoftwareInfo,
                                               exportDirectoryAbsolutePath,
                                               _worker,
                                               _zipFileService,
                                               balanceSerialNumber)
                                                    .Build();
            return exporter;
        }

        /// <summary>
        /// Null is reported as ArgumentNullException before validation, so IsValidFileName never
        /// receives null. A path that IsValidFileName rejects becomes ArgumentOutOfRangeException
        /// naming the parameter.
        /// </summary>
        private static void CheckDirectory(string exportDirectoryAbsolutePath)
        {
            if (exportDirectoryAbsolutePath == null)
            {
                throw new ArgumentNullException("exportDirectoryAbsolutePath");
            }

            if (!FileSystemUtility.IsValidFileName(exportDirectoryAbsolutePath))
            {
                throw new ArgumentOutOfRangeException("exportDirectoryAbsolutePath", "Invalid export directory.");
            }
        }
    }
}
