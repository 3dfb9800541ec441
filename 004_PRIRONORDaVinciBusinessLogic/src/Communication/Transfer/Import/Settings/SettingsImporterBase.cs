namespace PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer.Import.Settings
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using log4net;

    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer.Import.Conflicts;
    using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
    using PRIRONOR.DaVinci.Database;
    using PRIRONOR.Spectra.BaseFramework.Transactions;

    /// <summary>
    /// The class reads the import database, the live database, the audit trail and the lock
    /// transaction factory, which causes the high class coupling that this suppression covers.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
    Justification = "Main execution class, references all subsystems -> high depth of inheritance.")]
    internal abstract class SettingsImporterBase
    {
        #region Fields

        protected static readonly ILog Log = LogManager.GetLogger(typeof(SettingsImporterBase));

        /// <summary>
        /// These method lists are static, so they are shared by all importer subclasses and keep
        /// their contents from one import to the next until ResetLastImport clears them.
        /// </summary>
        protected static readonly List<string> MethodEntitiesWhichAreIncompatibleWithToleranceProfile = new List<string>();

        protected static readonly List<string> MethodEntitiesWithMissingToleranceProfile = new List<string>();

        protected static readonly List<string> MethodEntitiesIncompatibleWithBalanceType = new List<string>();

        protected static readonly List<string> MethodEntitiesNotAddedBecauseOfActiveMethodLimit = new List<string>();

        protected static readonly List<string> MethodEntitiesWithNoLicenseOnTargetDevice = new List<string>();

        /// <summary>
        /// Both databases are static and are set again on each Import call, so all subclasses see
        /// the databases of the most recent import.
        /// </summary>
        private static DaVinciDatabase _importDatabase;

        private static DaVinciDatabase _daVinciDatabase;

        #endregion

        #region Properties

        protected static DaVinciDatabase ImportDatabase
        {
            get
            {
                return _importDatabase;
            }
        }

        protected static DaVinciDatabase DaVinciDatabase
        {
            get
            {
                return _daVinciDatabase;
            }
        }

        /// <summary>
        /// The same balance is detected when the terminal serial number stored in the import
        /// database equals the serial number of this device; if the key is missing, an empty string
        /// is compared.
        /// </summary>
        protected static bool IsSameBalance
        {
            get
            {
                var sourceTypeProvider = new TypeDataProvider(ImportDatabase);
                var sourceSerialNumber = sourceTypeProvider.GetProperty("TerminalSerialNumber", string.Empty);
                var isSameBalance = TypeDataSettings.TerminalSerialNumber.Equals(sourceSerialNumber);
                return isSameBalance;
            }
        }

        /// <summary>
        /// Gets the audit trail service.
        /// </summary>
        /// <value>
        /// The audit trail service.
        /// </value>
        protected static IAuditTrailService AuditTrailService
        {
            get
            {
                // The audit trail service is resolved from the service locator on every access
                // instead of being stored.
                return ServiceLocator.Default.GetInstance<IAuditTrailService>();
            }
        }

        #endregion

        #region Public entry method

        /// <summary>
        /// Import settings from a database derived from export file.
        /// </summary>
        /// <param name="importDatabase">
        /// The import database.
        /// </param>
        /// <returns>
        /// <c>true</c> if import was successful, otherwise <c>false</c>.
        /// </returns>
        public bool Import(DaVinciDatabase importDatabase)
        {
            // Initialize runs before the databases are assigned, so an override must not read
            // ImportDatabase or DaVinciDatabase; those still hold the previous import's values or
            // null.
            Initialize();
            _importDatabase = importDatabase;
            _daVinciDatabase = ServiceLocator.Default.GetInstance<DaVinciDatabase>();
            // When this check fails, nothing is deleted and no transaction is opened, and Import
            // returns false.
            if (CheckAvailabilityOfEntitiesToImport())
            {
                // The delete and the import run inside one lock transaction, so an exception
                // thrown by any step leaves out Complete and the current settings are not
                // replaced.
                using (var transaction = ServiceLocator.Default.GetInstance<ILockTransactionScopeFactory>().CreateLockTransactionScope())
                {
                    OnPreImport();
                    // Entities are deleted before the imported ones are written, so the imported
                    // entities replace the current ones instead of being merged with them.
                    DeleteEntities();
                    ImportEntities();
                    // The audit trail is written inside the same transaction, so it is committed
                    // only together with the imported settings.
                    CreateAuditTrail();
                    OnAfterImport();

                    // Complete is the last step; if OnAfterImport throws, the whole import is
                    // rolled back.
                    transaction.Complete();
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Resets the last import.
        /// </summary>
        internal static void ResetLastImport()
        {
            // MethodEntitiesWithNoLicenseOnTargetDevice is not cleared here, and neither are
            // ResolvedConflicts, MethodFilter and IsRestartPendingAfterImport, so their values
            // carry over into the next import.
            MethodEntitiesWhichAreIncompatibleWithToleranceProfile.Clear();
            MethodEntitiesWithMissingToleranceProfile.Clear();
            MethodEntitiesIncompatibleWithBalanceType.Clear();
            MethodEntitiesNotAddedBecauseOfActiveMethodLimit.Clear();
            LftStartupMethodNameIfInConflict = null;
        }

        #endregion

        #region Common private helper methods

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        protected virtual void Initialize()
        {
        }

        /// <summary>
        /// Called at the beginning of an import. This is the place to read all data from the database, which should be subject to an import (of files).
        /// </summary>
        /// <returns>
        /// <c>true</c> the import should proceed (this includes situations where there is nothing to import), <c>false</c> there is some blocking issue with import.
        /// </returns>
        protected abstract bool CheckAvailabilityOfEntitiesToImport();

        /// <summary>
        /// Called before import operation starts. There is an import database, but no backup of the existing database has been done.
        /// </summary>
        protected abstract void OnPreImport();

        /// <summary>
        /// Create AuditTrail for input objects of an import operation.
        /// </summary>
        protected abstract void CreateAuditTrail();

        /// <summary>
        /// Delete the current source of the import configuration domain (current settings)
        /// </summary>
        protected abstract void DeleteEntities();

        /// <summary>
        /// Imports the settings, which don't need special handling.
        /// </summary>
        protected abstract void ImportEntities();

        /// <summary>
        /// Action, which should be performed after a successful import, i.e. after the data stored in the database has been imported.
        /// </summary>
        protected abstract void OnAfterImport();

        /// <summary>
        /// Sequences compares for equality.
        /// </summary>
        /// <param name="sequence1">
        /// The first sequence.
        /// </param>
        /// <param name="sequence2">
        /// The second sequence.
        /// </param>
        /// <returns>
        /// <c>true</c> if the sequences are equal.
        /// </returns>
        protected static bool EqualStringSequence(IEnumerable<string> sequence1, IEnumerable<string> sequence2)
        {
            // An argument that is already a list is used as it is; any other sequence is copied
            // once, so it is enumerated only once.
            IList<string> list1 = sequence1 as IList<string> ?? sequence1.ToList();
            IList<string> list2 = sequence2 as IList<string> ?? sequence2.ToList();
            // The comparison is set-based, so order and duplicates are ignored; for example
            // {"a","a","b"} and {"b","a"} count as equal.
            return !list1.Except(list2).Any() && !list2.Except(list1).Any();
        }

        #endregion

        /// <summary>
        /// Gets the method entities which are incompatible with tolerance profile.
        /// </summary>
        /// <value>
        /// The method entities which are incompatible with tolerance profile.
        /// </value>
        internal static IEnumerable<string> MethodsWhichAreIncompatibleWithToleranceProfile
        {
            // The live static list is returned, so a caller that casts it back to a list could
            // change the shared results.
            get { return MethodEntitiesWhichAreIncompatibleWithToleranceProfile; }
        }

        /// <summary>
        /// Gets the methods which have a missing tolerance profile.
        /// </summary>
        /// <value>
        /// The method entities which have a missing tolerance profile.
        /// </value>
        internal static IEnumerable<string> MethodsWithMissingToleranceProfile
        {
            get { return MethodEntitiesWithMissingToleranceProfile; }
        }

        /// <summary>
        /// Gets the methods which are incompatible with the balance type.
        /// </summary>
        /// <value>
        /// The method entities which are incompatible with the balance type.
        /// </value>
        internal static IEnumerable<string> MethodsIncompatibleWithBalanceType
        {
            get { return MethodEntitiesIncompatibleWithBalanceType; }
        }

        /// <summary>
        /// Gets the methods which where not added because of the active method limit.
        /// </summary>
        /// <value>
        /// The method entities which were not added because of active method limit.
        /// </value>
        internal static IEnumerable<string> MethodsNotAddedBecauseOfActiveMethodLimit
        {
            get { return MethodEntitiesNotAddedBecauseOfActiveMethodLimit; }
        }

        /// <summary>
        /// Gets the methods which have no license on the target device.
        /// </summary>
        /// <value>
        /// The method entities which have no license on the target device.
        /// </value>
        internal static IEnumerable<string> MethodsWithNoLicenseOnTargetDevice
        {
            get { return MethodEntitiesWithNoLicenseOnTargetDevice; }
        }

        /// <summary>
        /// Gets or sets the resolved conflicts.
        /// </summary>
        /// <value>
        /// The method entities which got a conflict on import and were restored from their backup counterpart.
        /// </value>
        internal static IEnumerable<ImportConflict> ResolvedConflicts { get; set; }

        /// <summary>
        /// Gets or sets the method filter.
        /// </summary>
        /// <value>The method filter.</value>
        internal static IEnumerable<MethodInfo> MethodFilter { get; set; }

        /// <summary>
        /// Gets or sets the name of the LFT startup method if in conflict.
        /// </summary>
        /// <value>
        /// The name of the LFT startup method if a potential conflict exists.
        /// </value>
        internal static string LftStartupMethodNameIfInConflict { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether a restart is pending after import.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the device requires a restart after import; otherwise, <c>false</c>.
        /// </value>
        internal static bool IsRestartPendingAfterImport { get; set; }
    }
}
