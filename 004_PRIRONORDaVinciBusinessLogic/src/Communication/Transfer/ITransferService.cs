/*
 * Declares configuration transfer: export of chosen configuration areas to a directory, and import
 * split into calls that each take the import file's absolute path. LoadImportFile reports through
 * a callback. Query methods return compatibility, importable areas and methods, conflicts, import
 * info, results and lists of methods that are rejected for tolerance profile, balance type, active
 * method limit or license. RestrictMethodsToImport and ResetMethodsFilter set and clear a method
 * filter. ImportConfiguration then applies the chosen areas together with the resolved conflicts.
 */
using System;
using System.Collections.Generic;
using System.Net;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Enums;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer.Import;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer.Import.Conflicts;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer
{
    public interface ITransferService : IDisposable
    {
        /// <summary>
        /// Returns a string at once; completion arrives later through onEndExportConfiguration.
        /// </summary>
        string ExportConfiguration(IEnumerable<ConfigurationArea> configurationAreas, string exportDirectoryAbsolutePath,
                                 FileServiceType fileServiceType, NetworkCredential credential, OnEndNotification onEndExportConfiguration);

        /// <summary>
        /// Returns a bool at once and signals the end of cancellation through onCancelled.
        /// </summary>
        bool CancelOperation(OnEndNotification onCancelled);
        
        void LoadImportFile(string importFileAbsolutePath, FileServiceType fileServiceType, NetworkCredential credential, OnEndNotification onEndLoadingImportFile);
        bool IsImportVersionCompatibleToActualVersion(string importFileAbsolutePath);

        IEnumerable<ConfigurationArea> GetImportableConfigurationAreas(string importFileAbsolutePath);
        IEnumerable<MethodInfo> GetImportableMethods(string importFileAbsolutePath);
        void RestrictMethodsToImport(string importFileAbsolutePath, IEnumerable<MethodInfo> methodsToImport);
        void ResetMethodsFilter();

        IEnumerable<ImportConflict> GetImportConflicts(string importFileAbsolutePath, IEnumerable<ConfigurationArea> configurationAreas);
        void ImportConfiguration(string importFileAbsolutePath, IEnumerable<ConfigurationArea> configurationAreas,
                                 IEnumerable<ImportConflict> resolvedConflicts, OnEndNotification onEndImportConfiguration);

        IEnumerable<string> GetMethodsWhichAreIncompatibleWithToleranceProfile(string importFileAbsolutePath);
        IEnumerable<string> GetMethodsWithMissingToleranceProfile(string importFileAbsolutePath);
        IEnumerable<string> GetMethodsIncompatibleWithBalanceType(string importFileAbsolutePath);
        string GetLftStartupMethodNameIfInConflict(string importFileAbsolutePath);
        IEnumerable<string> GetMethodsNotAddedBecauseOfActiveMethodLimit(string importFileAbsolutePath);

        IEnumerable<string> GetMethodsWithNoLicenseOnTargetDevice(string importFileAbsolutePath);

        ImportInfo GetImportInfo(string importFileAbsolutePath);

        /// <summary>
        /// Returns a dictionary that holds one bool per configuration area key.
        /// </summary>
        Dictionary<ConfigurationArea, bool> GetImportResults(string importFileAbsolutePath);

        bool IsRestartPendingAfterImport { get; }
        event EventHandler IsImportRunningChanged;

        bool IsImportRunning { get; }
    }

    /// <summary>
    /// Completion callback shared by export, loading, import and cancel: a success flag and a
    /// message string.
    /// </summary>
    public delegate void OnEndNotification(bool success, string message);
}
