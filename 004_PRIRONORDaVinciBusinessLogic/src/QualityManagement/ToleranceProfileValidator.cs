using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;

using PRIRONOR.DaVinci.Base.Api;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement
{
    /// <summary>
    /// Implementes validation rool for ToleranceProfile
    /// </summary>
    public partial class ToleranceProfileValidator : BaseValidator<ToleranceProfileValidator>
    {
        /// <summary>
        /// Validates the name of the tolerance profile.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="existingNames">The existing names.</param>
        public string ValidateToleranceProfileName(string name, IEnumerable<string> existingNames)
        {
            return InternalValidate(
                () =>
                    {
                        // Boundary spaces are checked before length, so a name with leading or
                        // trailing spaces reports that fault even when its length is also out of
                        // range. Length must be 1 to 22 characters.
                        string message = ValidationHelper.ValidateBoundarySpaces(name)
                                         ?? ValidationHelper.ValidateTextLength(name, 1, 22);
                        if (message != null)
                        {
                            return message;
                        }

                        // Names are compared after translation, so a stored localization key and a
                        // typed name that translates to the same text count as duplicates. A null
                        // list of existing names skips the uniqueness check.
                        if (existingNames != null
                            && existingNames.Any(
                                p => LocalizationHelper.Translate(p) == LocalizationHelper.Translate(name)))
                        {
                            return ValidationHelper.HasToBeUniqueMessage;
                        }

                        return null;
                    });
        }

        /// <summary>
        /// Validates the allowed units, depending on the loadcell.
        /// </summary>
        /// <param name="loadcellSettings">The setted loadcell.</param>
        /// <param name="unitsToCheck">The units to check.</param>
        /// <returns></returns>
        public string ValidateAllowedUnits(ILoadcellSettings loadcellSettings, IEnumerable<WeightUnit> unitsToCheck)
        {
            ParameterHelper.ThrowIfNull(loadcellSettings, "loadcellSettings");

            return ValidateAllowedUnits(loadcellSettings.AvailableDisplayUnits, unitsToCheck);
        }

        /// <summary>
        /// Validates the allowed units.
        /// </summary>
        /// <param name="availableUnits">The available units.</param>
        /// <param name="unitsToCheck">The units to check.</param>
        public string ValidateAllowedUnits(
            IEnumerable<WeightUnit> availableUnits,
            IEnumerable<WeightUnit> unitsToCheck)
        {
            ParameterHelper.ThrowIfNull(availableUnits, "availableUnits");

            return InternalValidate(
                () =>
                    {
                        // A null or empty selection is rejected, since a profile needs at least
                        // one allowed unit.
                        if (unitsToCheck == null || !unitsToCheck.Any())
                        {
                            return ValidationHelper.AtLeastOneItemRequiredMessage;
                        }

                        // Except yields distinct units, so a unit repeated in the input is
                        // reported only once. For example, checking g, mg, g against available g
                        // gives 'mg'.
                        IEnumerable<WeightUnit> invalidUnits = unitsToCheck.Except(availableUnits);

                        if (invalidUnits.Any())
                        {
                            return LocalizationHelper.Translate(
                                "{ValidationUnsupportedWeightUnits}",
                                string.Join(
                                    ", ",
                                    invalidUnits.Select(
                                        x =>
                                        string.Format(CultureInfo.InvariantCulture, "'{0}'", x.GetStringValue()))
                                        .ToArray()));
                        }
                        return null;
                    });
        }

        /// <summary>
        /// Validates if in the specified context the min weigh profile
        /// should allow setting the AllowMinWeigh flag.
        /// </summary>
        /// <param name="toleranceProfile">The tolerance profile.</param>
        /// <returns>
        /// true if is allowed; otherwise false.
        /// </returns>
        public static bool CheckAllowMinWeigh(ToleranceProfile toleranceProfile)
        {
            ParameterHelper.ThrowIfNull(toleranceProfile, "toleranceProfile");

            return CalibrationIsDefined(toleranceProfile);
        }

        /// <summary>
        /// Checks if calibration is defined in the given tolerance profile.
        /// </summary>
        /// <param name="toleranceProfile">The tolerance profile.</param>
        /// <returns>
        /// true if calibration is defined; otherwise false.
        /// </returns>
        private static bool CalibrationIsDefined(ToleranceProfile toleranceProfile)
        {
            // A calibration object whose type is None counts as not defined, the same as a null
            // calibration.
            return (toleranceProfile.Calibration != null)
                   && (toleranceProfile.Calibration.CalibrationType != CalibrationType.None);
        }

        /// <summary>
        /// Validates if in the specified context a calibration
        /// should be obligatorily defined for the tolerance profile.
        /// </summary>
        /// <param name="toleranceProfile">The tolerance profile.</param>
        /// <returns>
        /// true if is obligatory; otherwise false.
        /// </returns>
        public static bool CheckRequiresCalibration(IToleranceProfile toleranceProfile)
        {
            ParameterHelper.ThrowIfNull(toleranceProfile, "toleranceProfile");

            // Calibration becomes mandatory exactly when a minimum weighing setting is present.
            return MinWeighConfigurationValidator.CheckHasMinWeighSetting(toleranceProfile.MinWeigh);
        }

        /// <summary>
        /// Validates if the right rules are applied between MinWeigh calibration, 
        /// AllowMinWeigh and calibration configuration.
        /// </summary>
        /// <param name="toleranceProfile">The tolerance profile.</param>
        /// <param name="forceCalibrationCheck">if set to <c>true</c> [force calibration check].</param>
        /// <returns></returns>
        public string ValidateMandatoryMinWeighCalibration(IToleranceProfile toleranceProfile, bool forceCalibrationCheck)
        {
            ParameterHelper.ThrowIfNull(toleranceProfile, "toleranceProfile");

            return InternalValidate(
                () =>
                {
                    // Only a null calibration fails here. A calibration of type None still passes,
                    // unlike the stricter check in CalibrationIsDefined.
                    if (forceCalibrationCheck || CheckRequiresCalibration(toleranceProfile))
                    {
                        if (toleranceProfile.Calibration == null)
                        {
                            return LocalizationHelper.Translate("{ValidationMandatoryMinWeighCalibration}");
                        }
                    }

                    return null;
                });
        }

        /// <summary>
        /// Returns null when the profile is GWP compatible, otherwise a translated message.
        /// </summary>
        public string ValidateIsGwpCompatible(ToleranceProfile toleranceProfile)
        {
            ParameterHelper.ThrowIfNull(toleranceProfile, "toleranceProfile");

            return InternalValidate(
                () =>
                {
                    if (IsGwpCompatible(toleranceProfile))
                    {
                        return null;
                    }
                    return LocalizationHelper.Translate("{ValidationToleranceProfileNotGwpCompatible}");
                });
        }

        /// <summary>
        /// Determines whether the tolerance profile is GWP compatible or not.
        /// </summary>
        /// <param name="toleranceProfile">The tolerance profile to check.</param>
        /// <returns>
        ///   <c>true</c> if the profile is GWP compatible; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsGwpCompatible(ToleranceProfile toleranceProfile)
        {
            // Both a defined calibration that is calibrated and a minimum weighing setting are
            // required.
            return IsBasedOnCalibration(toleranceProfile)
                && HasMinWeightDefinition(toleranceProfile);
        }

        private static bool IsBasedOnCalibration(ToleranceProfile toleranceProfile)
        {
            // CalibrationIsDefined runs first, so Calibration is not null when IsCalibrated is
            // read.
            return CalibrationIsDefined(toleranceProfile) && toleranceProfile.Calibration.IsCalibrated;
        }

        private static bool HasMinWeightDefinition(ToleranceProfile toleranceProfile)
        {
            return MinWeighConfigurationValidator.CheckHasMinWeighSetting(toleranceProfile.MinWeigh);
        }

        /// <summary>
        /// Determines whether this tolerance profile can be deleted in the current context.
        /// </summary>
        /// <returns></returns>
        public static string ValidateForDeletion(IToleranceProfile profile)
        {
            // The checks run in a fixed order and only the first failure is reported. An empty
            // string, not null, means deletion is allowed.
            if (IsNotInRightStateForDeletion(profile))
            {
                return LocalizationHelper.Translate("{SystemSettingsToleranceProfileEditorViewDeleteProfileInInvalidState}");
            }

            if (IsReferencedByMethods(profile))
            {
                return LocalizationHelper.Translate("{SystemSettingsToleranceProfileEditorViewDeleteProfileReferenced}");
            }

            if (IsLastToleranceProfile(profile))
            {
                return LocalizationHelper.Translate("{SystemSettingsToleranceProfileEditorViewDeleteProfileIsLastOne}");
            }

            return string.Empty;
        }

        /// <summary>
        /// Determines whether this tolerance profile can be modified in the current context.
        /// </summary>
        /// <returns></returns>
        public static string ValidateForModification(IToleranceProfile profile)
        {
            // An empty string means the profile may be modified.
            if (profile.IsGwpLocked)
            {
                return LocalizationHelper.Translate("{ValidationToleranceProfileEdit}");
            }

            return string.Empty;
        }

        /// <summary>
        /// Determines whether this tolerance profile is in the right state for delete and can be deleted by the rules of the adapted domain design.
        /// </summary>
        public static bool IsNotInRightStateForDeletion(IToleranceProfile profile)
        {
            // A null profile counts as not deletable, so the later checks are never reached with
            // null from ValidateForDeletion.
            return profile == null || profile.IsNew || profile.IsDefault
                   || profile.IsGwpLocked;
        }

        /// <summary>
        /// Determines whether this profile is referenced by methods.
        /// </summary>
        /// <param name="profile">The profile.</param>
        /// <returns>
        ///     <c>true</c> if this profile is referenced by methods; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsReferencedByMethods(IToleranceProfile profile)
        {
            // The service lock is held while the method list is enumerated.
            using (LockScope @lock = new LockScope(ServiceLock.Instance))
            {
                IWeighingMethodService weighingMethodService = ServiceLocator.Default.GetInstance<IWeighingMethodService>();
                // This reads ToleranceProfile on every method without a null check, so every
                // method must have a profile.
                return weighingMethodService.Methods
                    .Any(method => IsReferencedByMethod(method, profile));
            }
        }

        /// <summary>
        /// Validates whether or not it is allowed to modify or delete a tolerance profile
        /// if it is referenced by a Loss-On-Desiccation method.
        /// </summary>
        /// <param name="profile">The profile.</param>
        /// <returns>
        /// A message with a warning (if any) and <c>null</c> otherwise.
        /// </returns>
        public static string ValidateForReferencedByLftMethod(IToleranceProfile profile)
        {
            // only care about profiles that are referenced by lft methods
            // if not referenced, profile can be changed/deleted
            if (!IsReferencedByLftMethod(profile.ProfileId))
            {
                return null;
            }

            // Referenced profiles must still satisfy the startup rules. Null means no objection.
            return ValidateLftStartupProfile(profile);
        }

        /// <summary>
        /// Determines whether the specified tolerance profile is referenced by a Loss-On-Desiccation
        /// weighing method.
        /// </summary>
        /// <param name="toleranceProfileId">Id of the tolerance profile.</param>
        /// <returns></returns>
        public static bool IsReferencedByLftMethod(long toleranceProfileId)
        {
            using (LockScope @lock = new LockScope(ServiceLock.Instance))
            {
                IWeighingMethodService weighingMethodService = ServiceLocator.Default.GetInstance<IWeighingMethodService>();

                // A match needs both the same profile id and LftStartup set on the method.
                return weighingMethodService.Methods.Any(method => 
                    method.ToleranceProfile.ProfileId == toleranceProfileId && method.LftStartup);
            }
        }

        /// <summary>
        /// Determines whether the specified profile is the last tolerance profile.
        /// </summary>
        /// <param name="profile">The profile.</param>
        /// <returns>
        ///     <c>true</c> if the specified profile is the last tolerance profile; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsLastToleranceProfile(IToleranceProfile profile)
        {
            var toleranceProfileService = ServiceLocator.Default.GetInstance<IToleranceProfileService>();

            var tps = toleranceProfileService.ToleranceProfiles.ToList();

            // True only when the profile is the single remaining entry. Contains relies on the
            // profile type's equality.
            return tps.Contains(profile) && !(tps.Count() > 1);
        }

        /// <summary>
        /// Returns null when the profile is acceptable for a startup method, otherwise the first
        /// failing rule's message.
        /// </summary>
        public static string ValidateLftStartupProfile(IToleranceProfile profile)
        {
            if (profile == null)
            {
                return LocalizationHelper.Translate("{ValidateLftStartupNoProfile}");
            }

            // Only Normal readability is accepted.
            if (profile.WeighingSettings.Readability != Readability.Normal)
            {
                return LocalizationHelper.Translate("{ValidateLftStartupWrongReadability}");
            }

            var loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            // The loadcell's definition unit must be among the profile's allowed units.
            if (!profile.AllowedUnits.Contains(loadcellSettings.DefinitionUnit))
            {
                return LocalizationHelper.Translate("{ValidateLftStartupWrongUnit}", loadcellSettings.DefinitionUnit.GetStringValue());
            }

            return null;
        }

        public static bool IsReferencedByMethod(IWeighingMethod method, IToleranceProfile toleranceProfile)
        {
            // Profiles are matched by ProfileId, not by reference.
            bool result = method.ToleranceProfile.ProfileId == toleranceProfile.ProfileId;

            var ldtpProvider = method as IDosingToleranceProfileConfigurationProvider;
            if (ldtpProvider != null)
            {
                // Dosing methods can reference a second profile through their liquid dosing
                // configuration. A null profile there is ignored.
                var ldtp = ldtpProvider.LiquidDosingToleranceProfileConfiguration.ToleranceProfile;
                if (ldtp != null)
                {
                    result = result || ldtp.ProfileId == toleranceProfile.ProfileId;
                }
            }
            
            return result;
        }
    }
}
