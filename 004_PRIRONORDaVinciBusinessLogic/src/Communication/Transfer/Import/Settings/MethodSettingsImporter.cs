/*
 * Imports weighing methods from an import database into the device's method store, and leaves out
 * those that the balance, the license or the tolerance profiles cannot support. The availability
 * check clears the shared static name lists. The pre-import step then fills them with the names of
 * methods whose tolerance profile is missing or whose units clash with a profile, whose settings
 * fall outside the balance's range, or whose type has no license. The import step builds method
 * objects from cloned entities and skips every name in the exclusion lists. It links each method
 * to a tolerance profile and saves it through the internal method service, first deleting the
 * methods it replaces or, in overwrite mode, the non-LFT methods. A volatile enlistment in the
 * current transaction takes the task and method services out of import mode, whether the
 * transaction commits or rolls back.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Enums;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer.Import.Conflicts;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.Configuration;
using PRIRONOR.DaVinci.BusinessLogic.License;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.GeneralWeighing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.PieceCounting;
using PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.Authentication;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Transactions;
using IAutomaticResultTriggerConfigurationProvider = PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.IAutomaticResultTriggerConfigurationProvider;
using IDosingPositionConfigurationProvider = PRIRONOR.DaVinci.BusinessLogic.Dosing.Configuration.IDosingPositionConfigurationProvider;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer.Import.Settings
{
    /// <summary>
    /// Much of the class works on static state from the base class: the method filter, the resolved
    /// conflicts, both databases and the five name lists. That state outlives a single run, so
    /// InitImport has to clear the lists before each import.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    internal class MethodSettingsImporter : SettingsImporterBase
    {
        /// <summary>
        /// Used only for the warning that no method is importable; per-parameter range warnings go
        /// through the base class's Log instead.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(MethodSettingsImporter));

        private readonly ILicenseCheck _licenseCheck;
        /// <summary>
        /// Read only in IsCompatibleToBalanceType, to find out whether mean value results can be
        /// created for general weighing in time-interval capture mode.
        /// </summary>
        private readonly IWeighingService _weighingService;
        /// <summary>
        /// Turns a method entity plus its item template entities into a live method object;
        /// CreateNewWeighingMethod is the only caller.
        /// </summary>
        private readonly IInternalMethodFactory _internalMethodFactory;
        private readonly ITransactionService _transactionService;
        private readonly IToleranceProfileService _toleranceProfileService;
        /// <summary>
        /// The file system and the loadcell settings are used only in
        /// EnsureValidDosingPositionConfiguration, to compare the export's bridge serial number
        /// with this device's.
        /// </summary>
        private readonly IFileSystem _fileSystem;
        private readonly ILoadcellSettings _loadcellSettings;
        /// <summary>
        /// These two service fields are resolved lazily through the service locator on the first
        /// ImportMethods call, then cached and handed to the transaction enlistment.
        /// </summary>
        private IInternalWeighingMethodService _internalWeighingMethodService;
        private IInternalWeighingTaskService _internalWeighingTaskService;

        /// <summary>
        /// All seven dependencies are mandatory; each argument passes through
        /// ParameterHelper.ThrowIfNull, and its result is cast back to the field's interface type.
        /// </summary>
        public MethodSettingsImporter(
            IWeighingService weighingService,
            IToleranceProfileService toleranceProfileService,
            IInternalMethodFactory internalMethodFactory,
            ITransactionService transactionService,
            ILicenseCheck licenseCheck,
            IFileSystem fileSystem,
            ILoadcellSettings loadcellSettings)
        {
            _licenseCheck = ((ILicenseCheck)ParameterHelper.ThrowIfNull(licenseCheck, "licenseCheck"));
            _weighingService = (IWeighingService)ParameterHelper.ThrowIfNull(weighingService, "loadcell");
            _toleranceProfileService = (IToleranceProfileService)ParameterHelper.ThrowIfNull(toleranceProfileService, "toleranceProfileService");
            _internalMethodFactory = (IInternalMethodFactory)ParameterHelper.ThrowIfNull(internalMethodFactory, "internalMethodFactory");
            _transactionService = (ITransactionService)ParameterHelper.ThrowIfNull(transactionService, "transactionService");
            _fileSystem = (IFileSystem)ParameterHelper.ThrowIfNull(fileSystem, "fileSystem");
            _loadcellSettings = (ILoadcellSettings)ParameterHelper.ThrowIfNull(loadcellSettings, "loadcellSettings");
        }

        /// <summary>
        /// Reports whether at least one method entity is left after filtering by selection and
        /// resolved conflicts. When none is left, MethodFilter is reset to null, which makes
        /// AreMethodsSelected false, so later filtering treats the whole import database as the
        /// candidate set.
        /// </summary>
        protected override bool CheckAvailabilityOfEntitiesToImport()
        {
            // The name lists are static and are filled with AddRange, so without this reset the
            // names from an earlier run would stay in them and exclude methods from this one.
            InitImport();

            var implementableMethodsExist = GetEntitiesOfAllMethodsOrWhichHaveNoConflictAndAreReplaceable().Any();
            if (!implementableMethodsExist)
            {
                MethodFilter = null;
            }
            return implementableMethodsExist;
        }

        /// <summary>
        /// Only the five name lists are reset here; MethodFilter, the resolved conflicts and
        /// LftStartupMethodNameIfInConflict keep their values.
        /// </summary>
        private static void InitImport()
        {
            MethodEntitiesWhichAreIncompatibleWithToleranceProfile.Clear();
            MethodEntitiesWithMissingToleranceProfile.Clear();
            MethodEntitiesIncompatibleWithBalanceType.Clear();
            MethodEntitiesNotAddedBecauseOfActiveMethodLimit.Clear();
            MethodEntitiesWithNoLicenseOnTargetDevice.Clear();
        }

        /// <summary>
        /// Fills the shared lists that CreateImportableWeighingMethods and
        /// UnlockIfOriginalToleranceProfileIsNotAvailable read later; if this has not run, the
        /// lists stay empty and no candidate is excluded. None of the four steps reads another's
        /// result, so their order among themselves does not matter.
        /// </summary>
        protected override void OnPreImport()
        {
            DetermineLftMethodIfItIsInConflict();
            DetermineMethodsWithToleranceProfileProblems();
            DetermineMethodsIncompatibleWithBalanceType();
            DetermineMethodsWithNoLicenseOnTargetDevice();
        }

        /// <summary>
        /// Sets LftStartupMethodNameIfInConflict to the name of the current LFT startup method when
        /// any resolved conflict says that method cannot be replaced; otherwise sets it to null.
        /// </summary>
        private static void DetermineLftMethodIfItIsInConflict()
        {
            var lftConflicts = GetLftConflicts();
            var isLftMethodInConflict = lftConflicts.Any();
            LftStartupMethodNameIfInConflict = isLftMethodInConflict ? GetLftStartupMethodName() : null;
        }

        /// <summary>
        /// Loads every method entity of the current database into memory and takes the first one
        /// flagged LftStartup; the result is null when no method carries the flag.
        /// </summary>
        private static string GetLftStartupMethodName()
        {
            var previousLftMethod = DaVinciDatabase
                .MethodDal
                .MethodEntityRepository
                .ToList()
                .FirstOrDefault(methodEntity => methodEntity.LftStartup);
            var previousLftMethodName = previousLftMethod?.MethodName;
            return previousLftMethodName;
        }

        /// <summary>
        /// Tolerance profile checks run in two steps. First, methods whose main or liquid dosing
        /// profile cannot be found by name in the current database are tested against the default
        /// profile's units: incompatible ones go to the incompatible list and the rest to the
        /// missing-profile list. Second, the remaining methods are tested against the units of
        /// their own matched profile. Example: A lacks its profile and uses a unit the default
        /// profile does not allow, so it is incompatible; B lacks its profile but fits, so it is
        /// missing; C has its profile and is checked against it.
        /// </summary>
        private void DetermineMethodsWithToleranceProfileProblems()
        {
            // Materialised because the sequence is enumerated here and again when the
            // missing-profile names are filtered out below.
            var matchingMethodEntities = GetEntitiesOfAllMethodsOrWhichHaveNoConflictAndAreReplaceable().ToList();
            
            var methodEntitiesWithNoToleranceProfilesAvailable =
                matchingMethodEntities
                    .Where(entity => HasMissingToleranceProfile(entity) || HasMissingLiquidDosingToleranceProfile(entity))
                    .ToList();
            var namesOfMethodEntitiesWithNoToleranceProfilesAvailable =
                methodEntitiesWithNoToleranceProfilesAvailable
                    .Select(entity => entity.MethodName)
                    .ToList();

            // The default profile's units are used because LinkToProfileOrDefault links a method
            // whose profile name is not found to the default profile.
            var allowedUnitsFromDefaultToleranceProfile = _toleranceProfileService.DefaultToleranceProfile.AllowedUnits;
            var namesOfMethodEntitiesWhichAreIncompatibleWithToleranceProfile = methodEntitiesWithNoToleranceProfilesAvailable
                .Where(methodEntity => IsIncompatibleWithToleranceProfile(methodEntity, allowedUnitsFromDefaultToleranceProfile))
                .Select(entity => entity.MethodName)
                .ToList();

            // Except takes out the names already found incompatible, so after this step each name
            // is in at most one of the two lists; Except also drops duplicate names.
            MethodEntitiesWithMissingToleranceProfile.AddRange(namesOfMethodEntitiesWithNoToleranceProfilesAvailable.Except(namesOfMethodEntitiesWhichAreIncompatibleWithToleranceProfile));

            MethodEntitiesWhichAreIncompatibleWithToleranceProfile.AddRange(namesOfMethodEntitiesWhichAreIncompatibleWithToleranceProfile);

            //2nd step: Determine methods which are incompatible with tolerance profiles
            var allNotMatchingMethodEntities = GetAllNotMatchingMethodEntities(matchingMethodEntities, namesOfMethodEntitiesWithNoToleranceProfilesAvailable);

            // Only methods whose main and liquid dosing profiles both resolve are left at this
            // point, so the one-argument overload does not reach its InvalidOperationException.
            // The Select is lazy and runs when AddRange enumerates it.
            var namesOfMethodEntitiesWhichAreIncompatibleWithToleranceProfileButHaveTheirTPAvailable = allNotMatchingMethodEntities
                .Where(IsIncompatibleWithToleranceProfile)
                .Select(entity => entity.MethodName);

            MethodEntitiesWhichAreIncompatibleWithToleranceProfile
                .AddRange(namesOfMethodEntitiesWhichAreIncompatibleWithToleranceProfileButHaveTheirTPAvailable);
        }

        /// <summary>
        /// True when the method's main profile cannot be resolved: the method has no profile id,
        /// the import profile row is missing, or no current profile has the same name.
        /// </summary>
        private static bool HasMissingToleranceProfile(MethodEntity importMethodEntity)
        {
            var toleranceProfile = ResolveToleranceProfile(importMethodEntity);
            return toleranceProfile == null;
        }

        /// <summary>
        /// Only automated dosing and liquid dosing methods carry a liquid dosing profile id, kept
        /// in Int3; for other types, or when Int3 is null, the answer is false. Otherwise the
        /// answer is true when the import profile row is missing or no current profile has the same
        /// name.
        /// </summary>
        private static bool HasMissingLiquidDosingToleranceProfile(MethodEntity importMethodEntity)
        {
            var importLiquidDosingToleranceProfileId = GetImportLiquidDosingToleranceProfileId(importMethodEntity.EntityId ?? 0);
            if (!importLiquidDosingToleranceProfileId.HasValue)
            {
                //Method which does not have a mapping to a Liquid dosing tolerance profile
                return false;
            }
            var importLiquidDosingToleranceProfile = GetImportToleranceProfileEntity(importLiquidDosingToleranceProfileId.Value);
            if (importLiquidDosingToleranceProfile == null)
            {
                //If I do not even have the export method tolerance profile I cannot map.
                return true;
            }

            var equalLiquidDosingToleranceProfiles = GetToleranceProfileByName(importLiquidDosingToleranceProfile.Name);
            return equalLiquidDosingToleranceProfiles == null;
        }

        /// <summary>
        /// AllowedUnits is stored as flags and is converted to a unit list before the check.
        /// Callers may pass only methods whose profile resolves; for any other method this throws
        /// InvalidOperationException.
        /// </summary>
        private bool IsIncompatibleWithToleranceProfile(MethodEntity importMethodEntity)
        {
            var toleranceProfileEntity = ResolveToleranceProfile(importMethodEntity);

            if (toleranceProfileEntity == null)
            {
                throw new InvalidOperationException(
                    "This method must not be called for a method entity for which NO tolerance profile is found.");
            }

            var allowedUnits = ToleranceProfile.ConvertWeightUnitsFromFlags(toleranceProfileEntity.AllowedUnits);
            return IsIncompatibleWithToleranceProfile(importMethodEntity, allowedUnits);
        }

        /// <summary>
        /// Builds a throwaway method object from a clone of the entity and asks whether its active
        /// units are valid for the given units; the result is inverted, so true means incompatible.
        /// </summary>
        private bool IsIncompatibleWithToleranceProfile(MethodEntity importMethodEntity, IEnumerable<WeightUnit> allowedUnits)
        {
            var newWeighingMethod = CreateNewWeighingMethod(importMethodEntity);
            var allowedUnitsAreValid = newWeighingMethod.ValidateActiveUnits(allowedUnits);

            return !allowedUnitsAreValid;
        }

        /// <summary>
        /// Resolution goes by name: the import method's profile id leads to the import profile row,
        /// and that row's name is looked up in the current database. The current database's profile
        /// is returned, not the import row; the result is null if any of these steps finds nothing.
        /// </summary>
        private static ToleranceProfileEntity ResolveToleranceProfile(MethodEntity importMethodEntity)
        {
            var importToleranceProfileId = GetImportToleranceProfileId(importMethodEntity.EntityId ?? 0);
            if (!importToleranceProfileId.HasValue)
            {
                //Method which does not have a mapping to a tolerance profile
                return null;
            }
            var importToleranceProfile = GetImportToleranceProfileEntity(importToleranceProfileId.Value);
            if (importToleranceProfile == null)
            {
                //The database value is corrupted!
                return null;
            }

            var equalToleranceProfiles = GetToleranceProfileByName(importToleranceProfile.Name);
            if (equalToleranceProfiles == null)
            {
                //There is no tolerance profile which is equal to the tolerance profile of the import
                return null;
            }

            return equalToleranceProfiles;
        }

        /// <summary>
        /// Reloads the import method row by entity id and reads its profile id; First throws
        /// InvalidOperationException when no row has that id.
        /// </summary>
        private static long? GetImportToleranceProfileId(long importMethodEntityId)
        {
            var importToleranceProfileId = ImportDatabase
                .MethodDal
                .MethodEntityRepository
                .SelectByEntityId(importMethodEntityId)
                .First()
                .ToleranceProfileId;
            return importToleranceProfileId;
        }

        /// <summary>
        /// Int3 is read as a liquid dosing profile id only for the two dosing method types, which
        /// are stored as ints, hence the casts; every other type returns null without reading Int3.
        /// </summary>
        private static int? GetImportLiquidDosingToleranceProfileId(long importMethodEntityId)
        {
            var method = ImportDatabase
                .MethodDal
                .MethodEntityRepository
                .SelectByEntityId(importMethodEntityId)
                .First();
            if (method.MethodType != (int) MethodType.AutomatedDosing &&
                method.MethodType != (int)MethodType.LiquidDosing)
            {
                return null;
            }
            var importLiquidDosingToleranceProfileId = method.Int3;
            return importLiquidDosingToleranceProfileId;
        }

        /// <summary>
        /// Looks up a profile row in the import database by id; callers treat a null result as a
        /// missing profile.
        /// </summary>
        private static ToleranceProfileEntity GetImportToleranceProfileEntity(long importToleranceProfileId)
        {
            var importToleranceProfile = ImportDatabase
                .QualityManagementDal
                .ToleranceProfileRepository
                .SelectByEntityId(importToleranceProfileId)
                .FirstOrDefault(); //returns null, if tolerance profile is "deleted"
            return importToleranceProfile;
        }

        /// <summary>
        /// Finds a profile in the current database by name; if several share the name the first
        /// wins, and the result is null when none matches.
        /// </summary>
        private static ToleranceProfileEntity GetToleranceProfileByName(string toleranceProfileName)
        {
            var matchingToleranceProfileInDb =
                DaVinciDatabase
                    .QualityManagementDal
                    .ToleranceProfileRepository
                    .SelectByName(toleranceProfileName)
                    .FirstOrDefault();
            return matchingToleranceProfileInDb;
        }


        /// <summary>
        /// Collects every MethodType value whose license state on this device is NotLicensed, then
        /// records the name of each candidate method of such a type. Only the NotLicensed state
        /// excludes a method; any other license state lets it through.
        /// </summary>
        private void DetermineMethodsWithNoLicenseOnTargetDevice()
        {
            var allMethodTypes = EnumHelper.GetValues<MethodType>();
            var allNotLicensedMethodTypes = allMethodTypes
                .Where(methodType => DaVinciLicenseInfo.GetLicenseStateOfMethodType(methodType, _licenseCheck) == MethodLicenseState.NotLicensed)
                .ToList();

            var namesOfMethodsHavingNoLicenseOnTargetDevice = GetEntitiesOfAllMethodsOrWhichHaveNoConflictAndAreReplaceable()
                .Where(method => allNotLicensedMethodTypes.Contains((MethodType)method.MethodType))
                .Select(entity => entity.MethodName)
                .ToArray();

            MethodEntitiesWithNoLicenseOnTargetDevice.AddRange(namesOfMethodsHavingNoLicenseOnTargetDevice);
        }

        /// <summary>
        /// Records the name of each candidate method that fails IsCompatibleToBalanceType; those
        /// checks log a warning naming the first failing parameter.
        /// </summary>
        private void DetermineMethodsIncompatibleWithBalanceType()
        {
            var namesOfMethodEntitiesWhichAreIncompatibleWithBalance = GetEntitiesOfAllMethodsOrWhichHaveNoConflictAndAreReplaceable()
                .Where(method => !IsCompatibleToBalanceType(method))
                .Select(entity => entity.MethodName)
                .ToArray();

            MethodEntitiesIncompatibleWithBalanceType.AddRange(namesOfMethodEntitiesWhichAreIncompatibleWithBalance);
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private bool IsCompatibleToBalanceType(MethodEntity importMethodEntity)
        {
            // The method service is resolved from the service locator on each call, to read the
            // method types this balance offers.
            var methodService = ServiceLocator.Default.GetInstance<IWeighingMethodService>();
            var newWeighingMethod = CreateNewWeighingMethod(importMethodEntity);
            // A null method object, or a type the balance does not offer, fails at once; the
            // switch below is reached only with a non-null method.
            var allowedMethodTypeForBalance = newWeighingMethod != null &&
                                              methodService.AvailableMethodTypes.Contains(
                                                  newWeighingMethod.MethodType);

            if (!allowedMethodTypeForBalance)
            {
                return false;
            }

            var compatibleToBalacence = true;

            // IntervalWeighing returns true early and skips the antistatic, trigger, zero/tare and
            // template range checks below. Any type not listed throws ArgumentOutOfRangeException,
            // so a new MethodType has to be added to this switch.
            switch (newWeighingMethod.MethodType)
            {
                case MethodType.IntervalWeighing:
                    return true;
                case MethodType.GeneralWeighing:
                    var generalWeighingMethod = newWeighingMethod as IGeneralWeighingMethod;

                    if (generalWeighingMethod == null)
                    {
                        return false;
                    }

                    // A general weighing method in time-interval capture mode is rejected when the
                    // weighing service cannot create mean value results.
                    var captureModeIsInterval =
                        generalWeighingMethod.CaptureModeConfiguration.CaptureMode ==
                        WeighingCaptureMode.TimeInterval;

                    if (!_weighingService.IsCreateMeanValueResultAvailable && captureModeIsInterval)
                    {
                        return false;
                    }

                    // The custom unit is checked only when one is set; the validator returns a
                    // message, and a non-empty message marks the method incompatible.
                    var hasCustomUnit = generalWeighingMethod.CustomUnit != null;
                    if (hasCustomUnit)
                    {
                        compatibleToBalacence = ValidateAndLogNotCompatibleMethodParamter(
                            newWeighingMethod.MethodName,
                            "Custom unit",
                            generalWeighingMethod.CustomUnit,
                            () => ValidationHelper.ValidateCustomUnitDefinition(
                                    generalWeighingMethod.CustomUnit));
                    }
                    break;
                case MethodType.SimpleFormulation:
                    var simpleFormulationMethod = newWeighingMethod as ISimpleFormulationMethod;
                    // A null cast result or a missing reference weight skips the check, and the
                    // method stays compatible for now.
                    var hasReferenceWeight = simpleFormulationMethod != null &&
                                             simpleFormulationMethod.ReferenceWeight != null;

                    if (hasReferenceWeight)
                    {
                        compatibleToBalacence = ValidateAndLogNotCompatibleMethodParamter(
                            newWeighingMethod.MethodName,
                            "Reference weight",
                            simpleFormulationMethod.ReferenceWeight,
                            () => MethodsValidation.ValidateReferenceWeight(
                                    simpleFormulationMethod,
                                    simpleFormulationMethod.ReferenceWeight));
                    }
                    break;
                // These types have no type-specific check, but they still go through the common
                // configuration and template checks after the switch.
                case MethodType.PieceCounting:
                case MethodType.Titration:
                case MethodType.DensityDetermination:
                case MethodType.AutomatedDosing:
                case MethodType.Solution:
                case MethodType.Sqc:
                    break;
                default:
                    throw new ArgumentOutOfRangeException("MethodType " + newWeighingMethod.MethodType + " unknown!");
            }

            // The && chain stops at the first failing check, so only that one logs a warning.
            // Example: if the antistatic threshold is out of range, the trigger and zero/tare
            // validators are not run at all.
            compatibleToBalacence = compatibleToBalacence && IsAntistaticConfigurationInBalanceRange(newWeighingMethod);
            compatibleToBalacence = compatibleToBalacence && IsAutomaticResultTriggerConfigurationInBalanceRange(newWeighingMethod);
            compatibleToBalacence = compatibleToBalacence && IsAutomaticZeroTareConfigurationInBalanceRange(newWeighingMethod);
            if (!compatibleToBalacence)
            {
                return false;
            }
            // Only templates that implement IWeighingResultItemTemplate are checked; All returns
            // true for a method with none and stops at the first template out of range.
            var weighingMethodItemTemplates = newWeighingMethod
                .ItemTemplates
                .OfType<IWeighingResultItemTemplate>();

            var weighingMethodItemTemplatesInBalanceRange = weighingMethodItemTemplates
                .All(IsInBalanceRange);
            return weighingMethodItemTemplatesInBalanceRange;
        }

        /// <summary>
        /// Methods that are not trigger providers, or whose supported triggers are all None, pass
        /// unchecked; otherwise the configured threshold's value, unit and custom unit are
        /// validated.
        /// </summary>
        private static bool IsAutomaticResultTriggerConfigurationInBalanceRange(IWeighingMethod weighingMethod)
        {
            var isInBalanceRange = true;
            var automaticResultTriggerProvider = weighingMethod as IAutomaticResultTriggerConfigurationProvider;
            if (automaticResultTriggerProvider != null)
            {
                var methodSupportsAutomaticResultTrigger = automaticResultTriggerProvider
                    .SupportedAutomaticResultTriggers.Any(trigger => trigger != AutomaticResultTrigger.None);
                if (methodSupportsAutomaticResultTrigger)
                {
                    var resultTriggerThreshold = automaticResultTriggerProvider.AutomaticResultTriggerConfiguration.AutomaticResultThreshold;
                    isInBalanceRange =
                        ValidateAndLogNotCompatibleMethodParamter(
                            weighingMethod.MethodName,
                            "Automatic result trigger threshold",
                            resultTriggerThreshold,
                            () => MethodsValidation.ValidateThreshold(resultTriggerThreshold.Value, resultTriggerThreshold.Unit, resultTriggerThreshold.CustomUnit));
                }
            }
            return isInBalanceRange;
        }

        /// <summary>
        /// Applies only when automatic zero/tare is configurable. Pre-tare weight, tare threshold
        /// and zero threshold are each checked only when set, in that order, and checking stops at
        /// the first failure.
        /// </summary>
        private static bool IsAutomaticZeroTareConfigurationInBalanceRange(IWeighingMethod weighingMethod)
        {
            var isInBalanceRange = true;
            var automaticZeroTareConfigurationProvider = weighingMethod as IAutomaticZeroTareConfigurationProvider;
            if (automaticZeroTareConfigurationProvider != null && automaticZeroTareConfigurationProvider.IsAutomaticZeroTareConfigurable)
            {
                var zeroTareConfiguration = automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration;
                if (zeroTareConfiguration.PreTareWeight != null)
                {
                    isInBalanceRange = ValidateAndLogNotCompatibleMethodParamter(
                        weighingMethod.MethodName, 
                        "PreTare weight",
                        zeroTareConfiguration.PreTareWeight,
                        () => MethodsValidation.ValidatePreTareWeight(zeroTareConfiguration.PreTareWeight));
                }
                if (isInBalanceRange && zeroTareConfiguration.AutomaticTareThreshold != null)
                {
                    isInBalanceRange = ValidateAndLogNotCompatibleMethodParamter(
                            weighingMethod.MethodName,
                            "Automatic tare threshold",
                            zeroTareConfiguration.AutomaticTareThreshold,
                            () => MethodsValidation.ValidateThreshold(zeroTareConfiguration.AutomaticTareThreshold.Value, zeroTareConfiguration.AutomaticTareThreshold.Unit, zeroTareConfiguration.AutomaticTareThreshold.CustomUnit));
                }
                if (isInBalanceRange && zeroTareConfiguration.AutomaticZeroThreshold != null)
                {
                    isInBalanceRange = ValidateAndLogNotCompatibleMethodParamter(
                        weighingMethod.MethodName,
                        "Automatic zero threshold",
                        zeroTareConfiguration.AutomaticZeroThreshold,
                        () => MethodsValidation.ValidateThreshold(zeroTareConfiguration.AutomaticZeroThreshold.Value, zeroTareConfiguration.AutomaticZeroThreshold.Unit, zeroTareConfiguration.AutomaticZeroThreshold.CustomUnit));
                }
            }
            return isInBalanceRange;
        }

        /// <summary>
        /// The detection threshold is checked only when the balance supports static detection and a
        /// threshold is set.
        /// </summary>
        private static bool IsAntistaticConfigurationInBalanceRange(IWeighingMethod weighingMethod)
        {
            var isInBalanceRange = true;
            var antistaticConfigurationProvider = weighingMethod as IAntistaticConfigurationProvider;
            if (antistaticConfigurationProvider != null && antistaticConfigurationProvider.AntistaticConfiguration.IsStaticDetectSupportedByBalance)
            {
                if (antistaticConfigurationProvider.AntistaticConfiguration.StaticDetectDetectionThreshold.HasValue)
                {
                    var detectionThreshold = antistaticConfigurationProvider.AntistaticConfiguration.StaticDetectDetectionThreshold;
                    isInBalanceRange = ValidateAndLogNotCompatibleMethodParamter(
                        weighingMethod.MethodName,
                        "Electrostatic detection threshold",
                        detectionThreshold,
                        () => MethodsValidation.ValidateAntistaticStaticDetectDetectionThreshold(detectionThreshold.Value));
                }
            }
            return isInBalanceRange;
        }

        /// <summary>
        /// Runs the type-specific weight checks first (piece counting average weight, pycnometer
        /// weight, packaging tare), then the target weight and the lower and upper tolerances. Each
        /// check logs its own warning through ValidateAndLogNotCompatibleMethodParamter when it
        /// fails.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private static bool IsInBalanceRange(IWeighingResultItemTemplate template)
        {
            var methodName = template.Method.MethodName;
            var compatibleToBalacence = true;

            var pieceCountingTemplate = template as IPieceCountingItemTemplate;
            if (pieceCountingTemplate != null && pieceCountingTemplate.AverageWeightForOnePiece != null)
            {
                compatibleToBalacence =
                    ValidateAndLogNotCompatibleMethodParamter(
                        methodName,
                        "Average weight for one piece",
                        pieceCountingTemplate.AverageWeightForOnePiece,
                        () => MethodsValidation.ValidateAverageWeightForOnePiece(pieceCountingTemplate.AverageWeightForOnePiece.Value));
            }

            var densityDeterminationTemplate = template as IDensityDeterminationItemTemplate;
            if (densityDeterminationTemplate != null && densityDeterminationTemplate.PycnometerWeight != null)
            {
                compatibleToBalacence =
                    ValidateAndLogNotCompatibleMethodParamter(
                        methodName,
                        "Pycnometer weight",
                        densityDeterminationTemplate.PycnometerWeight,
                        () => MethodsValidation.ValidateDensityDeterminationPycnometerWeight(densityDeterminationTemplate.PycnometerWeight));
            }

            var sqcTemplate = template as ISqcWeighingItemTemplate;
            if (sqcTemplate != null && sqcTemplate.PackagingTare != null)
            {
                compatibleToBalacence =
                    ValidateAndLogNotCompatibleMethodParamter(
                        methodName,
                        "Packaging tare",
                        sqcTemplate.PackagingTare,
                        () => MethodsValidation.ValidatePackagingTareWeight(sqcTemplate.PackagingTare.Value, sqcTemplate.PackagingTare.Unit));
            }

            // A solution template takes its target from TargetWeightSolution; every other template
            // uses TargetWeight.
            var solutionTemplate = template as ISolutionItemTemplate;
            ValueWithPrecision templateTargetWeight;
            if (solutionTemplate != null)
            {
                templateTargetWeight = solutionTemplate.TargetWeightSolution;
            }
            else
            {
                templateTargetWeight = template.TargetWeight;
            }

            // With no target set, the result of the type-specific checks is returned as it stands,
            // and the SQC, target and tolerance checks below are skipped.
            if (templateTargetWeight == null)
            {
                return compatibleToBalacence;
            }

            // For an SQC template the target and both tolerance pairs are validated together; on
            // failure all five values are logged in one warning and the method returns false.
            if (compatibleToBalacence && sqcTemplate != null &&
                !MethodsValidation.AreDependentFieldsOfSqcWeighingItemTemplateValid(sqcTemplate))
            {
                SettingsImporterBase.Log.WarnFormat(CultureInfo.InvariantCulture, "Method template of method {0} has one of the following properties not in weight range of balance:" + "\n" +
                    "Target weight {1}" + "\n" +
                    "Tolerance -T1 {2}" + "\n" +
                    "Tolerance +T1 {3}" + "\n" +
                    "Tolerance -T2 {4}" + "\n" +
                    "Tolerance +T2 {5}", sqcTemplate.Method.MethodName, sqcTemplate.TargetWeight, sqcTemplate.LowerTolerance, sqcTemplate.UpperTolerance, sqcTemplate.SecondLowerTolerance, sqcTemplate.SecondUpperTolerance);
                return false;
            }

            if (compatibleToBalacence && solutionTemplate != null)
            {
                // The direct cast expects a solution template's method to implement
                // ISolutionMethod; any other method throws InvalidCastException here.
                var solutionMethod = (ISolutionMethod)template.Method;
                // The volumetric flag chooses the label in the log warning and is passed to
                // ValidateTargetValueSolution.
                var isVolumetric = (solutionMethod.TargetConcentrationUnitType ==
                                    ConcentrationUnitType.Volumetric);
                compatibleToBalacence = ValidateAndLogNotCompatibleMethodParamter(
                            methodName,
                            isVolumetric ? "Target volume solution" : "Target weight solution",
                            solutionTemplate.TargetWeightSolution,
                            () => MethodsValidation.ValidateTargetValueSolution(
                                    solutionTemplate.TargetWeightSolution, isVolumetric));
            }
            else if (compatibleToBalacence)
            {
                compatibleToBalacence = ValidateAndLogNotCompatibleMethodParamter(
                        methodName,
                        "Target weight",
                        template.TargetWeight,
                        () => ValidationHelper.ValidateTargetWeight(
                                template.TargetWeight.Value,
                                template.TargetWeight.Unit, template.TargetWeight.CustomUnit));
            }

            // Each tolerance is checked only when it is set and every earlier check has passed.
            if (compatibleToBalacence && template.LowerTolerance != null)
            {
                compatibleToBalacence = ValidateAndLogNotCompatibleMethodParamter(
                        methodName,
                        "Lower tolerance",
                        template.LowerTolerance,
                        () => ValidationHelper.ValidateTolerance(
                                template.LowerTolerance.Value,
                                template.LowerTolerance.Unit, template.LowerTolerance.CustomUnit));
            }

            if (compatibleToBalacence && template.UpperTolerance != null)
            {
                compatibleToBalacence = ValidateAndLogNotCompatibleMethodParamter(
                        methodName,
                        "Upper tolerance",
                        template.UpperTolerance,
                        () => ValidationHelper.ValidateTolerance(
                                template.UpperTolerance.Value,
                                template.UpperTolerance.Unit, template.UpperTolerance.CustomUnit));
            }

            return compatibleToBalacence;
        }

        /// <summary>
        /// Runs the validator, which returns a message: null or empty means valid. For an invalid
        /// value it logs the method name, the parameter label and the value, formatted with the
        /// invariant culture, and returns false. Example: a validator message for the label "Target
        /// weight" produces a warning naming that method, the label and the weight.
        /// </summary>
        private static bool ValidateAndLogNotCompatibleMethodParamter(string methodName, string paramter, object value, Func<string> validate)
        {
            var validationMesssage = validate();
            var isValid = String.IsNullOrEmpty(validationMesssage);

            if (!isValid)
            {
                SettingsImporterBase.Log.WarnFormat(CultureInfo.InvariantCulture, "Method {0} has the following property not in weight range of balance: {1} {2}", methodName, paramter, value);
            }

            return isValid;
        }

        protected override void DeleteEntities()
        {
            //Not used
        }

        /// <summary>
        /// Builds method objects from the candidates that are in no exclusion list. If none is
        /// left, it logs a warning and returns without touching the method store or starting import
        /// mode.
        /// </summary>
        protected override void ImportEntities()
        {
            var newWeighingMethods = CreateImportableWeighingMethods().ToList();

            if (!newWeighingMethods.Any())
            {
                Logger.Warn("All methods are incompatible! No method is imported, therefore.");
                return;
            }

            // With no filter, the import overwrites every non-LFT method; with a filter, only the
            // selected methods are added, or replace existing methods of the same name.
            if (!AreMethodsSelected())
            {
                ImportMethods(newWeighingMethods, true);
            }
            else
            {
                ImportMethods(newWeighingMethods, false);
            }
        }

        /// <summary>
        /// Puts both services into import mode, deletes the methods that are to be replaced, adds
        /// new methods up to the active method limit and saves. The finally block enlists a handler
        /// in the current transaction that ends import mode on commit or rollback, so import mode
        /// is also left when an exception escapes; a current transaction has to exist.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ImportMethods(IEnumerable<IWeighingMethod> methods, bool overwriteAllMethods)
        {
            // Resolved once and cached; the casts expect the registered services to implement the
            // internal interfaces.
            if (_internalWeighingMethodService == null)
            {
                _internalWeighingMethodService = (IInternalWeighingMethodService)ServiceLocator.Default.GetInstance<IWeighingMethodService>();
            }
            if (_internalWeighingTaskService == null)
            {
                _internalWeighingTaskService = (IInternalWeighingTaskService)ServiceLocator.Default.GetInstance<IWeighingTaskService>();
            }

            var methodList = ((IEnumerable<IWeighingMethod>)ParameterHelper.ThrowIfNull(methods, "methods")).ToList();

            // Rejects the whole batch when any method's type is not offered, and lists the offered
            // types in the message. This happens before the try block, so import mode is not
            // started and no enlistment is made.
            if (methodList.Any(method => !_internalWeighingMethodService.AvailableMethodTypes.Contains(method.MethodType)))
            {
                var separator = ", ";
                var availableMethodTypes = _internalWeighingMethodService.AvailableMethodTypes;
                var values = availableMethodTypes.Select(type => type.ToString());
                var supportedMethodTypes = string.Join(separator, values.ToArray());
                var msg = "Only methods of type " + supportedMethodTypes + " are supported!";
                throw new ArgumentOutOfRangeException("methods", msg);
            }
            try
            {
                // The flag passed here is true for a selective import and false when all methods
                // are overwritten.
                _internalWeighingTaskService.StartImporting(!overwriteAllMethods);
                _internalWeighingMethodService.IsImporting = true;

                // Save count passive methods before deletion. This is needed for method limitation.
                var passiveMethodCount = _internalWeighingMethodService.Methods.Count();

                // Collects the methods that will be saved: same-name replacements, which bypass
                // the limit, and new methods that fit within the limit.
                var methodsToAddToDatabase = new List<IWeighingMethod>();
                List<IWeighingMethod> methodsToAddWithinMethodLimit;
                // Delete all non-LFT methods before import.
                if (overwriteAllMethods)
                {
                    // In overwrite mode every imported method is treated as new and counts against
                    // the method limit.
                    methodsToAddWithinMethodLimit = methodList;

                    // LFT startup methods are kept; every other existing method is deleted before
                    // saving.
                    var nonLftMethods =
                        _internalWeighingMethodService.Methods.Where(method => !method.LftStartup).ToList();

                    foreach (var method in nonLftMethods)
                    {
                        _internalWeighingMethodService.Delete(method);
                    }

                    passiveMethodCount = _internalWeighingMethodService.Methods.Count() - nonLftMethods.Count;
                }
                else
                {
                    // In selective mode existing methods stay, and only a method with the same
                    // name as an imported one is deleted.
                    methodsToAddWithinMethodLimit = new List<IWeighingMethod>();
                    // Import only selected methods, do not remove existing methods.
                    foreach (var methodToImport in methodList)
                    {
                        // SingleOrDefault throws InvalidOperationException if two existing methods
                        // share the name. An imported method that replaces an existing one is
                        // saved without a limit check.
                        var methodToDelete = _internalWeighingMethodService.Methods.SingleOrDefault(method => method.MethodName == methodToImport.MethodName);
                        if (methodToDelete != null)
                        {
                            _internalWeighingMethodService.Delete(methodToDelete);
                            methodsToAddToDatabase.Add(methodToImport);
                        }
                        else
                        {
                            methodsToAddWithinMethodLimit.Add(methodToImport);
                        }
                    }
                }

                //Methods can be added if active method limit is not reached.
                for (var index = 0; index < methodsToAddWithinMethodLimit.Count; index++)
                {
                    // Example: with MethodLimit 10, passiveMethodCount 8 and three new methods,
                    // index 0 is added (10 > 8), index 1 is added (10 > 9), and index 2 fails (10
                    // > 10 is false), so its name goes to
                    // MethodEntitiesNotAddedBecauseOfActiveMethodLimit.
                    if (_internalWeighingMethodService.MethodLimit > passiveMethodCount + index)
                    {
                        methodsToAddToDatabase.Add(methodsToAddWithinMethodLimit[index]);
                    }
                    else
                    {
                        MethodEntitiesNotAddedBecauseOfActiveMethodLimit.Add(methodsToAddWithinMethodLimit[index].MethodName);
                    }
                }

                //Save active methods (add methods).
                if (methodsToAddToDatabase.Count > 0)
                {
                    // All kept methods are saved in one SaveChanges call; it is skipped when
                    // nothing was kept.
                    _internalWeighingMethodService.SaveChanges(methodsToAddToDatabase.ToArray());
                }
            }
            finally
            {
                // The enlistment holds the two services, so its commit and rollback handlers can
                // end import mode later, outside this method.
                _transactionService.CurrentTransaction.EnlistVolatile(new MethodImportEnlistment(_internalWeighingTaskService, _internalWeighingMethodService), EnlistmentOptions.None);
            }
        }

        /// <summary>
        /// Methods with a missing profile are not excluded here: they are imported, linked to the
        /// default profile and unlocked. The exclusion lists are filled by OnPreImport, so this
        /// depends on that step having run.
        /// </summary>
        private IEnumerable<IWeighingMethod> CreateImportableWeighingMethods()
        {
            var matchingMethodEntities = GetEntitiesOfAllMethodsOrWhichHaveNoConflictAndAreReplaceable();
            // Union merges the three lists and drops duplicate names; the result is lazy and is
            // read when the filter below enumerates it.
            var namesOfMethodsToAvoid = MethodEntitiesWhichAreIncompatibleWithToleranceProfile
                .Union(MethodEntitiesIncompatibleWithBalanceType);

            namesOfMethodsToAvoid = namesOfMethodsToAvoid
                .Union(MethodEntitiesWithNoLicenseOnTargetDevice);
            var matchingMethodEntitiesWithCompatibleTPAndIsCompatibleToBalance = GetAllNotMatchingMethodEntities(matchingMethodEntities, namesOfMethodsToAvoid);

            var importableWeighingMethods = new List<IWeighingMethod>();
            foreach (var importableMethod in matchingMethodEntitiesWithCompatibleTPAndIsCompatibleToBalance)
            {
                // The cast expects the factory to return internal methods. The status is set to
                // Editing before the profile, lock and LFT changes are applied.
                var internalImportableMethod = (IInternalWeighingMethod)CreateNewWeighingMethod(importableMethod);
                internalImportableMethod.SetStatus(MethodStatus.Editing);
                LinkToProfileOrDefault(importableMethod, internalImportableMethod);
                UnlockIfOriginalToleranceProfileIsNotAvailable(internalImportableMethod);
                // An imported method is never marked as LFT startup, whatever its entity says.
                internalImportableMethod.SetLftStartup(false);
                importableWeighingMethods.Add(internalImportableMethod);
            }

            return importableWeighingMethods;
        }

        /// <summary>
        /// The main profile is matched by name among the current profiles and falls back to the
        /// default profile. The liquid dosing profile is matched by name with no fallback, so a
        /// missing match passes null to ChangeToleranceProfile. CreateNewWeighingMethod cleared
        /// Int3 only on its clone, so the liquid dosing profile id is read here from the entity
        /// passed in.
        /// </summary>
        private void LinkToProfileOrDefault(MethodEntity importMethodEntity, IWeighingMethod newWeighingMethod)
        {
            var currentToleranceProfiles = _toleranceProfileService.ToleranceProfiles.ToList();

            // First throws InvalidOperationException when the import database has no profile row
            // for the method's profile id.
            var importToleranceProfile = ImportDatabase
                .QualityManagementDal
                .ToleranceProfileRepository
                .SelectByEntityId(importMethodEntity.ToleranceProfileId)
                .First();
            var toleranceProfileToUse = currentToleranceProfiles.FirstOrDefault(profile => profile.Name.Equals(importToleranceProfile.Name)) ??
                                        _toleranceProfileService.DefaultToleranceProfile;
            var toleranceProfileConfigurationProvider = newWeighingMethod as IToleranceProfileConfigurationProvider;
            if (toleranceProfileConfigurationProvider != null)
            {
                // The change comes back as a new configuration value and takes effect only when it
                // is assigned back to the provider; the same holds for the liquid dosing
                // configuration below.
                var toleranceProfileConfig = toleranceProfileConfigurationProvider.ToleranceProfileConfiguration.ChangeToleranceProfile(toleranceProfileToUse);
                toleranceProfileConfigurationProvider.ToleranceProfileConfiguration = toleranceProfileConfig;
            }

            var dosingToleranceProfileConfigurationProvider = newWeighingMethod as IDosingToleranceProfileConfigurationProvider;
            var importLiquidDosingToleranceProfileId = importMethodEntity.Int3;
            if (dosingToleranceProfileConfigurationProvider != null && importLiquidDosingToleranceProfileId.HasValue)
            {
                var importLiquidDosingToleranceProfile = ImportDatabase
                    .QualityManagementDal
                    .ToleranceProfileRepository
                    .SelectByEntityId(importLiquidDosingToleranceProfileId.Value)
                    .First();
                var liquidDosingToleranceProfileToUse = currentToleranceProfiles.FirstOrDefault(profile => profile.Name.Equals(importLiquidDosingToleranceProfile.Name));
                var liquidDosingToleranceProfileConfig = dosingToleranceProfileConfigurationProvider.LiquidDosingToleranceProfileConfiguration.ChangeToleranceProfile(liquidDosingToleranceProfileToUse);
                dosingToleranceProfileConfigurationProvider.LiquidDosingToleranceProfileConfiguration = liquidDosingToleranceProfileConfig;
            }
        }

        /// <summary>
        /// Matches the method's name against the missing-profile list with Equals, which is
        /// case-sensitive, and clears the locked flag on a match; other methods keep their lock
        /// state.
        /// </summary>
        private static void UnlockIfOriginalToleranceProfileIsNotAvailable(IInternalWeighingMethod weighingMethod)
        {
            var isEntityWithMissingTP = MethodEntitiesWithMissingToleranceProfile.Exists(
                entity => entity.Equals(weighingMethod.MethodName));

            if (isEntityWithMissingTP)
            {
                weighingMethod.SetLocked(false);
            }
        }

        /// <summary>
        /// No audit trail entries are written for a method import.
        /// </summary>
        protected override void CreateAuditTrail()
        {
        }

        /// <summary>
        /// Clears the selection, so the next import run starts without a filter.
        /// </summary>
        protected override void OnAfterImport()
        {
            MethodFilter = null;
        }

        /// <summary>
        /// Keeps only conflicts that are resolved and caused by an existing LFT method that cannot
        /// be replaced. The query is deferred and is re-evaluated each time it is enumerated.
        /// </summary>
        private static IEnumerable<ImportConflict> GetLftConflicts()
        {
            var lftConflictList =
                ResolvedConflicts
                .Where(
                    conflict =>
                        conflict.IsResolved && conflict.Cause == ConflictCause.ExistingLftMethodCannotBeReplaced);
            return lftConflictList;
        }

        /// <summary>
        /// Keeps the entities whose method name is not in namesOfMethodsToAvoid, using the default
        /// case-sensitive string comparison. The filter is deferred, so the avoid list is read only
        /// when the result is enumerated.
        /// </summary>
        private static IEnumerable<MethodEntity> GetAllNotMatchingMethodEntities(IEnumerable<MethodEntity> methodsToFilter,
            IEnumerable<string> namesOfMethodsToAvoid)
        {
            var matchingMethods = methodsToFilter
                .Where(method => namesOfMethodsToAvoid.Contains(method.MethodName) == false);
            return matchingMethods;
        }

        /// <summary>
        /// Works on the cloned entity: it sets MethodGroup to -1 and the profile id to the default
        /// profile's id, and for dosing types it clears Int3. LinkToProfileOrDefault later reads
        /// the profile ids from the entity passed in here.
        /// </summary>
        private IWeighingMethod CreateNewWeighingMethod(MethodEntity importMethodEntity)
        {

            var methodEntityToConvert = (MethodEntity)importMethodEntity.Clone();
            methodEntityToConvert.MethodGroup = -1;
            var defaultToleranceProfileId = _toleranceProfileService.DefaultToleranceProfile.ProfileId;
            methodEntityToConvert.ToleranceProfileId = defaultToleranceProfileId;

            // Do not import IDs of liquid dosing tolerance profiles because LD tolerance profiles are not 
            // supported. If we import liquid dosing methods from DaVinci 2 all LD methods cannot be created 
            // because are incompatible to TP and thus are not imported and linked to a valid TP.
            if (methodEntityToConvert.MethodType == (int) MethodType.AutomatedDosing ||
                methodEntityToConvert.MethodType == (int) MethodType.LiquidDosing)
            {
                methodEntityToConvert.Int3 = null;
            }
            // Item templates are loaded for the import method, ordered by SortOrder and cloned
            // before the factory sees them.
            var itemTemplateEntities = CloneItemTemplateEntities(importMethodEntity);
            var newWeighingMethod = _internalMethodFactory.CreateMethodFromEntity(methodEntityToConvert, itemTemplateEntities);
            // Called for every method built here, including the throwaway objects used only for
            // the compatibility checks.
            EnsureValidDosingPositionConfiguration(newWeighingMethod);
            return newWeighingMethod;
        }

        /// <summary>
        /// Dosing positions are kept only when the bridge serial number stored with the export
        /// equals this device's. Otherwise the method is set to Editing and both the dosing
        /// position and the vial detect offset are cleared to null. The second change reads the
        /// configuration that already holds the first, so both changes are kept.
        /// </summary>
        private void EnsureValidDosingPositionConfiguration(IWeighingMethod weighingMethod)
        {
            var weighingMethodDosingPositionConfigurationProvider = weighingMethod as IDosingPositionConfigurationProvider;
            if (weighingMethodDosingPositionConfigurationProvider == null)
            {
                return;
            }
            // The serial number comes from the settings in the import database, not from this
            // device's own settings.
            var systemSettingsProvider = new SystemSettingsProvider(ImportDatabase.SettingDal, _fileSystem);
            var exportBridgeSerialNumber = systemSettingsProvider.GetProperty("ExportBridgeSerialNumber", String.Empty);
            var isValueFromExportBridge = exportBridgeSerialNumber.Equals(_loadcellSettings.BridgeSerialNumber);

            if (!isValueFromExportBridge)
            {
                var internalWeighingMethod = (IInternalWeighingMethod)weighingMethod;
                internalWeighingMethod.SetStatus(MethodStatus.Editing);

                var dosingPosition = weighingMethodDosingPositionConfigurationProvider
                    .DosingPositionConfiguration.ChangeDosingPosition(null);
                weighingMethodDosingPositionConfigurationProvider.DosingPositionConfiguration = dosingPosition;
                var vialDetectPositionOffset = weighingMethodDosingPositionConfigurationProvider
                    .DosingPositionConfiguration.ChangeVialDetectPositionOffset(null);
                weighingMethodDosingPositionConfigurationProvider.DosingPositionConfiguration =
                    vialDetectPositionOffset;
            }
        }

        /// <summary>
        /// OrderBy and Select are deferred, so the ordering and the cloning happen when the factory
        /// enumerates the result.
        /// </summary>
        private static IEnumerable<ItemTemplateEntity> CloneItemTemplateEntities(MethodEntity importMethodEntity)
        {
            var itemTemplateEntities = ImportDatabase
                .MethodDal
                .ItemTemplateEntityRepository
                .SelectByMethodId(importMethodEntity.EntityId)
                .OrderBy(i => i.SortOrder)
                .Select(itemTemplate => (ItemTemplateEntity) itemTemplate.Clone());
            return itemTemplateEntities;
        }

        /// <summary>
        /// Without a filter: every import method except those named in resolved LFT conflicts. With
        /// a filter: the selected names that have no resolved conflict, plus names whose resolved
        /// replace conflict was answered Continue. Example: with A, B and C selected, B's replace
        /// conflict answered Continue and C's answered otherwise, A and B are candidates but C is
        /// not.
        /// </summary>
        private static IEnumerable<MethodEntity> GetEntitiesOfAllMethodsOrWhichHaveNoConflictAndAreReplaceable()
        {
            var methodEntitiesInImportDatabase = ImportDatabase.MethodDal.MethodEntityRepository;

            if (!AreMethodsSelected())
            {
                // All methods.
                var methodsInImportDatabase = methodEntitiesInImportDatabase.ToList();
                // For a method conflict the description holds the method name, so conflicts are
                // matched to entities by name.
                var namesOfMethodsWithLftConflicts = GetLftConflicts().Select(conflict => conflict.Description);
                var methodsEntitiesToImportAllWithValidLftMethod =
                    methodsInImportDatabase
                        .Where(method => !namesOfMethodsWithLftConflicts.Contains(method.MethodName));

                return methodsEntitiesToImportAllWithValidLftMethod;
            }

            var namesOfMethodsWithoutConflict = GetNamesOfMethodsWithoutConflict();
            var namesOfMethodsToReplace = GetNamesOfMethodsToReplace();

            var namesOfMethodsToImport = namesOfMethodsWithoutConflict.Union(namesOfMethodsToReplace);

            // The whole repository is loaded into memory before the name filter runs.
            var methodEntitiesToImport =
                methodEntitiesInImportDatabase
                        .ToList()
                        .Where(methodEntity => namesOfMethodsToImport.Contains(methodEntity.MethodName));

            return methodEntitiesToImport;
        }

        private static IEnumerable<string> GetNamesOfMethodsWithoutConflict()
        {
            // In this class the method is called only from the filtered branch above, so the
            // MethodFilter branch is the one taken there.
            var allSelectedOrAllNamesOfMethods = AreMethodsSelected() ?
                MethodFilter.Select(methodInfo => methodInfo.MethodName).ToList() :
                ImportDatabase.MethodDal.MethodEntityRepository.ToList().Select(entity => entity.MethodName); //ToList included because its a Linq to SQL query.

            var namesOfMethodsWithConflicts = GetNamesOfAllMethodsWithConflicts();


            // Except drops every name with any resolved conflict, whatever its cause or answer,
            // and also removes duplicate names.
            var namesOfMethodsWithoutConflict = allSelectedOrAllNamesOfMethods.Except(namesOfMethodsWithConflicts);
            return namesOfMethodsWithoutConflict;
        }

        /// <summary>
        /// A null filter means all methods; a non-null but empty filter still counts as a
        /// selection.
        /// </summary>
        private static bool AreMethodsSelected()
        {
            return MethodFilter != null;
        }

        /// <summary>
        /// Only resolved replace conflicts that were answered Continue yield names to import.
        /// </summary>
        private static IEnumerable<string> GetNamesOfMethodsToReplace()
        {
            var namesOfMethodsToReplace = GetNamesOfMethodsWithConflicts(conflict =>
                conflict.Cause == ConflictCause.ReplaceExistingMethod &&
                conflict.ResolutionAnswer == ConflictResolutionAnswer.Continue);
            return namesOfMethodsToReplace;
        }

        /// <summary>
        /// Names of the methods that resolved conflicts matching the predicate are about: for a method conflict
        /// the description holds the method name.
        /// </summary>
        private static IEnumerable<string> GetNamesOfMethodsWithConflicts(Func<ImportConflict, bool> predicate)
        {
            // A null conflict list is treated as having no conflicts.
            if (ResolvedConflicts == null)
            {
                return Enumerable.Empty<string>();
            }

            // ToList takes a snapshot, so later changes to ResolvedConflicts do not change the
            // returned names.
            return ResolvedConflicts.Where(conflict => conflict.IsResolved && predicate(conflict))
                                    .Select(conflict => conflict.Description)
                                    .ToList();
        }

        /// <summary>
        /// Every resolved conflict counts here, whatever its cause or answer.
        /// </summary>
        private static IEnumerable<string> GetNamesOfAllMethodsWithConflicts()
        {
            return GetNamesOfMethodsWithConflicts(conflict => true);
        }

        /// <summary>
        /// A volatile transaction participant: it votes Prepared unconditionally and runs the same
        /// cleanup on commit and on rollback. In doubt it only signals Done and does not end import
        /// mode.
        /// </summary>
        private class MethodImportEnlistment : IEnlistmentNotification
        {
            readonly IInternalWeighingTaskService _internalWeighingTaskService;
            readonly IInternalWeighingMethodService _internalWeighingMethodService;

            public MethodImportEnlistment(IInternalWeighingTaskService internalWeighingTaskService, IInternalWeighingMethodService internalWeighingMethodService)
            {
                _internalWeighingTaskService = internalWeighingTaskService;
                _internalWeighingMethodService = internalWeighingMethodService;
            }

            public void InDoubt(IEnlistment enlistment)
            {
                enlistment.Done();
            }

            public void Prepare(IPreparingEnlistment preparingEnlistment)
            {
                preparingEnlistment.Prepared();
            }

            public void Commit(IEnlistment enlistment)
            {
                Finalize(enlistment);
            }

            public void Rollback(IEnlistment enlistment)
            {
                Finalize(enlistment);
            }

            /// <summary>
            /// Readiness is ensured while IsImporting is still true; then the task service leaves
            /// import mode, the flag is cleared and the enlistment is marked done.
            /// </summary>
            private void Finalize(IEnlistment enlistment)
            {
                _internalWeighingMethodService.EnsureReadinessAfterImport();
                _internalWeighingTaskService.EndImporting();
                _internalWeighingMethodService.IsImporting = false;
                enlistment.Done();
            }
        }
    }
}
