/*
 * Wires up the file, WSDL, weighing protocol, operational data and alibi record CSV exporters,
 * plus a transfer service for import and export, from services the container already holds, and
 * registers them as static instances. One FileExporter, built on the output worker, the credential
 * storage service and the file system, is shared by the WSDL and weighing protocol exporters. The
 * transfer service pairs an import director with an export director. The import side is fed by a
 * conflict manager, a configuration area importer and an importer builder; the export side gets
 * factories for new databases and network connections. Dispose disposes the transfer service and
 * removes every registration in reverse order.
 */
using log4net;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.Base.ZipStrategy;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Communication.CsvExport;
using PRIRONOR.DaVinci.BusinessLogic.Communication.FileServer;
using PRIRONOR.DaVinci.BusinessLogic.Communication.FileService;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer.Export;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer.Import;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer.Import.Conflicts;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer.Import.Settings;
using PRIRONOR.DaVinci.BusinessLogic.Communication.XmlExport;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Export;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Common;
using PRIRONOR.DaVinci.BusinessLogic.License;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    /// <summary>
    /// Creates application's exporters.
    /// </summary>
    [CreatorDependency(typeof(IDaVinciApplication))]
    [CreatorDependency(typeof(DaVinciDatabase))]
    [CreatorDependency(typeof(IAuditTrailService))]
    [CreatorDependency(typeof(ICredentialStorageService))]
    [CreatorDependency(typeof(IInternalMethodFactory))]
    [CreatorDependency(typeof(Devices.Loadcell.ILoadcellSettings))]
    [CreatorDependency(typeof(ILockTransactionScopeFactory))]
    [CreatorDependency(typeof(IProductSoftwareInfo))]
    [CreatorDependency(typeof(IToleranceProfileService))]
    [CreatorDependency(typeof(IWeighingService))]
    [CreatorDependency(typeof(IWorker), Key = "OutputWorker")]
    [CreatorDependency(typeof(IFileSystem))]
    [CreatorDependency(typeof(ILicenseCheck))]
    [CreatorRegistration(typeof(ICsvExporter<Devices.AlibiMemory.AlibiRecord>))]
    [CreatorRegistration(typeof(IWebServicesDescriptionLanguageFileExporter))]
    [CreatorRegistration(typeof(IWeighingProtocolExporter))]
    [CreatorRegistration(typeof(IFileExporter))]
    [CreatorRegistration(typeof(IOperationalDataExporter))]
    [CreatorRegistration(typeof(ITransferService))]
    [CreatorDependency(typeof(IDateTimeService))]
    [CreatorDependency(typeof(IDateTimeAccess))]
    public class ExporterCreator : ICreator
    {
        /// <summary>
        /// Shared logger for this creator's lifecycle messages.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(ExporterCreator));

        /// <summary>
        /// Source of all dependencies and target of all registrations; Dispose unregisters from it.
        /// </summary>
        private readonly IocContainer _container;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExporterCreator" /> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public ExporterCreator(IocContainer container)
        {
            // A null container throws here rather than later in Create.
            _container = ParameterHelper.ThrowIfNull(container, "container");
        }

        /// <summary>
        /// Creates the exporters.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        public void Create()
        {
            // Every GetInstance call below needs its service registered already; the
            // CreatorDependency attributes list them.
            Log.Debug("Creating exporters");

            // Global dependencies
            var daVinciApplication = _container.GetInstance<IDaVinciApplication>();

            Devices.Loadcell.ILoadcellSettings loadcellSettings = _container.GetInstance<Devices.Loadcell.ILoadcellSettings>();
            var database = _container.GetInstance<DaVinciDatabase>();
            // The output worker goes to the file exporter, the importer builder and the exporter
            // director.
            var outputWorker = _container.GetInstance<IWorker>("OutputWorker");
            // Registered by FileServerServicesCreator; here it is passed only to the file
            // exporter.
            var credentialStorageService = _container.GetInstance<ICredentialStorageService>();
            var weighingService = _container.GetInstance<IWeighingService>();
            var toleranceProfileService = _container.GetInstance<IToleranceProfileService>();
            var internalMethodFactory = _container.GetInstance<IInternalMethodFactory>();
            var auditTrailService = _container.GetInstance<IAuditTrailService>();
            var fileSystem = _container.GetInstance<IFileSystem>();
            var lockTransactionScopeFactory = _container.GetInstance<ILockTransactionScopeFactory>();
            var productSoftwareInfo = _container.GetInstance<IProductSoftwareInfo>();
            var licenseCheck = _container.GetInstance<ILicenseCheck>();

            // A single FileExporter instance is registered as IFileExporter and is also wrapped by
            // the WSDL and weighing protocol exporters.
            var fileExporter = new FileExporter(outputWorker, credentialStorageService, fileSystem);
            // SystemSettings.Balance is a static setting passed directly rather than resolved from
            // the container.
            var wdlExporter = new WebServicesDescriptionLanguageFileExporter(fileExporter, SystemSettings.Balance);

            // Dependencies
            var dateTimeService = _container.GetInstance<IDateTimeService>();
            // Both date-time services are used only by the configuration area importer below.
            var dateTimeProvider = _container.GetInstance<IDateTimeAccess>();

            // Exporters
            _container.RegisterStaticInstance<IFileExporter>(fileExporter);
            _container.RegisterStaticInstance<IWebServicesDescriptionLanguageFileExporter>(wdlExporter);
            // The weighing protocol and alibi CSV exporters each get their own new FileService
            // instance.
            _container.RegisterStaticInstance<IWeighingProtocolExporter>(new WeighingProtocolExporter(fileExporter, new FileService()));
            // The operational data exporter depends only on the file system.
            _container.RegisterStaticInstance<IOperationalDataExporter>(new OperationalDataExporter(fileSystem));
            _container.RegisterStaticInstance<ICsvExporter<Devices.AlibiMemory.AlibiRecord>>(new AlibiRecordsCsvExporter(new FileService(), fileSystem));

            // Conflicts are checked against the live application database resolved above.
            var conflictManager = new ImportConflictManager(database);
            // Receives the lock transaction scope factory together with the weighing, tolerance
            // profile, method and license services, the file system, the loadcell settings and
            // both date-time services.
            var settingsImporter = new ConfigurationAreaImporter(
                lockTransactionScopeFactory,
                weighingService,
                toleranceProfileService,
                internalMethodFactory,
                licenseCheck,
                fileSystem,
                loadcellSettings,
                dateTimeService,
                dateTimeProvider);
            // The builder assembles importers from the settings importer and the conflict manager;
            // the director below drives it.
            var importerBuilder = new ImporterBuilder(
                lockTransactionScopeFactory,
                settingsImporter,
                conflictManager,
                fileSystem,
                outputWorker);
            var importerDirector = new ImporterDirector(importerBuilder);
            // Two delegates let the exporter director create objects on demand. One makes a new
            // DaVinciDatabase from database, history and type data file names, sharing the lock
            // transaction scope factory. The other makes a new NetworkConnection from a network
            // name and credentials. The live database is passed separately.
            var exporterDirector = new ExporterDirector(
                daVinciApplication,
                auditTrailService,
                database,
                (databaseFileName, historyFileName, typeDataFileName) => new DaVinciDatabase(lockTransactionScopeFactory, databaseFileName, historyFileName, typeDataFileName),
                fileSystem,
                loadcellSettings,
                lockTransactionScopeFactory,
                (networkName, credentials) => new NetworkConnection(networkName, credentials),
                productSoftwareInfo,
                outputWorker,
                new ZipFileService(fileSystem));
            // The directors and the importer chain are not registered themselves; they are kept
            // only inside the transfer service.
            _container.RegisterStaticInstance<ITransferService>(new TransferService(importerDirector, exporterDirector));
        }

        /// <summary>
        /// Performs application tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Runs the managed cleanup, which also disposes the transfer service.
            Dispose(true);
            // No finalization is needed after the cleanup above.
            System.GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // Called with true only; false would release nothing.
            if (disposing)
            {
                Log.Debug("Disposing exporters");

                // Transfer Service
                ITransferService unregisteredTransferService;
                // Of all the registrations, only the transfer service is disposed here, and only
                // when it is registered; it is not, for example, when Create never ran.
                if (_container.TryGetInstance(out unregisteredTransferService))
                {
                    // Removed from the container first, so later lookups no longer find the
                    // instance being disposed.
                    _container.UnregisterEntries<ITransferService>();
                    unregisteredTransferService.Dispose();
                }

                // Exporters
                _container.UnregisterEntries<ICsvExporter<Devices.AlibiMemory.AlibiRecord>>();
                // Together with the alibi CSV exporter above, the exporters are unregistered
                // without any presence check, in reverse of their registration order in Create.
                _container.UnregisterEntries<IOperationalDataExporter>();
                _container.UnregisterEntries<IWeighingProtocolExporter>();
                _container.UnregisterEntries<IWebServicesDescriptionLanguageFileExporter>();
                // The shared file exporter is removed last, after the WSDL and weighing protocol
                // exporters that wrap it.
                _container.UnregisterEntries<IFileExporter>();
            }
        }
    }
}
