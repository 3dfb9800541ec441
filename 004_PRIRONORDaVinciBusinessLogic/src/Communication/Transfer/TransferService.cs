/*
 * Coordinates configuration export and import. It keeps one exporter per export directory and one
 * importer per import file, both created through the directors given to the constructor. Import
 * queries that take a path go through GetImporter, so repeated calls with the same path share one
 * importer and its loaded state, while a new path disposes the old importer first. Long operations
 * finish through OnEndNotification callbacks, which clear the running flags that CancelOperation
 * reads to choose between cancelling the exporter and cancelling the importer. File-server loads
 * open a network connection that is disposed when the load ends, is cancelled or throws.
 */
using System;
using System.Collections.Generic;
using System.Net;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Enums;
using PRIRONOR.DaVinci.BusinessLogic.Communication.FileServer;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer.Export;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer.Import;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer.Import.Conflicts;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer
{
    internal class TransferService : ITransferService
    {
        public event EventHandler IsImportRunningChanged;

        /// <summary>
        /// Raises IsImportRunningChanged only on a real change, so setting true twice in a row
        /// raises the event once.
        /// </summary>
        public bool IsImportRunning
        {
            get
            {
                return _isImportRunning;
            }
            private set
            {
                if (_isImportRunning == value)
                {
                    return;
                }

                _isImportRunning = value;
                // Copying the delegate to a local keeps the null check and the call on the same
                // subscriber list, even if a handler is removed in between.
                var handler = IsImportRunningChanged;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Guards the export and load flags, the cached importer and exporter, their path keys and
        /// the network connection across export, cancel, load and creation.
        /// </summary>
        private readonly object _lock = new object();
        private readonly ImporterDirector _importerDirector;
        private readonly ExporterDirector _exporterDirector;
        /// <summary>
        /// Key of the cached importer; it is compared with each requested path, so the first
        /// request with a non-empty path creates an importer.
        /// </summary>
        private string _lastFileToImport = string.Empty;
        /// <summary>
        /// Key of the cached exporter, used by GetExporter in the same way.
        /// </summary>
        private string _lastExportDirectoryAbsolutePath = string.Empty;
        private Importer _importer;
        private bool _isImportRunning;
        private bool _isExportRunning;
        /// <summary>
        /// True from the start of LoadImportFile until its completion callback or the cancel
        /// notification runs.
        /// </summary>
        private bool _isLoadImportFileRunning;
        private Exporter _exporter;
        /// <summary>
        /// Exists only while a FileServer load is in progress; it is null otherwise.
        /// </summary>
        private NetworkConnection _importConnection;

        public TransferService(ImporterDirector importerDirector, ExporterDirector exporterDirector)
        {
            _importerDirector = importerDirector.ThrowIfNull("importerDirector");
            _exporterDirector = exporterDirector.ThrowIfNull("exporterDirector");
        }

        /// <summary>
        /// The exporter is reused when the directory matches the previous export. The returned
        /// string is whatever Exporter.Export returns, and the caller's notification runs before
        /// the running flag is cleared.
        /// </summary>
        public string ExportConfiguration(IEnumerable<ConfigurationArea> configurationAreas, string exportDirectoryAbsolutePath, FileServiceType fileServiceType, NetworkCredential credential, OnEndNotification onEndExportConfiguration)
        {
            lock (_lock)
            {
                _exporter = GetExporter(exportDirectoryAbsolutePath);
                // Stays true until the export callback or the cancel notification runs, which is
                // what routes CancelOperation to the exporter. It is cleared only after the caller's
                // notification returns.
                _isExportRunning = true;
                return _exporter.Export(configurationAreas, fileServiceType, credential, 
                   (success, message) => 
                       {
                            onEndExportConfiguration(success, message);
                            _isExportRunning = false;
                       });    
            }
        }

        /// <summary>
        /// Cancels an endless operation like an export or a loading of an import file
        /// </summary>
        /// <param name="onCancelled">Called when operation was cancelled</param>
        /// <returns>True if operation is still running and cancel was invoked. Otherwise false. </returns>
        public bool CancelOperation(OnEndNotification onCancelled)
        {
            // The same lock is held by export and load start, so a cancel can't see a flag set
            // before its exporter or importer is assigned.
            lock (_lock)
            {
                // last export chain in sequence 
                if (_isExportRunning)
                {
                    // Export is checked first. If both an export and an import load are flagged,
                    // only the export is cancelled and its result is returned.
                    return _exporter.CancelOperation((success, message) =>
                        {
                            // onCancelled is optional here; a null value still lets the flag be
                            // cleared.
                            if (onCancelled != null)
                            {
                                onCancelled(success, message);
                            }
                            _isExportRunning = false;
                        });
                }
                // Cancelling a load also clears its flag and releases any file-server connection,
                // matching what the normal completion callback does.
                if (_isLoadImportFileRunning)
                {
                    return _importer.CancelOperation((success, message) =>
                        {
                            if (onCancelled != null)
                            {
                                onCancelled(success, message);
                            }
                            _isLoadImportFileRunning = false;
                            DisposeImportConnection();
                        });
                }
                // Nothing is running, so onCancelled is not called.
                return false;
            }
        }

        public void LoadImportFile(string importFileAbsolutePath, FileServiceType fileServiceType, NetworkCredential credential, OnEndNotification onEndLoadingImportFile)
        {
            lock (_lock)
            {
                // Set before the importer is created, so CancelOperation can reach the importer as
                // soon as this lock is released.
                _isLoadImportFileRunning = true;
                if (fileServiceType == FileServiceType.FileServer)
                {
                    // The connection to the configured share uses the given credential and is
                    // disposed when the load completes or is cancelled.
                    DisposeImportConnection();
                    // The share name is read from the system communication settings rather than
                    // from importFileAbsolutePath.
                    _importConnection = new NetworkConnection(SystemSettings.Communication.GetNetShareName, credential);
                    try
                    {
                       // Any earlier importer for a different path is disposed inside GetImporter
                       // before loading starts.
                       GetImporter(importFileAbsolutePath).LoadImportFile( 
                          (success, message) => 
                             {
                                onEndLoadingImportFile(success, message);
                                _isLoadImportFileRunning = false;
                                DisposeImportConnection();
                             });
                    }
                    catch
                    {
                       // A synchronous failure would leave the share connected, because the
                       // completion callback is never reached; it is released here and the
                       // exception is rethrown.
                       DisposeImportConnection();
                       throw;
                    }

                }
                else
                {
                    // Other service types read the file without a network connection, so there is
                    // nothing to dispose on completion.
                    GetImporter(importFileAbsolutePath).LoadImportFile((success, message) =>
                                                                           {
                                                                              onEndLoadingImportFile(success, message);
                                                                              _isLoadImportFileRunning = false;
                                                                           });
                }
            }
        }

        /// <summary>
        /// This and the following path-taking queries create and cache an importer on first use.
        /// Calling one with a different path discards the importer that the earlier calls loaded.
        /// </summary>
        public bool IsImportVersionCompatibleToActualVersion(string importFileAbsolutePath)
        {
            return GetImporter(importFileAbsolutePath).IsImportVersionCompatibleToActualVersion;
        }

        public IEnumerable<ConfigurationArea> GetImportableConfigurationAreas(string importFileAbsolutePath)
        {
            return GetImporter(importFileAbsolutePath).GetImportableConfigurationAreas();
        }

        public IEnumerable<MethodInfo> GetImportableMethods(string importFileAbsolutePath)
        {
            return GetImporter(importFileAbsolutePath).GetImportableMethods();
        }

        public void RestrictMethodsToImport(string importFileAbsolutePath, IEnumerable<MethodInfo> methodsToImport)
        {
            GetImporter(importFileAbsolutePath).RestrictMethodsToImport(methodsToImport);
        }

        /// <summary>
        /// Does not create an importer; with none cached there is no filter to reset.
        /// </summary>
        public void ResetMethodsFilter()
        {
            if (_importer != null)
            {
                _importer.ResetMethodsFilter();
            }
        }

        public IEnumerable<ImportConflict> GetImportConflicts(string importFileAbsolutePath, IEnumerable<ConfigurationArea> configurationAreas)
        {
            return GetImporter(importFileAbsolutePath).GetImportConflicts(configurationAreas);
        }

        /// <summary>
        /// Setting IsImportRunning raises IsImportRunningChanged. The flag returns to false only
        /// after the caller's notification has run.
        /// </summary>
        public void ImportConfiguration(string importFileAbsolutePath, IEnumerable<ConfigurationArea> configurationAreas, IEnumerable<ImportConflict> resolvedConflicts, OnEndNotification onEndImportConfiguration)
        {
            IsImportRunning = true;
            GetImporter(importFileAbsolutePath).Import(configurationAreas, resolvedConflicts, (success, message) =>
                                                           {
                                                              onEndImportConfiguration(success, message);
                                                              IsImportRunning = false;
                                                           });
        }

        public IEnumerable<string> GetMethodsWhichAreIncompatibleWithToleranceProfile(string importFileAbsolutePath)
        {
            return GetImporter(importFileAbsolutePath).MethodsWhichAreIncompatibleWithToleranceProfile;
        }

        public IEnumerable<string> GetMethodsWithMissingToleranceProfile(string importFileAbsolutePath)
        {
            return GetImporter(importFileAbsolutePath).MethodsWithMissingToleranceProfile;
        }

        public IEnumerable<string> GetMethodsIncompatibleWithBalanceType(string importFileAbsolutePath)
        {
            return GetImporter(importFileAbsolutePath).MethodsIncompatibleWithBalanceType;
        }

        public string GetLftStartupMethodNameIfInConflict(string importFileAbsolutePath)
        {
            return GetImporter(importFileAbsolutePath).LftStartupMethodNameIfInConflict;
        }

        public IEnumerable<string> GetMethodsNotAddedBecauseOfActiveMethodLimit(string importFileAbsolutePath)
        {
            return GetImporter(importFileAbsolutePath).MethodsNotAddedBecauseOfActiveMethodLimit;
        }

        public IEnumerable<string> GetMethodsWithNoLicenseOnTargetDevice(string importFileAbsolutePath)
        {
           return GetImporter(importFileAbsolutePath).MethodsWithNoLicenseOnTargetDevice;
        }

        public ImportInfo GetImportInfo(string importFileAbsolutePath)
        {
            return GetImporter(importFileAbsolutePath).GetImportInfo();
        }

        public Dictionary<ConfigurationArea, bool> GetImportResults(string importFileAbsolutePath)
        {
            return GetImporter(importFileAbsolutePath).ImportResults; 
        }

        public bool IsRestartPendingAfterImport 
        {
            get
            {
                // Read from the Importer type, not the cached instance, so it is available even
                // when no importer exists.
                return Importer.IsRestartPendingAfterImport;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the cached importer but only drops the exporter reference. Both are set to
        /// null, so a second Dispose call does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
               if (_importer != null)
               {
                  _importer.Dispose();
                  _importer = null;
               }               

               _exporter = null;
            }
        }

        private Importer GetImporter(string importFileAbsolutePath)
        {
            // Validation runs before the lock is taken.
            importFileAbsolutePath.ThrowIfNullOrEmpty("importFileAbsolutePath");            

            lock (_lock)
            {
                // string.Equals is an ordinal, case-sensitive comparison, so paths that differ
                // only in letter case produce a new importer.
                if (!_lastFileToImport.Equals(importFileAbsolutePath))
                {
                    if(_importer != null)
                    {
                      _importer.Dispose();
                      _importer = null;
                      // Clearing the key before Create matters: if Create throws, the old path no
                      // longer matches, so a later call with that path can't return a null
                      // importer.
                      _lastFileToImport = string.Empty;
                    }
                    
                    _importer = _importerDirector.Create(importFileAbsolutePath);
                    _lastFileToImport = importFileAbsolutePath;
                }

                return _importer;
            }
        }

        /// <summary>
        /// The lock is reentrant for the same thread, so this can be called from inside
        /// LoadImportFile's lock. It also runs safely from completion callbacks on other threads.
        /// </summary>
        private void DisposeImportConnection()
        {
            lock (_lock)
            {
                if (_importConnection != null)
                {
                    _importConnection.Dispose();
                    _importConnection = null;
                }
            }
        }

        /// <summary>
        /// Unlike GetImporter, a replaced exporter is not disposed. The field is reassigned, and
        /// ExportConfiguration also stores the result in _exporter.
        /// </summary>
        private Exporter GetExporter(string exportDirectoryAbsolutePath)
        {
            exportDirectoryAbsolutePath.ThrowIfNullOrEmpty("exportDirectoryAbsolutePath");

            lock (_lock)
            {
                // Same ordinal comparison as the import path. The key is updated before Create, so
                // if Create throws, the previous exporter stays cached under the new key.
                if (!_lastExportDirectoryAbsolutePath.Equals(exportDirectoryAbsolutePath))
                {
                    _lastExportDirectoryAbsolutePath = exportDirectoryAbsolutePath;

                    _exporter = _exporterDirector.Create(exportDirectoryAbsolutePath);
                }

                return _exporter;
            }
        }
    }
}
