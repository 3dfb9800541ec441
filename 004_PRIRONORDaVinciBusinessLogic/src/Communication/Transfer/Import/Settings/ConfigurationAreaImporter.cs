/*
 * Routes the import of one configuration area from an import database to the importer for that
 * area and returns that importer's result. The balance, user-management, test-settings and
 * test-weights importers are built once per instance and reused across calls. The method-settings
 * importer is built anew on each call and runs under a global service lock. Filter,
 * resolved-conflict and restart-pending state live as statics on SettingsImporterBase, so every
 * importer and every instance of this class sees the same values.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Enums;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer.Import.Conflicts;
using PRIRONOR.DaVinci.BusinessLogic.License;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Transactions;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer.Import.Settings
{
    internal class ConfigurationAreaImporter
    {
        private readonly ILicenseCheck _licenseCheck;
        /// <summary>
        /// Each importer held in a field keeps its instance for the life of this object, so
        /// repeated Import calls for the same area reuse it.
        /// </summary>
        private readonly SettingsImporterBase _userManagementSettingImporter = new UserManagementSettingsImporter();
        private readonly SettingsImporterBase _balanceSettingImporter;
        private readonly SettingsImporterBase _testSettingImporter = new TestSettingsImporter();
        private readonly SettingsImporterBase _testWeightsImporter = new TestWeightsImporter();

        private readonly IWeighingService _weighingService;
        private readonly IInternalMethodFactory _internalMethodFactory;
        private readonly IToleranceProfileService _toleranceProfileService;
        private readonly IFileSystem _fileSystem;
        private readonly ILoadcellSettings _loadcellSettings;

        public ConfigurationAreaImporter(ILockTransactionScopeFactory transactionService, IWeighingService weighingService,
            IToleranceProfileService toleranceProfileService, IInternalMethodFactory internalMethodFactory, ILicenseCheck licenseCheck, IFileSystem fileSystem, ILoadcellSettings loadcellSettings,
            IDateTimeService dateTimeService, IDateTimeAccess dateTimeAccess)
        {
            _licenseCheck = licenseCheck.ThrowIfNull("licenseCheck");
            transactionService.ThrowIfNull("transactionService");
           // Only the balance importer needs the transaction scope factory and the date/time
           // services, so it is built here after transactionService has been checked, not at the
           // field declaration.
           _balanceSettingImporter = new BalanceSettingsImporter(transactionService, dateTimeService, dateTimeAccess);
            _toleranceProfileService = toleranceProfileService.ThrowIfNull("toleranceProfileService");
            _weighingService = weighingService.ThrowIfNull("weighingService");
            _internalMethodFactory = internalMethodFactory.ThrowIfNull("internalMethodFactory");
            _fileSystem = fileSystem.ThrowIfNull("fileSystem");
            _loadcellSettings = loadcellSettings.ThrowIfNull("loadcellSettings");
        }

        /// <summary>
        /// The result is whatever the selected importer's Import returns. The transactionService
        /// argument is used only for the MethodSettings area; the other importers work with what
        /// they received at construction.
        /// </summary>
        public bool Import(ConfigurationArea configurationArea, DaVinciDatabase importDatabase, ITransactionService transactionService)
        {
            bool result;

            switch (configurationArea)
            {
                case ConfigurationArea.BalanceSettings:
                    result = _balanceSettingImporter.Import(importDatabase);
                    break;
                case ConfigurationArea.UserManagementSettings:
                    result = _userManagementSettingImporter.Import(importDatabase);
                    break;
                case ConfigurationArea.MethodSettings:
                    // LockScope holds ServiceLock.Instance for the whole method-settings import
                    // and releases it when the using block exits, including when the import
                    // throws.
                    using (new LockScope(ServiceLock.Instance))
                    {
                        // A new importer per call lets each import use the transactionService
                        // passed to this call.
                        result = new MethodSettingsImporter(_weighingService, _toleranceProfileService, _internalMethodFactory, transactionService, _licenseCheck, _fileSystem, _loadcellSettings).Import(importDatabase);
                    }
                    break;
                case ConfigurationArea.TestSettings:
                    result = _testSettingImporter.Import(importDatabase);
                    break;
                case ConfigurationArea.TestWeights:
                    result = _testWeightsImporter.Import(importDatabase);
                    break;
                // Any ConfigurationArea value without a case throws instead of returning false, so
                // callers see an unsupported area as an exception.
                default:
                    throw new NotImplementedException("Invalid configuration area.");
            }
            return result;
        }

        /// <summary>
        /// The setter is write-only and static, so a value set here applies to later imports
        /// through every instance until ResetImporter clears it.
        /// </summary>
        internal static IEnumerable<MethodInfo> MethodFilter
        {
            set { SettingsImporterBase.MethodFilter = value; }
        }

        internal static IEnumerable<ImportConflict> ResolvedConflicts
        {
            set { SettingsImporterBase.ResolvedConflicts = value; }
        }

        /// <summary>
        /// Clears the shared method filter and resolved conflicts, then resets the last-import
        /// state, so a new import run does not inherit them from the previous one.
        /// </summary>
        internal static void ResetImporter()
        {
            MethodFilter = null;
            ResolvedConflicts = null;
            SettingsImporterBase.ResetLastImport();
        }

        /// <summary>
        /// Reads and writes the same static flag on SettingsImporterBase, so it reflects imports
        /// done through any instance.
        /// </summary>
        internal static bool IsRestartPendingAfterImport
        {
            get { return SettingsImporterBase.IsRestartPendingAfterImport; }
            set { SettingsImporterBase.IsRestartPendingAfterImport = value; }
        }
    }
}
