/*
 * Prepares a configuration import file and copies the selected configuration areas from it into
 * the local device. Preparation is lazy and happens once per instance. The first call that needs
 * the import database clears a shared temp directory, decodes the file into it through
 * FileService, unzips it there, reads the import and local versions, migrates the extracted
 * database and opens it. Callers then query the importable areas, filter by permission, restrict
 * methods and collect conflicts, and finally call Import. Import runs on the worker, checks
 * readiness, imports area by area with an audit entry for each, and reports once through the
 * completion callback. Much of the state is class-level on ConfigurationAreaImporter and
 * SettingsImporterBase, so it is shared by every Importer instance.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer.Import
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using System.Net;

    using log4net;

    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Exceptions;
    using PRIRONOR.DaVinci.Base.FileSystem;
    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.Base.SmartCard;
    using PRIRONOR.DaVinci.BusinessLogic.Communication.Enums;
    using PRIRONOR.DaVinci.BusinessLogic.Communication.FileService;
    using PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer.Import.Conflicts;
    using PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer.Import.Settings;
    using PRIRONOR.DaVinci.BusinessLogic.Common.DataContracts;
    using PRIRONOR.DaVinci.BusinessLogic.DaVinciConfigurationFacade;
    using PRIRONOR.DaVinci.BusinessLogic.Helpers;
    using PRIRONOR.DaVinci.BusinessLogic.Network;
    using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
    using PRIRONOR.DaVinci.Database;
    using PRIRONOR.DaVinci.Devices;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Exceptions;
    using PRIRONOR.Spectra.BaseFramework.Ioc;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using PRIRONOR.Spectra.Database;
    using PRIRONOR.Spectra.Printing;

    /// <summary>
    /// This class is responsible for importing configurations with the help of external classes.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is the backbone of the import, therefore it needs to bring together a lot of config-pieces and inner systems.")]
    internal partial class Importer : ImporterExporterBase, IDisposable
    {
        #region Fields (String)

        #region Constants (String)

        /// <summary>
        /// Key under which the common schema version is read from both the import database and the
        /// local database.
        /// </summary>
        private const string CommonVersionedKey = "DaVinci.Common";

        #endregion

        #endregion

        #region Fields (Static,ReadOnly)

        /// <summary>
        /// Used only by EndImport, which logs failed imports at debug level.
        /// </summary>
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(Importer));

        /// <summary>
        /// Maps the export setting names to their "ConfigurationArea" counterparts.
        /// </summary>
        private static readonly Dictionary<string, ConfigurationArea> ConfigurationAreasMap = new Dictionary<string, ConfigurationArea>
        {
            { "ExportBalanceSettings", ConfigurationArea.BalanceSettings },
            { "ExportUserManagementSettings", ConfigurationArea.UserManagementSettings },
            { "ExportMethodSettings", ConfigurationArea.MethodSettings },
            { "ExportTestSettings", ConfigurationArea.TestSettings },
            { "ExportTestWeightSettings", ConfigurationArea.TestWeights },
        };

        /// <summary>
        /// Audit trail action text per area, looked up by CreateAuditTrail. Selecting an area that
        /// is not in this map throws KeyNotFoundException inside Import, so the whole import ends
        /// as failed.
        /// </summary>
        private static readonly Dictionary<ConfigurationArea, string> ConfigurationAuditTrailActionMap = new Dictionary<ConfigurationArea, string>
        {
            { ConfigurationArea.BalanceSettings, "{CommunicationAuditTrailActionImportSystemsettings}" },
            { ConfigurationArea.UserManagementSettings, "{CommunicationAuditTrailActionImportUserManagement}" },
            { ConfigurationArea.MethodSettings, "{CommunicationAuditTrailActionImportMethods}" },
            { ConfigurationArea.TestSettings, "{CommunicationAuditTrailActionImportRoutineTests}" },
            { ConfigurationArea.TestWeights, "{CommunicationAuditTrailActionImportTestWeights}" }
        };

        #endregion

        #region Fields (ReadOnly)

        /// <summary>
        /// Injected file system, used for the temp directory, the unzip step, version reading and
        /// the settings provider in GetImportInfo.
        /// </summary>
        private readonly IFileSystem _fileSystem;

        /// <summary>
        /// The import database.
        /// </summary>
        private DaVinciDatabase _importDatabase;

        /// <summary>
        /// The import db version.
        /// </summary>
        private VersionInfo _importDbVersion;

        /// <summary>
        /// The actual db version.
        /// </summary>
        private VersionInfo _actualDbVersion;

        /// <summary>
        /// The configuration areas to import
        /// </summary>
        private IEnumerable<ConfigurationArea> _importConfigurationAreas;

        /// <summary>
        /// The notification callback for the import process.
        /// </summary>
        private OnEndNotification _completionCallback;

        /// <summary>
        /// The conflicts that are resolved according to the UI
        /// </summary>
        private IEnumerable<ImportConflict> _resolvedConflicts;

        /// <summary>
        /// The import results
        /// </summary>
        private readonly Dictionary<ConfigurationArea, bool> _importResults;

        /// <summary>
        /// The factory for lock transaction scopes used to access the databases.
        /// </summary>
        private readonly ILockTransactionScopeFactory _transactionService;

        /// <summary>
        /// Performs the import of a single area; its class-level members (ResolvedConflicts,
        /// MethodFilter, IsRestartPendingAfterImport) are set through the type name, not through
        /// this instance.
        /// </summary>
        private readonly ConfigurationAreaImporter _configurationAreaImporter;

        /// <summary>
        /// Finds and checks conflicts and holds its own method filter, which
        /// RestrictMethodsToImport and ResetMethodsFilter keep in step with
        /// ConfigurationAreaImporter.MethodFilter.
        /// </summary>
        private readonly IImportConflictManager _importConflictManager;

        #endregion

        #region Constructors and Destructors (Public)

        /// <summary>
        /// Initializes a new instance of the <see cref="Importer"/> class.
        /// </summary>
        public Importer(ILockTransactionScopeFactory transactionService, ConfigurationAreaImporter configurationAreaImporter, IImportConflictManager importConflictManager, IFileSystem fileSystem, IWorker worker)
            : base(worker)
        {
            _importConflictManager = importConflictManager.ThrowIfNull("importConflictManager");
            _transactionService = transactionService.ThrowIfNull("transactionService");
            _importResults = new Dictionary<ConfigurationArea, bool>();
            
            _actualDbVersion = new VersionInfo(CommonVersionedKey, 0, 0, 0, 0);
            _importDbVersion = new VersionInfo(CommonVersionedKey, 0, 0, 0, 0);

            _configurationAreaImporter = configurationAreaImporter.ThrowIfNull("configurationAreaImporter");
            _fileSystem = fileSystem.ThrowIfNull("fileSystem");

            // A class-level call, so whatever it resets is shared with every other Importer; each
            // new instance starts from this reset state.
            ConfigurationAreaImporter.ResetImporter();
        }

        #endregion

        #region Properties (String)

        /// <summary>
        /// Gets or sets The absolute path of the import file on the file system (not the temp path).
        /// </summary>
        public string ImportFileNameAbsolutePath { get; set; }

        #endregion

        #region Properties (Public,Dependency)

        /// <summary>
        /// Set by property injection, not by the constructor. DecodeImportFile needs it, so it must
        /// be assigned before anything attaches the import database.
        /// </summary>
        public IFileService FileService { get; set; }

        #endregion

        #region Properties (Private)

        /// <summary>
        /// A single shared path for every instance, which is why CreateTempDirectory and Cleanup
        /// delete it recursively.
        /// </summary>
        private static string TempDirectoryPath
        {
            get
            {
                return TransferHelper.ImportTempDirectoryPath;
            }
        }

        private string TempImportFilePath
        {
            get
            {
                // Keeps only the file name. For example, an import file at X:\\exports\\device.exp
                // is copied to TempDirectoryPath\\device.exp; a null path yields an empty name,
                // and the result is then the temp directory itself.
                string importFileName = Path.GetFileName(ImportFileNameAbsolutePath) ?? string.Empty;

                return Path.Combine(TempDirectoryPath ?? string.Empty, importFileName);
            }
        }

        /// <summary>
        /// The unzipped archive must place the database files directly in the temp directory under
        /// these standard names; versioning, migration and opening all use these paths.
        /// </summary>
        private static string DatabaseAbsoluteFilePath
        {
            get
            {
                return Path.Combine(TempDirectoryPath, DaVinciDBFilePaths.DatabaseFileName);
            }
        }

        private static string HistoryAbsoluteFilePath
        {
            get
            {
                return Path.Combine(TempDirectoryPath, DaVinciDBFilePaths.HistoryFileName);
            }
        }

        private static string TypeDataAbsoluteFilePath
        {
            get
            {
                return Path.Combine(TempDirectoryPath, DaVinciDBFilePaths.TypeDataFileName);
            }
        }

        #endregion

        #region Methods (Public)

        /// <summary>
        /// Entry point for "LoadImport" functionality.
        /// </summary>
        /// <param name="onEndLoadingImportFile">Method to be called when loading import file is complete.</param>
        internal void LoadImportFile(OnEndNotification onEndLoadingImportFile)
        {
            // The callback is checked before it is stored, so a null callback never reaches the
            // base class.
            onEndLoadingImportFile.ThrowIfNull("completionCallback");

            _completionCallback = onEndLoadingImportFile;
            // Hands the parameterless LoadImportFile, which only attaches the import database, to
            // the base class Execute together with the callback.
            Execute(LoadImportFile, true, _completionCallback);
        }

        /// <summary>
        /// Nothing to do here; the temp directory and database are released by Cleanup and Dispose.
        /// </summary>
        protected override void ExecuteCleanup()
        { }

        internal bool IsImportVersionCompatibleToActualVersion
        {
            get
            {
                AttachImportDb();

                // The import is compatible unless its schema is newer. Import 1.2 against local
                // 1.3 gives true, while 1.4 against 1.3 gives false. Both values are read before
                // the import database is migrated.
                return !(_importDbVersion > _actualDbVersion);
            }
        }

        /// <summary>
        /// Gets the "ConfigurationAreas" which are available for import.
        /// </summary>
        /// <returns>The "ConfigurationAreas" which are available for import.</returns>
        internal IEnumerable<ConfigurationArea> GetImportableConfigurationAreas()
        {
            AttachImportDb();

            // Requires the database attached on the line above; the result is not filtered by user
            // permissions.
            IEnumerable<ConfigurationArea> importableConfigurationAreas = GetImportableConfigurationAreasFromImportDb();

            return importableConfigurationAreas;
        }

        internal IEnumerable<ConfigurationArea> GetImportableConfigurationAreasFilteredAccordingToPermissions()
        {
            // Copied into a list so FilterAccordingToUserPermissions can remove entries in place.
            var importableConfigurationAreas = GetImportableConfigurationAreas().ToList();

            FilterAccordingToUserPermissions(importableConfigurationAreas);

            return importableConfigurationAreas;
        }

        internal IEnumerable<MethodInfo> GetImportableMethods()
        {
            AttachImportDb();
            // Loads every method entity of the import database into memory. The projection to
            // MethodInfo is lazy, so a new MethodInfo is built each time the result is enumerated.
            return _importDatabase.MethodDal.MethodEntityRepository.ToList().Select(method => new MethodInfo(method));
        }

        internal void RestrictMethodsToImport(IEnumerable<MethodInfo> methodsToImport)
        {
            AttachImportDb();
            // Enumerated once, so both filters below receive the same list instance.
            var methodsToImportList = methodsToImport.ToList();

            _importConflictManager.SetMethodFilter(methodsToImportList);
            // Class-level filter, seen by any ConfigurationAreaImporter use until
            // ResetMethodsFilter clears it.
            ConfigurationAreaImporter.MethodFilter = methodsToImportList;
        }

        internal void ResetMethodsFilter()
        {
            _importConflictManager.ResetMethodsFilter();
            // Null restores the unfiltered state for both the conflict manager and the area
            // importer.
            ConfigurationAreaImporter.MethodFilter = null;
        }

        /// <summary>
        /// Gets the list of conflicts in the "ConfigurationAreas" that need to be resolved.
        /// </summary>
        /// <param name="configurationAreas">Select the configuration areas which were selected for import.</param>
        /// <returns>All conflicts in the current import file for the given "ConfigurationAreas".</returns>
        internal IEnumerable<ImportConflict> GetImportConflicts(IEnumerable<ConfigurationArea> configurationAreas)
        {
            AttachImportDb();

            // Conflicts are computed against the attached import database.
            return _importConflictManager.GetImportConflicts(_importDatabase, configurationAreas);
        }

        /// <summary>
        /// Entry point for "Import" functionality.
        /// </summary>
        /// <param name="configurationAreas">Select the configuration areas which should be imported.</param>
        /// <param name="resolvedConflicts">
        /// Pass any conflicts that need to be resolved during the import. 
        /// You can get them via GetImportConflicts(). The user resolution cannot be influenced from within this class.
        /// </param>
        /// <param name="onEndImportConfiguration">Method to be called when import of configuration is complete.</param>
        internal void Import(IEnumerable<ConfigurationArea> configurationAreas, IEnumerable<ImportConflict> resolvedConflicts, OnEndNotification onEndImportConfiguration)
        {
            // Reuses the caller's list when it already is one; otherwise it enumerates once into a
            // copy.
            IList<ConfigurationArea> configurationAreasList = configurationAreas as IList<ConfigurationArea> ?? configurationAreas.ToList();
            configurationAreasList.ThrowIfNull("configurationAreas");
            onEndImportConfiguration.ThrowIfNull("completionCallback");

            // Clears the shared restart flag before a new run so it reflects only this import.
            IsRestartPendingAfterImport = false;

            // OrderBy on a bool sorts false before true and is stable, so UserManagementSettings
            // moves to the end and the rest keep the caller's order. For example, [UserManagement,
            // Balance, Methods] becomes [Balance, Methods, UserManagement].
            _importConfigurationAreas = configurationAreasList.OrderBy(x => x == ConfigurationArea.UserManagementSettings).ToList();
            _resolvedConflicts = resolvedConflicts;
            _completionCallback = onEndImportConfiguration;

            // Returns at once; the outcome arrives only through the completion callback and
            // ImportResults.
            Worker.DoTask(Import);
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "This property must be cleared on creation of a new Importer instance.")]
        internal IEnumerable<string> MethodsWhichAreIncompatibleWithToleranceProfile
        {
            get
            {
                // Like the other pass-through properties below, this reads class-level state on
                // SettingsImporterBase, which Import resets through ResetLastImport at the start
                // of each run.
                return SettingsImporterBase.MethodsWhichAreIncompatibleWithToleranceProfile;
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "This property must be cleared on creation of a new Importer instance.")]
        internal IEnumerable<string> MethodsWithMissingToleranceProfile
        {
            get
            {
                return SettingsImporterBase.MethodsWithMissingToleranceProfile;
            }
        }

        /// <summary>
        /// Gets the methods which were not added, because they were incompatible with the balance type.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "This property must be cleared on creation of a new Importer instance.")]
        internal IEnumerable<string> MethodsIncompatibleWithBalanceType
        {
            get
            {
                return SettingsImporterBase.MethodsIncompatibleWithBalanceType;
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        internal string LftStartupMethodNameIfInConflict
        {
            get
            {
                return SettingsImporterBase.LftStartupMethodNameIfInConflict;
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        internal IEnumerable<string> MethodsNotAddedBecauseOfActiveMethodLimit
        {
            get
            {
                return SettingsImporterBase.MethodsNotAddedBecauseOfActiveMethodLimit;
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        internal IEnumerable<string> MethodsWithNoLicenseOnTargetDevice
        {
            get
            {
                return SettingsImporterBase.MethodsWithNoLicenseOnTargetDevice;
            }
        }

        internal Dictionary<ConfigurationArea, bool> ImportResults
        {
            get
            {
                // Returns the live dictionary, not a copy. It is cleared at the start of every
                // Import run and filled one area at a time, so a failed run keeps the results of
                // the areas imported before the failure.
                return _importResults;
            }
        }

        /// <summary>
        /// Forwards to the class-level flag on ConfigurationAreaImporter; only this class can clear
        /// it.
        /// </summary>
        public static bool IsRestartPendingAfterImport { get { return ConfigurationAreaImporter.IsRestartPendingAfterImport; } private set { ConfigurationAreaImporter.IsRestartPendingAfterImport = value; } }

        #endregion

        #region Methods (Internal)

        internal ImportInfo GetImportInfo()
        {
            // Uses _importDatabase without calling AttachImportDb, so the import database must
            // already be attached, for example through LoadImportFile.
            var importSystemSettingsProvider = new SystemSettingsProvider(_importDatabase.SettingDal, _fileSystem);

            // The presence of ExportIsDhcpEnabled selects the key scheme: Export* keys when it
            // exists, otherwise the Ethernet* keys.
            bool hasDoneIpAddressSplit = importSystemSettingsProvider.IsPropertyPresent("ExportIsDhcpEnabled");

            string dhcpKeyName = hasDoneIpAddressSplit ? "ExportIsDhcpEnabled" : "EthernetIsDhcpEnabled";
            string ipAddressKeyName = hasDoneIpAddressSplit ? "ExportIpAddress" : "EthernetIpAddress";
            string subnetMaskKeyName = hasDoneIpAddressSplit ? "ExportSubnetMask" : "EthernetSubnetMask";
            string primaryDnsKeyName = hasDoneIpAddressSplit ? "ExportPrimaryDns" : "EthernetPrimaryDns";
            string secondaryDnsKeyName = hasDoneIpAddressSplit ? "ExportSecondaryDns" : "EthernetSecondaryDns";
            string defaultGatewayKeyName = hasDoneIpAddressSplit ? "ExportDefaultGateway" : "EthernetDefaultGateway";

            // When the DHCP key is missing, DHCP counts as enabled.
            var networkSettings = new NetworkAdapterSettings
            {
                IsDhcpEnabled = importSystemSettingsProvider.GetProperty(dhcpKeyName, true),
                SubnetMask = GetIpAddress(subnetMaskKeyName, importSystemSettingsProvider),
                PrimaryDns = GetIpAddress(primaryDnsKeyName, importSystemSettingsProvider),
                SecondaryDns = GetIpAddress(secondaryDnsKeyName, importSystemSettingsProvider),
                DefaultGateway = GetIpAddress(defaultGatewayKeyName, importSystemSettingsProvider)
            };

            // The fixed IP address is read only when DHCP is off; otherwise ConfiguredIpAddress
            // keeps its default.
            if (!networkSettings.IsDhcpEnabled)
            {
                networkSettings.ConfiguredIpAddress = GetIpAddress(ipAddressKeyName, importSystemSettingsProvider);
            }

            string balanceIdFromImportFile = importSystemSettingsProvider.GetProperty("ExportBalanceId", string.Empty);
            string hostnameFromImportfileAfterIdSplit = GetHostNameFromExportFileAfterIdSplit(importSystemSettingsProvider);
            string bluetoothIdFromImportfileAfterIdSplit = GetBluetoothIdFromExportFileAfterIdSplit(importSystemSettingsProvider);
            string bridgeSerialNumberFromImportFile = importSystemSettingsProvider.GetProperty("ExportBridgeSerialNumber", string.Empty);

            // Falls back only when the host name key is absent (null). For example, a file with
            // ExportBalanceId set to Bal-7 and no ExportHostName yields the host name Bal-7; a
            // present but empty ExportHostName stays empty.
            string hostnameFromImportfile = hostnameFromImportfileAfterIdSplit ?? balanceIdFromImportFile;
            string bluetoothIdFromImportfile = bluetoothIdFromImportfileAfterIdSplit ?? balanceIdFromImportFile;
            // Character replacement applies to the Bluetooth name only, after the fallback has
            // been chosen.
            bluetoothIdFromImportfile = ValidationHelper.ReplaceInvalidBluetoothNameCharacters(bluetoothIdFromImportfile);

            // True only when the key exists and holds true.
            bool isXsrDeviceExportedInImportFile = importSystemSettingsProvider.IsPropertyPresent("ExportIsXsrTerminal") && importSystemSettingsProvider.GetProperty("ExportIsXsrTerminal", false);

            return new ImportInfo(networkSettings, balanceIdFromImportFile, hostnameFromImportfile,
                bluetoothIdFromImportfile, bridgeSerialNumberFromImportFile, isXsrDeviceExportedInImportFile);
        }

        private static string GetHostNameFromExportFileAfterIdSplit(SystemSettingsProvider systemSettingsProvider)
        {
            // Returning null instead of an empty string lets GetImportInfo tell an absent key from
            // an empty value.
            if (systemSettingsProvider.IsPropertyPresent("ExportHostName"))
            {
                return systemSettingsProvider.GetProperty("ExportHostName", string.Empty);
            }
            return null;
        }

        private static string GetBluetoothIdFromExportFileAfterIdSplit(SystemSettingsProvider systemSettingsProvider)
        {
            if (systemSettingsProvider.IsPropertyPresent("ExportBluetoothId"))
            {
                return systemSettingsProvider.GetProperty("ExportBluetoothId", string.Empty);
            }
            return null;
        }

        /// <summary>
        /// Checks the readiness for the import and imports the selected configuration areas.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void Import()
        {
            // Any exception from the readiness check, the audit trail or an area import ends the
            // run as a failure.
            try
            {
                CheckReadinessForImport();

                // Must be published before the first area import, because the area importer reads
                // the conflict resolutions from this class-level property.
                ConfigurationAreaImporter.ResolvedConflicts = _resolvedConflicts;
                // Clears the method lists that the pass-through properties report, so they
                // describe this run only.
                SettingsImporterBase.ResetLastImport();

                _importResults.Clear();
                foreach (ConfigurationArea area in _importConfigurationAreas)
                {
                    // The audit entry is written before the area import, whatever its outcome.
                    CreateAuditTrail(area);
                    // A duplicate area in the selection makes Add throw ArgumentException, which
                    // ends the import as failed.
                    _importResults.Add(area, ImportArea(area));
                }
            }
            catch (Exception exception)
            {
                // The return keeps the success callback below from also running, so the callback
                // fires once per run.
                EndImport(false, exception.Message);

                return;
            }

            EndImport(true, string.Empty);
        }

        /// <summary>
        /// An import needs the attached import database, a selection of areas and every conflict of those areas
        /// resolved; otherwise it fails before any area is touched.
        /// </summary>
        private void CheckReadinessForImport()
        {
            // May do nothing if the database is already attached; otherwise it performs the full
            // preparation.
            AttachImportDb();
            // An empty selection is not null, so it passes; the loop then imports nothing and the
            // run ends with success.
            if (_importConfigurationAreas == null)
            {
                throw new InvalidOperationException("No configuration areas are selected for the import.");
            }

            // Checked against every selected area, so a single unresolved conflict blocks the
            // entire import.
            if (ConflictsPresent(_importConfigurationAreas))
            {
                throw new InvalidOperationException("Import conflicts are not resolved.");
            }
        }

        private void LoadImportFile()
        {
            // Worker body for the public LoadImportFile; loading means only preparing and
            // attaching the import database.
            AttachImportDb();
        }

        #endregion

        #region Methods (Private)

        private void AttachImportDb()
        {
            // Attaches only once per instance. Later calls reuse the open database, the temp files
            // and the version fields without re-reading the file.
            if (_importDatabase != null)
            {
                return;
            }

            try
            {
                // The order is required: the directory must exist and be empty before the decoded
                // file is saved into it, and the unzip step reads that saved file.
                var preparationSteps = new[]
                                       {
                                           (Action)CreateTempDirectory,
                                           DecodeImportFile,
                                           UnpackageImportFile
                                       };

                // On cancellation Cleanup has already removed the temp directory, and
                // _importDatabase stays null.
                if (ExecuteStepsAndCheckIsCanceled(preparationSteps))
                {
                    return;
                }
            }
            catch (SpectraOperationFailedException exception)
            {
                // File access failures in the first phase are reported as SpectraIOException;
                // exception types not listed here propagate unchanged.
                throw new SpectraIOException("Inaccesible file", exception);
            }
            catch (UnauthorizedAccessException exception)
            {
                throw new SpectraIOException("Inaccesible file", exception);
            }
            catch (IOException exception)
            {
                throw new SpectraIOException("Inaccesible file", exception);
            }
            catch (InvalidDataException exception)
            {
                // Corrupt archive or file data is reported as SpectraInvalidDataException instead.
                throw new SpectraInvalidDataException("Invalid data", exception);
            }

            try
            {
                // Versions are read from the extracted file before migration changes it, so
                // _importDbVersion is the version as exported.
                var preparationSteps = new[]
                                       {
                                           (Action)CalculateDbVersions,
                                           MigrateImportDb
                                       };

                if (ExecuteStepsAndCheckIsCanceled(preparationSteps))
                {
                    return;
                }

                // Opened only after migration, so the data layer sees the current schema.
                _importDatabase = new DaVinciDatabase(_transactionService, DatabaseAbsoluteFilePath, HistoryAbsoluteFilePath, TypeDataAbsoluteFilePath);
            }
            catch (Exception exception)
            {
                // Any failure in this phase, including in the database constructor, is wrapped
                // with this message.
                throw new SpectraInvalidDataException("The import DB could not be attached.", exception);
            }
        }

        private bool ExecuteStepsAndCheckIsCanceled(IEnumerable<Action> cancelablePreparationSteps)
        {
            // Cancellation is checked only after a step has run, so the first step always
            // executes.
            foreach (Action step in cancelablePreparationSteps)
            {
                step();

                // Cancellation counts only when the current operation is cancelable and a cancel
                // has been requested.
                if (!IsCancelable || !CurrentCancelToken.IsCancelRequested)
                {
                    continue;
                }

                // Releases the database and the temp directory before the caller returns early.
                Cleanup();
                return true;
            }

            return false;
        }

        private void CreateTempDirectory()
        {
            // Removes files left by an earlier import so stale extracted databases cannot mix with
            // the new ones.
            if (_fileSystem.Directory.Exists(TempDirectoryPath))
            {
                _fileSystem.Directory.Delete(TempDirectoryPath, recursive: true);
            }

            _fileSystem.Directory.CreateDirectory(TempDirectoryPath);
        }

        private void DecodeImportFile()
        {
            // Decode file contents
            byte[] content = FileService.Open(ImportFileNameAbsolutePath);

            // Save decoded file contents
            FileService.Save(TempImportFilePath, content);
        }

        private void UnpackageImportFile()
        {
            PRIRONOR.DaVinci.Base.ZipStrategy.ZipFileService zipFileService = new PRIRONOR.DaVinci.Base.ZipStrategy.ZipFileService(_fileSystem);
            // Extracts into the same directory that holds the archive, which places the database
            // files at the paths used by the properties above.
            zipFileService.ExtractAllFromZipArchive(TempImportFilePath, TempDirectoryPath);
        }

        private void CalculateDbVersions()
        {
            // Reads the version directly from the extracted file, before any DaVinciDatabase is
            // opened on it.
            _importDbVersion = DaVinciDatabase.GetVersion(_transactionService, DatabaseAbsoluteFilePath, CommonVersionedKey, _fileSystem);
            // The local database is resolved from the service locator, not injected.
            DaVinciDatabase localDb = ServiceLocator.Default.GetInstance<DaVinciDatabase>();
            _actualDbVersion = localDb.SystemDal.GetObjectVersion(CommonVersionedKey);
        }

        private void MigrateImportDb()
        {
            // Migrates the extracted files in place in the temp directory.
            DaVinciDatabase.CheckAndMigrateDatabase(_transactionService, DatabaseAbsoluteFilePath, HistoryAbsoluteFilePath, TypeDataAbsoluteFilePath, _fileSystem);
        }

        private IEnumerable<ConfigurationArea> GetImportableConfigurationAreasFromImportDb()
        {
            // Uses the file system from the service locator rather than the injected _fileSystem.
            IFileSystem lfs = ServiceLocator.Default.GetInstance<IFileSystem>();
            var importSystemSettingsProvider = new SystemSettingsProvider(_importDatabase.SettingDal, lfs);
            var importableConfigurationAreas = new List<ConfigurationArea>();

            // Areas are added in this fixed order whenever their export flag is true; a missing
            // flag counts as false.
            ConditionalInsert(importableConfigurationAreas, importSystemSettingsProvider, "ExportBalanceSettings");
            ConditionalInsert(importableConfigurationAreas, importSystemSettingsProvider, "ExportUserManagementSettings");
            ConditionalInsert(importableConfigurationAreas, importSystemSettingsProvider, "ExportMethodSettings");
            ConditionalInsert(importableConfigurationAreas, importSystemSettingsProvider, "ExportTestSettings");
            ConditionalInsert(importableConfigurationAreas, importSystemSettingsProvider, "ExportTestWeightSettings");

            return importableConfigurationAreas;
        }

        private static void FilterAccordingToUserPermissions(List<ConfigurationArea> importableConfigurationAreas)
        {
            // A class-level permission check for each area; areas that fail it are removed from
            // the caller's list in place.
            importableConfigurationAreas.RemoveAll(area => !TransferHelper.HasUserImportExportPermissions(area));
        }

        private static void ConditionalInsert(List<ConfigurationArea> configurationAreas, SystemSettingsProvider systemSettingsProvider, string exportSettingName)
        {
            if (ExportSettingIsTrue(systemSettingsProvider, exportSettingName))
            {
                // The setting name must be a key of ConfigurationAreasMap; an unknown name throws
                // KeyNotFoundException.
                configurationAreas.Add(ConfigurationAreasMap[exportSettingName]);
            }
        }

        private static bool ExportSettingIsTrue(SystemSettingsProvider systemSettingsProvider, string exportSettingName)
        {
            // A missing setting reads as false, so the area is treated as not exported.
            return systemSettingsProvider.GetProperty<bool>(exportSettingName, false);
        }

        /// <summary>
        /// Check for existing conflicts in the specified ConfigurationAreas
        /// </summary>
        /// <param name="configurationAreas">Configuration areas to investigate</param>
        /// <returns>True if there are conflicts; false otherwise.</returns>
        private bool ConflictsPresent(IEnumerable<ConfigurationArea> configurationAreas)
        {
            // Returns true when the manager reports that at least one conflict of the given areas
            // has no resolution in _resolvedConflicts.
            return !_importConflictManager.AreAllConflictsResolved(_importDatabase, configurationAreas, _resolvedConflicts);
        }

        private static void CreateAuditTrail(ConfigurationArea configurationArea)
        {
            // The action text comes from ConfigurationAuditTrailActionMap; the remaining fields
            // are empty.
            var auditTrailEntry = new AuditTrailEntry(ConfigurationAuditTrailActionMap[configurationArea], ActionType.Information, string.Empty, string.Empty);

            ServiceLocator.Default.GetInstance<IAuditTrailService>().AddEntry(auditTrailEntry);
        }

        /// <summary>
        /// Ends the import by invoking the completion callback.
        /// </summary>
        /// <param name="success">Indicates whether the import was successful.</param>
        /// <param name="exceptionMessage">The exception message if the import fails.</param>
        private void EndImport(bool success, string exceptionMessage)
        {
            // The default text; it is replaced only on failure.
            string message = "Success.";

            if (!success)
            {
                message = "The import failed: " + exceptionMessage;
                // Only failures are logged.
                Importer.Log.Debug(message);
            }

            // Called on the worker from Import, once per run.
            _completionCallback(success, message);
        }

        private bool ImportArea(ConfigurationArea configurationArea)
        {
            // Passes the import database and the transaction factory; the returned flag is what
            // ImportResults records for the area.
            return _configurationAreaImporter.Import(configurationArea, _importDatabase, _transactionService);
        }

        /// <summary>
        /// Tasks that have to be executed in each exit point of the import process.
        /// </summary>
        private void Cleanup()
        {
            // The database is closed first, because its files live in the directory deleted below.
            if (_importDatabase != null)
            {
                DisposeDatabase();
            }

            // Delete temporary directory.
            if (_fileSystem.Directory.Exists(TempDirectoryPath))
            {
                _fileSystem.Directory.Delete(TempDirectoryPath, recursive: true);
            }
        }

        private static IPAddress GetIpAddress(string ipAddressSystemSettingKey, SystemSettingsProvider systemSettingsProvider)
        {
            string ipAddressString = systemSettingsProvider.GetProperty(ipAddressSystemSettingKey, string.Empty);
            string validatedIpAddress = ValidationHelper.IsValidIpAddress(ipAddressString) ? ipAddressString : "0.0.0.0";

            return IPAddress.Parse(validatedIpAddress);
        }

        #endregion

        public void Dispose()
        {
            Dispose(true);
            // No finalizer exists in this class, so this call only follows the standard dispose
            // pattern.
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }

            // Cleanup checks the database again and finds it null; a second Dispose only re-checks
            // the directory.
            DisposeDatabase();

            Cleanup();
        }

        private void DisposeDatabase()
        {
            if (_importDatabase != null)
            {
                _importDatabase.Close();
                _importDatabase.Dispose();
                // Resetting to null lets a later AttachImportDb prepare and attach from scratch.
                _importDatabase = null;
            }
        }
    }
}
