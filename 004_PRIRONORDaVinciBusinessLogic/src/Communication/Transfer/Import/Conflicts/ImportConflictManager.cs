/*
 * Compares an import database with the local database and current system settings, and lists the
 * conflicts that importing the chosen configuration areas would cause. Each public query first
 * resets shared fields (import database, area list and a new conflict list). It then runs seven
 * checks in a fixed order, each appending zero or more ImportConflict objects.
 * AreAllConflictsResolved recomputes that list and accepts the caller's answers only if every
 * recomputed Id is among them. The method filter set by SetMethodFilter stays in force across
 * calls until ResetMethodsFilter clears it, and several checks read from ServiceLocator and static
 * SystemSettings rather than from injected state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Enums;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.Database;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer.Import.Conflicts
{
    internal class ImportConflictManager : IImportConflictManager
    {
        /// <summary>
        /// None of these texts becomes part of an Id: only ReplaceExistingMethod appends a
        /// description, and that description is a method name.
        /// </summary>
        private const string DifferentDbVersionDescription = "The import data comes from another another SW version.";
        private const string TestNominalWeightExeedBalanceCapacityDescription = "Certain test contains nominal weights that exeed the balance capacity.";
        private const string TestWeightsExeedBalanceCapacityDescription = "Certain test weights exeed the balance capacity.";
        private const string GwpApprovedModeEnabledDescription = "GWP approved mode is enabled. Not all categories can be imported.";
        private const string UserManagementChangedDescription = "The user management has changed.";

        /// <summary>
        /// The local side; imported methods are matched against the methods in this database.
        /// </summary>
        private readonly DaVinciDatabase _daVinciDatabase;
        /// <summary>
        /// Replaced at the start of every public query, and every import-side read in the checks
        /// goes through it.
        /// </summary>
        private DaVinciDatabase _importDatabase;
        private List<ImportConflict> _conflictList;
        private IList<ConfigurationArea> _configurationAreas;
        /// <summary>
        /// Null means no filter; otherwise, only imported methods in this set take part in both
        /// method checks.
        /// </summary>
        private IEnumerable<MethodInfo> _restrictToMethods;

        public ImportConflictManager(DaVinciDatabase daVinciDatabase)
        {
            _daVinciDatabase = ParameterHelper.ThrowIfNull(daVinciDatabase, "daVinciDatabase");
        }

#region IImportConflictManager

        /// <summary>
        /// Each call builds a new list, so a list returned earlier keeps its contents when a later
        /// call runs.
        /// </summary>
        public IEnumerable<ImportConflict> GetImportConflicts(DaVinciDatabase importDatabase,
                                                              IEnumerable<ConfigurationArea> configurationAreas)
        {
            SetConflictRetrievalEnvironment(importDatabase, configurationAreas);
            FillConflictList();
            return _conflictList;
        }

        public void SetMethodFilter(IEnumerable<MethodInfo> restrictToMethods)
        {
            _restrictToMethods = restrictToMethods;
        }

        public void ResetMethodsFilter()
        {
            _restrictToMethods = null;
        }

        public bool AreAllConflictsResolved(DaVinciDatabase importDatabase,
                                            IEnumerable<ConfigurationArea> configurationAreas,
                                            IEnumerable<ImportConflict> resolvedConflicts)
        {
            // The caller's list is reused when it already is a List; otherwise, it is copied once,
            // since it is searched for every recomputed conflict.
            List<ImportConflict> resolvedConflictList = resolvedConflicts as List<ImportConflict> 
                                                        ?? resolvedConflicts.ToList();

            // Any unanswered conflict returns false before recomputing, so in that case the shared
            // fields keep the values from the previous call.
            if (resolvedConflictList.Exists(conflict => !conflict.IsResolved))
            {
                return false;
            }

            SetConflictRetrievalEnvironment(importDatabase, configurationAreas);
            FillConflictList();

            // Matching is by Id only, so extra supplied conflicts are ignored and an empty
            // recomputed list yields true. Because LFT conflicts share one Id, one answered LFT
            // conflict covers all of them.
            return _conflictList.All(conflict => resolvedConflictList.Select(c => c.Id)
                                                                     .Contains(conflict.Id));
        }

#endregion

        private void SetConflictRetrievalEnvironment(DaVinciDatabase importDatabase,
                                                     IEnumerable<ConfigurationArea> configurationAreas)
        {
            _importDatabase = importDatabase;
            _conflictList = new List<ImportConflict>();
            // Materialised once, because every check calls Contains on it.
            _configurationAreas = configurationAreas as IList<ConfigurationArea> ?? configurationAreas.ToList();
        }

        private void FillConflictList()
        {
            // This call order fixes the order of the returned list. The version check runs
            // whichever areas are chosen.
            InsertDifferentSwVersionConflict();
            InsertTestsExceedBalanceCapacityConflict();
            InsertTestWeightsExceedBalanceCapacityConflict();
            InsertReplaceExistingMethodConflicts();
            InsertGwpConflicts();
            InsertLftConflicts();
            InsertUserManagementConflicts();
        }

        private void InsertDifferentSwVersionConflict()
        {
            if (DifferentSwVersion())
            {
                _conflictList.Add(new ImportConflict(ConflictCause.DifferentSWVersion, DifferentDbVersionDescription));
            }
        }

        private bool DifferentSwVersion()
        {
            var fileSystem = ServiceLocator.Default.GetInstance<IFileSystem>();
            var settingsProvider = new SystemSettingsProvider(_importDatabase.SettingDal, fileSystem);

            // Read with a null default, so an import lacking ExportProductSoftwareVersion is
            // compared as null against the local version.
            var importedDbVersion = settingsProvider.GetProperty("ExportProductSoftwareVersion",
                                                                   (string)null);
            var productSoftwareInfo = ServiceLocator.Default.GetInstance<IProductSoftwareInfo>();
            return !productSoftwareInfo.Version.Equals(importedDbVersion);
        }

        private void InsertTestsExceedBalanceCapacityConflict()
        {
            // The && keeps the capacity lookup and the full step scan from running unless
            // TestSettings is among the areas.
            if (_configurationAreas.Contains(ConfigurationArea.TestSettings) &&
                TestsExceedBalanceCapacity())
            {
                _conflictList.Add(new ImportConflict(ConflictCause.TestsExceedBalanceCapacity, 
                                                     TestNominalWeightExeedBalanceCapacityDescription));
            }
        }

        private void InsertTestWeightsExceedBalanceCapacityConflict()
        {
            if (_configurationAreas.Contains(ConfigurationArea.TestWeights) &&
                TestWeightsExceedBalanceCapacity())
            {
                _conflictList.Add(new ImportConflict(ConflictCause.TestWeightsExceedBalanceCapacity, TestWeightsExeedBalanceCapacityDescription));
            }
        }

        private bool TestsExceedBalanceCapacity()
        {
            decimal capacity = BalanceCapacityInGrams();
            
            // Loads every routine test step of the import, then counts only those with StepType 0
            // whose nominal weight is above capacity. With a 220 g capacity, a 250 g step counts,
            // but one of exactly 220 g does not, because the comparison is strict.
            int numberAffectedTests = _importDatabase.QualityManagementDal.RoutineTestStepEntityRepository.ToList()
                                                                          .Count(testStep => testStep.StepType == 0 &&
                                                                                            NominalWeightGreaterThan(testStep, capacity));
            return numberAffectedTests > 0;
        }

        private bool TestWeightsExceedBalanceCapacity()
        {
            decimal capacity = BalanceCapacityInGrams();

            // Every imported test weight is checked, with no type filter, unlike the routine test
            // steps.
            int numberAffectedTests = _importDatabase.QualityManagementDal.TestWeightEntityRepository.ToList()
                                                                          .Count(testWeight => NominalWeightGreaterThan(testWeight,
                                                                                                                        capacity));
            return numberAffectedTests > 0;
        }

        /// <summary>
        /// Capacity is the maximum of the loadcell's total range, converted from its definition
        /// unit to grams. Value unwraps the nullable result, so a null conversion throws
        /// InvalidOperationException here.
        /// </summary>
        private static decimal BalanceCapacityInGrams()
        {
            var loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            decimal balanceCapacity = WeightUnitExtensions.ConvertTo(loadcellSettings.DefinitionUnit,
                                                                     WeightUnit.Gram,
                                                                     loadcellSettings.TotalRange.Range.Maximum).Value;
            return balanceCapacity;
        }

        private static bool NominalWeightGreaterThan(TestWeightEntity entity,
                                                     decimal thresholdInGrams)
        {
            // The stored unit is cast directly to WeightUnit. If the conversion yields null, the
            // lifted > operator returns false, so that weight does not count.
            var weightUnit = (WeightUnit)entity.NominalWeightUnit;
            
            decimal? nominalWeightInGrams = weightUnit.ConvertTo(WeightUnit.Gram,
                                                                 entity.NominalWeight);
            return nominalWeightInGrams > thresholdInGrams;
        }

        private static bool NominalWeightGreaterThan(RoutineTestStepEntity entity,
                                                     decimal thresholdInGrams)
        {
            // A step without a nominal weight unit is never treated as exceeding capacity.
            if (!entity.NominalWeightUnit.HasValue)
            {
                return false;
            }

            var weightUnit = (WeightUnit)entity.NominalWeightUnit.Value;
            decimal? nominalWeightInGrams = weightUnit.ConvertTo(WeightUnit.Gram,
                                                                 entity.NominalWeight);
            return nominalWeightInGrams > thresholdInGrams;
        }

        private void InsertReplaceExistingMethodConflicts()
        {
            if (_configurationAreas.Contains(ConfigurationArea.MethodSettings))
            {
                // Only local methods that are not LftStartup are matched here; LftStartup ones are
                // handled by InsertLftConflicts.
                IEnumerable<MethodInfo> commonMethodNameTypePairs = GetMethodsPresentOnBothSides(method => !method.LftStartup);

                foreach (var methodNameTypePair in commonMethodNameTypePairs)
                {
                    // The method name becomes the description and part of the Id, so two common
                    // methods with the same name but different types get equal Ids.
                    _conflictList.Add(new ImportConflict(ConflictCause.ReplaceExistingMethod,
                                                         methodNameTypePair.MethodName));
                }
            }
        }

        private void InsertGwpConflicts()
        {
            if (_configurationAreas.Contains(ConfigurationArea.BalanceSettings) ||
                _configurationAreas.Contains(ConfigurationArea.TestSettings)    )
            {
                // Reads the current local setting, not the import. It fires when BalanceSettings
                // or TestSettings is chosen and GWP approved mode is on locally.
                if (SystemSettings.QualityManagement.GwpApprovedModeEnabled)
                {
                    _conflictList.Add(new ImportConflict(ConflictCause.ImportRestrictionsOnGwpBalance,
                                                         GwpApprovedModeEnabledDescription));
                }
            }
        }

        private void InsertLftConflicts()
        {
            if (_configurationAreas.Contains(ConfigurationArea.MethodSettings))
            {
                IEnumerable<MethodInfo> commonMethodNameTypePairs = GetMethodsPresentOnBothSides(method => method.LftStartup);

                foreach (var methodNameTypePair in commonMethodNameTypePairs)
                {
                    // The Id is only the cause name, so all LFT conflicts share one Id, unlike
                    // ReplaceExistingMethod conflicts.
                    _conflictList.Add(new ImportConflict(ConflictCause.ExistingLftMethodCannotBeReplaced,
                                                         methodNameTypePair.MethodName));
                }
            }
        }

        private void InsertUserManagementConflicts()
        {
            if (_configurationAreas.Contains(ConfigurationArea.UserManagementSettings))
            {
                if (UserManagementChanged())
                {
                    _conflictList.Add(new ImportConflict(ConflictCause.UserManagementChanged, UserManagementChangedDescription));
                }
            }
        }

        private bool UserManagementChanged()
        {
            var fileSystem = ServiceLocator.Default.GetInstance<IFileSystem>();
            var settingsProvider = new SystemSettingsProvider(_importDatabase.SettingDal, fileSystem);
            // Defaults to false, so an import without UserManagementEnabled counts as disabled. In
            // that case, a conflict arises exactly when user management is enabled locally.
            bool userManagementEnabledInImport = settingsProvider.GetProperty("UserManagementEnabled",
                                                                               false);
            return SystemSettings.Security.UserManagementEnabled != userManagementEnabledInImport;
        }
        
        private IEnumerable<MethodInfo> GetMethodsPresentOnBothSides(Func<MethodEntity, bool> installedMethodFilter)
        {
            // The pairs are anonymous objects, whose equality compares both MethodName and
            // MethodType, so the later Intersect matches on both fields and drops duplicate pairs.
            var importMethodNameTypePairs = from method in _importDatabase.MethodDal.MethodEntityRepository.ToList()
                                            select new
                                                {
                                                    MethodName = method.MethodName,
                                                    MethodType = method.MethodType
                                                };
            if (_restrictToMethods != null)
            {
                // When a filter is set, only import pairs whose MethodInfo equivalent the filter
                // contains are kept.
                importMethodNameTypePairs = importMethodNameTypePairs.Where(method => _restrictToMethods.Contains(new MethodInfo
                                                                                                                   {
                                                                                                                       MethodName = method.MethodName,
                                                                                                                       MethodType = (PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.MethodType) method.MethodType
                                                                                                                   })
                                                                           );
            }

            // The filter is applied to entities before projection, because the projected pairs no
            // longer carry LftStartup.
            var installedMethodNameTypePairs = from method in _daVinciDatabase.MethodDal.MethodEntityRepository.ToList()
                                                                                .Where(installedMethodFilter)
                                               select new
                                               {
                                                   MethodName = method.MethodName,
                                                   MethodType = method.MethodType
                                               };
            // Intersect works here because both projections produce the same anonymous type: the
            // same property names and types in the same order.
            var commonMethodNameTypePairs = importMethodNameTypePairs.Intersect(installedMethodNameTypePairs);

            // The result is deferred. Both callers enumerate it at once, so it sees the filter
            // that is active at call time.
            return commonMethodNameTypePairs.Select(element => new MethodInfo
                                                               {
                                                                    MethodName = element.MethodName,
                                                                    MethodType = (PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.MethodType)element.MethodType
                                                               }
                                                   );
        }
    }
}
