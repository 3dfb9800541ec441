namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing;
    using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
    using PRIRONOR.DaVinci.BusinessLogic.Weighing;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
    using PRIRONOR.Spectra.BaseFramework;

    /// <summary>
    /// This is a validator which checks data that is used in dosing workflows.
    /// </summary>
    public static class DosingDataValidator
    {
        /// <summary>
        /// Validates given dosing head substance data.
        /// </summary>
        /// <param name="validationTarget">The target that is used to determine remaining quantity and expiration date. Maybe null.</param>
        /// <param name="dosingHeadSubstanceData">The substance data to be validated. Cannot be null.</param>
        /// <param name="dosingHeadDataValidator">The (instrument-wide) data validator.</param>
        /// <returns>The validation result containing all validation errors that were found.</returns>
        [SuppressMessage(
            "Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public static IEnumerable<DosingWorkflowValidationError> ValidateDosingHeadSubstanceData(
            DosingValidationTarget validationTarget, DosingHeadSubstanceData dosingHeadSubstanceData, IDosingHeadDataValidator dosingHeadDataValidator)
        {
            PowderDosingHeadSubstanceData powderData = dosingHeadSubstanceData as PowderDosingHeadSubstanceData;
            var errors = new List<DosingWorkflowValidationError>();
            if (validationTarget != null)
            {
                // An empty or null expected name skips the name comparison.
                ValidateSubstanceName(validationTarget.SubstanceName, dosingHeadSubstanceData, errors);

                // A missing target weight is reported and the quantity check is skipped, since
                // there is nothing to compare against.
                if (validationTarget.TargetWeight == null)
                {
                    errors.Add(DosingWorkflowValidationError.TargetWeightUndefined);
                }
                else
                {
                    ValidateRemainingQuantity(dosingHeadSubstanceData, validationTarget.TargetWeight.Value, validationTarget.TargetWeight.Unit, errors);
                }

                if (validationTarget.IsMolarMassMandatory)
                {
                    if (!dosingHeadSubstanceData.MolarMass.HasValue)
                    {
                        errors.Add(DosingWorkflowValidationError.MolarMassOnRfidUndefined);
                    }
                }

                // The density rule applies only to liquid heads; a powder head never reports
                // missing density.
                if (validationTarget.IsDensityMandatory)
                {
                    LiquidDosingHeadSubstanceData liquidData = dosingHeadSubstanceData as LiquidDosingHeadSubstanceData;
                    if (liquidData != null)
                    {
                        if (!liquidData.Density.HasValue)
                        {
                            errors.Add(DosingWorkflowValidationError.DensityOnRfidUndefined);
                        }
                    }
                }

                ValidateRemainingDosages(powderData, validationTarget.NumberOfRequestedDosages, errors);
            }
            else
            {
                // Without a target one dosing is still checked, so a powder head with no dosings
                // left is reported even then.
                ValidateRemainingDosages(powderData, 1, errors);
            }

            // Expiry is checked with or without a target.
            ValidateExpiryDate(dosingHeadSubstanceData, dosingHeadDataValidator, errors);

            return errors;
        }

        /// <summary>
        /// Validates all data of a given dosing head based on the head's workflow state, the head data and additional design system data.
        /// </summary>
        /// <param name="dosingValidationTarget">The dosing target to use as basis for the validation. If null, dosing head quantities are validated to be greater than zero.
        /// If not null, the dosing head quantities are validated to be greater than the target quantity determined by the target information.</param>
        /// <param name="dosingHeadSubstanceData">The dosing head substance data to be validated. Cannot be null.</param>
        /// <param name="liquidAlgorithmParameterData">The liquid algorithm parameter data. May be null.</param>
        /// <param name="dosingHeadProductionData">The production data to be validated. Cannot be null.</param>
        /// <param name="serviceGeneralVersion">The max service version supported by the installed software. Cannot be null.</param>
        /// <param name="dosingHeadDataValidator">The (instrument-wide) data validator.</param>
        /// <returns>The validation result containing all validation errors that were found.</returns>
        [SuppressMessage(
            "Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public static IEnumerable<DosingWorkflowValidationError> ValidateDosingHeadData(
            DosingValidationTarget dosingValidationTarget,
            DosingHeadSubstanceData dosingHeadSubstanceData,
            LiquidAlgorithmParameterData liquidAlgorithmParameterData,
            DosingHeadProductionData dosingHeadProductionData,
            int serviceGeneralVersion,
            IDosingHeadDataValidator dosingHeadDataValidator)
        {
            var errors = new List<DosingWorkflowValidationError>();

            // Errors from the substance checks come first in the list, followed by range, version
            // and password errors, so callers see them in that order.
            errors.AddRange(ValidateDosingHeadSubstanceData(dosingValidationTarget, dosingHeadSubstanceData, dosingHeadDataValidator));

            ValidateDataRanges(dosingHeadSubstanceData, liquidAlgorithmParameterData, dosingHeadDataValidator, errors);

            ValidateVersion(dosingHeadProductionData, serviceGeneralVersion, errors);

            ValidatePassword(dosingHeadProductionData, errors);

            return errors;
        }

        private static void ValidateVersion(
            DosingHeadProductionData dosingHeadProductionData,
            int serviceGeneralVersion,
            List<DosingWorkflowValidationError> validationErrors)
        {
            // Tag data written with a newer general version than the software supports is
            // rejected; equal or lower versions pass.
            if (dosingHeadProductionData.GeneralVersion > serviceGeneralVersion)
            {
                validationErrors.Add(DosingWorkflowValidationError.IncompatibleDataVersion);
            }
        }

        private static void ValidatePassword(DosingHeadProductionData dosingHeadProductionData, List<DosingWorkflowValidationError> validationErrors)
        {
            // The password is derived from the tag UID, so a mismatch marks the data as corrupt
            // rather than as a user error.
            byte calculatedPassword = DosingHeadProductionData.CalculatePasswordOfUid(dosingHeadProductionData.Uid);
            if (dosingHeadProductionData.Password != calculatedPassword)
            {
                // wrong password
                validationErrors.Add(DosingWorkflowValidationError.CorruptDosingHeadData);
            }
        }

        /// <summary>
        /// Validates dosing position settings.
        /// </summary>
        /// <param name="isDosingPositionSet">A bool indicating if the dosing position is set.</param>
        /// <param name="isVialDetectionEnabled">If <c>true</c>, vial detection is enabled. Otherwise, vial detection is disabled.</param>
        /// <returns>The validation result containing all validation errors that were found.</returns>
        public static IEnumerable<DosingWorkflowValidationError> ValidateDosingPosition(bool isDosingPositionSet, bool isVialDetectionEnabled)
        {
            var errors = new List<DosingWorkflowValidationError>();

            ValidateDosingPosition(isDosingPositionSet, isVialDetectionEnabled, errors);

            return errors;
        }

        /// <summary>
        /// Validates fine adjustment settings.
        /// </summary>
        /// <param name="isVialDetectionOffsetSet">If <c>true</c> a vial detection position is set, otherwise no vial detection position is set.</param>
        /// <param name="isVialDetectFineAdjustmentEnabled">If <c>true</c>, vial detect fine adjustment is enabled. Otherwise, vial detect fine adjustment is disabled.</param>
        /// <param name="isVialDetectionEnabled">If <c>true</c>, vial detection is enabled. Otherwise, vial detection is disabled.</param>
        /// <returns>The validation result containing all validation errors that were found.</returns>
        public static IEnumerable<DosingWorkflowValidationError> ValidateFineAdjustment(bool isVialDetectionOffsetSet, bool isVialDetectFineAdjustmentEnabled, bool isVialDetectionEnabled)
        {
            var errors = new List<DosingWorkflowValidationError>();

            ValidateFineAdjustment(isVialDetectionOffsetSet, isVialDetectFineAdjustmentEnabled, isVialDetectionEnabled, errors);

            return errors;
        }

        /// <summary>
        /// Validates the required method parameters.
        /// </summary>
        /// <param name="targetWeight">The target weight in target unit.</param>
        /// <param name="targetUnit">The target weight unit.</param>
        /// <param name="numberOfRequestedDosages">The number of requested dosages.</param>
        /// <param name="substanceData">The substance data. Cannot be null.</param>
        /// <param name="liquidAlgorithmParameterData">The liquid algorithm parameter data. May be null. Null will only be valid for
        /// powders.</param>
        /// <param name="dosingHeadDataValidator">The dosing head data validator.</param>
        /// <returns>The validation result containing all validation errors that were found.</returns>
        public static IEnumerable<DosingWorkflowValidationError> Validate(decimal targetWeight, WeightUnit targetUnit, uint numberOfRequestedDosages,
            DosingHeadSubstanceData substanceData, LiquidAlgorithmParameterData liquidAlgorithmParameterData, IDosingHeadDataValidator dosingHeadDataValidator)
        {
            // The other public entry points do not check substanceData for null; here a null fails
            // at once.
            ParameterHelper.ThrowIfNull(substanceData, "substanceData");

            List<DosingWorkflowValidationError> errors = new List<DosingWorkflowValidationError>();
            PowderDosingHeadSubstanceData powderData = substanceData as PowderDosingHeadSubstanceData;

            ValidateRemainingQuantity(substanceData, targetWeight, targetUnit, errors);
            ValidateRemainingDosages(powderData, numberOfRequestedDosages, errors);
            ValidateExpiryDate(substanceData, dosingHeadDataValidator, errors);
            ValidateDataRanges(substanceData, liquidAlgorithmParameterData, dosingHeadDataValidator, errors);

            return errors;
        }

        public static IEnumerable<DosingWorkflowValidationError> ValidateToleranceProfile(DosingHeadType? dosingHeadType, IDosingToleranceProfileConfigurationProvider method)
        {
            List<DosingWorkflowValidationError> errors = new List<DosingWorkflowValidationError>();

            // The profile is read before the head type is checked, so method and its liquid
            // configuration must not be null even for powder heads.
            var isToleranceProfileUndefined = method.LiquidDosingToleranceProfileConfiguration.ToleranceProfile == null;
            if ((dosingHeadType == DosingHeadType.Liquid) && (isToleranceProfileUndefined == true))
            {
                errors.Add(DosingWorkflowValidationError.LiquidToleranceProfileMissing);
            }

            return errors;
        }

        private static void ValidateSubstanceName(string expectedSubstanceName, DosingHeadSubstanceData dosingHeadSubstanceData, IList<DosingWorkflowValidationError> validationErrors)
        {
            if (!string.IsNullOrEmpty(expectedSubstanceName))
            {
                if (expectedSubstanceName != dosingHeadSubstanceData.SubstanceName)
                {
                    validationErrors.Add(DosingWorkflowValidationError.SubstanceDoesNotMatch);
                }
            }
        }

        private static void ValidateRemainingQuantity(
            DosingHeadSubstanceData dosingHeadSubstanceData, decimal targetWeightInTargetUnit, WeightUnit targetUnit, IList<DosingWorkflowValidationError> validationErrors)
        {
            // A filled-up quantity of zero or less means the quantity is not tracked, so no
            // shortage is reported.
            if (dosingHeadSubstanceData.FilledUpQuantity > 0)
            {
                decimal? remainingQuantityWeightInGram = dosingHeadSubstanceData.RemainingQuantity;
                // Powder heads store the remaining quantity in milligrams and liquid heads in
                // grams, so only powder is converted before the gram comparison. Example: 2500 mg
                // becomes 2.5 g, and a 3 g target is reported as insufficient.
                if (dosingHeadSubstanceData is PowderDosingHeadSubstanceData)
                {
                    remainingQuantityWeightInGram = WeightUnit.Milligram.ConvertTo(WeightUnit.Gram, dosingHeadSubstanceData.RemainingQuantity);
                }

                decimal? targetWeightInGram = targetUnit.ConvertTo(WeightUnit.Gram, targetWeightInTargetUnit);
                // With no remaining quantity recorded the check passes.
                if (remainingQuantityWeightInGram.HasValue)
                {
                    if (targetWeightInGram > remainingQuantityWeightInGram.Value)
                    {
                        validationErrors.Add(DosingWorkflowValidationError.InsufficientSubstanceQuantity);
                    }
                }
            }
        }

        private static void ValidateRemainingDosages(PowderDosingHeadSubstanceData substanceData, uint numberOfRequestedDosages, IList<DosingWorkflowValidationError> validationErrors)
        {
            // A dosing limit of zero means no limit, and liquid heads carry no dosing count, so
            // both skip the check.
            if ((substanceData == null) || (substanceData.DosingLimit == 0))
            {
                return;
            }

            var alreadyDosedDosages = substanceData.NumberOfDosages;
            // The subtraction is done in int inside checked, so a head that has dosed more than
            // its limit gives a negative remainder and reports the limit as exceeded instead of
            // wrapping; a value beyond int range throws OverflowException.
            int remainingDosages = checked((int)substanceData.DosingLimit - (int)alreadyDosedDosages);
            // The uint count is compared with the int remainder as long values, so a negative
            // remainder always fails. Example: limit 10, 8 dosed, 3 requested gives 3 > 2 and adds
            // DosingLimitExceeded.
            if (numberOfRequestedDosages > remainingDosages)
            {
                validationErrors.Add(DosingWorkflowValidationError.DosingLimitExceeded);
            }
        }

        private static void ValidateExpiryDate(DosingHeadSubstanceData dosingHeadSubstanceData, IDosingHeadDataValidator dosingHeadDataValidator, IList<DosingWorkflowValidationError> validationErrors)
        {
            // DateTime.MinValue means no expiry date is stored, so nothing is checked.
            if ((dosingHeadSubstanceData != null) && (dosingHeadSubstanceData.ExpiryDate > DateTime.MinValue))
            {
                var message = dosingHeadDataValidator.ValidateExpiryDate(dosingHeadSubstanceData.ExpiryDate);
                // Any non-empty message from the validator counts as expired; its text is dropped.
                if (!string.IsNullOrEmpty(message))
                {
                    validationErrors.Add(DosingWorkflowValidationError.SubstanceExpired);
                }
            }
        }

        private static void ValidateDataRanges(DosingHeadSubstanceData dosingHeadSubstanceData, LiquidAlgorithmParameterData liquidAlgorithmParameterData, IDosingHeadDataValidator dosingHeadDataValidator, IList<DosingWorkflowValidationError> validationErrors)
        {
            // The checks short-circuit and each group adds at most one InvalidDosingHeadData and
            // then returns, so the list never holds this error twice and later groups are not
            // checked after a failure.
            if (!string.IsNullOrEmpty(dosingHeadDataValidator.ValidateSubstanceName(dosingHeadSubstanceData.SubstanceName)) ||
                 !string.IsNullOrEmpty(dosingHeadDataValidator.ValidateLotId(dosingHeadSubstanceData.LotId)) ||
                 !string.IsNullOrEmpty(dosingHeadDataValidator.ValidateIdLabel(dosingHeadSubstanceData.Id1Name)) ||
                 !string.IsNullOrEmpty(dosingHeadDataValidator.ValidateIdLabel(dosingHeadSubstanceData.Id2Name)) ||
                 !string.IsNullOrEmpty(dosingHeadDataValidator.ValidateIdLabel(dosingHeadSubstanceData.Id3Name)) ||
                 !string.IsNullOrEmpty(dosingHeadDataValidator.ValidateIdValue(dosingHeadSubstanceData.Id1Value)) ||
                 !string.IsNullOrEmpty(dosingHeadDataValidator.ValidateIdValue(dosingHeadSubstanceData.Id2Value)) ||
                 !string.IsNullOrEmpty(dosingHeadDataValidator.ValidateIdValue(dosingHeadSubstanceData.Id3Value)) ||
                IsMolarMassOutOfRange(dosingHeadSubstanceData, dosingHeadDataValidator) ||
                IsPurityOutOfRange(dosingHeadSubstanceData, dosingHeadDataValidator))
            {
                validationErrors.Add(DosingWorkflowValidationError.InvalidDosingHeadData);
                return;
            }

            PowderDosingHeadSubstanceData powderSubstanceData = dosingHeadSubstanceData as PowderDosingHeadSubstanceData;
            if (powderSubstanceData != null)
            {
                // The values are passed as invariant-culture strings so the validator parses them
                // the same way whatever the instrument culture. The dosing limit is checked only
                // when set, and the cast of the dosing count throws when it is beyond int range.
                if ((powderSubstanceData.DosingLimit != 0 && !string.IsNullOrEmpty(dosingHeadDataValidator.ValidateDosingLimit(powderSubstanceData.DosingLimit.ToString(System.Globalization.CultureInfo.InvariantCulture), checked((int)powderSubstanceData.NumberOfDosages)))) ||
                    !string.IsNullOrEmpty(dosingHeadDataValidator.ValidateQuantosDosingLimit(powderSubstanceData.QuantosDosingLimit.ToString(System.Globalization.CultureInfo.InvariantCulture))))
                {
                    validationErrors.Add(DosingWorkflowValidationError.InvalidDosingHeadData);
                    return;
                }

                if (!string.IsNullOrEmpty(dosingHeadDataValidator.ValidateRemainingPowderQuantityXpe(powderSubstanceData.RemainingQuantity.ToString(System.Globalization.CultureInfo.InvariantCulture))))
                {
                    validationErrors.Add(DosingWorkflowValidationError.InvalidDosingHeadData);
                    return;
                }
            }

            LiquidDosingHeadSubstanceData liquidDataSubstance = dosingHeadSubstanceData as LiquidDosingHeadSubstanceData;
            // Liquid ranges are checked only when algorithm parameters are given, because pump
            // pressure comes from them.
            if (liquidDataSubstance != null && liquidAlgorithmParameterData != null)
            {
                // Density is optional on the tag; only a present value must be in range.
                if ((liquidDataSubstance.Density.HasValue && !string.IsNullOrEmpty(dosingHeadDataValidator.ValidateDensity(liquidDataSubstance.Density.Value.ToString(System.Globalization.CultureInfo.InvariantCulture)))) ||
                    !string.IsNullOrEmpty(dosingHeadDataValidator.ValidatePumpPressure(liquidAlgorithmParameterData.PumpPressure.ToString(System.Globalization.CultureInfo.InvariantCulture))))
                {
                    validationErrors.Add(DosingWorkflowValidationError.InvalidDosingHeadData);
                    return;
                }

                if (!string.IsNullOrEmpty(dosingHeadDataValidator.ValidateRemainingLiquidQuantityXpe(liquidDataSubstance.RemainingQuantity.ToString(System.Globalization.CultureInfo.InvariantCulture))))
                {
                    validationErrors.Add(DosingWorkflowValidationError.InvalidDosingHeadData);
                }
            }
        }

        private static bool IsMolarMassOutOfRange(DosingHeadSubstanceData dosingHeadSubstanceData, IDosingHeadDataValidator dosingHeadDataValidator)
        {
            return
                dosingHeadSubstanceData.MolarMass.HasValue && !string.IsNullOrEmpty(dosingHeadDataValidator.ValidateMolarMass(dosingHeadSubstanceData.MolarMass.Value.ToString(System.Globalization.CultureInfo.InvariantCulture)));
        }

        private static bool IsPurityOutOfRange(DosingHeadSubstanceData dosingHeadSubstanceData, IDosingHeadDataValidator dosingHeadDataValidator)
        {
            return
                dosingHeadSubstanceData.Purity.HasValue && !string.IsNullOrEmpty(dosingHeadDataValidator.ValidatePurity(dosingHeadSubstanceData.Purity.Value.ToString(System.Globalization.CultureInfo.InvariantCulture)));
        }
        
        private static void ValidateDosingPosition(bool isDosingPositionSet, bool isVialDetectionEnabled, IList<DosingWorkflowValidationError> validationErrors)
        {
            // With vial detection on, the position is found by detection, so a missing dosing
            // position is only an error when it is off.
            if (!isVialDetectionEnabled)
            {
                if (!isDosingPositionSet)
                {
                    validationErrors.Add(DosingWorkflowValidationError.DosingPositionUndefined);
                }
            }
        }

        private static void ValidateFineAdjustment(bool isVialDetectionOffsetSet, bool isVialDetectFineAdjustmentEnabled, bool isVialDetectionEnabled, IList<DosingWorkflowValidationError> validationErrors)
        {
            // Fine adjustment needs an offset only when vial detection and fine adjustment are
            // both enabled.
            if (isVialDetectionEnabled)
            {
                if (isVialDetectFineAdjustmentEnabled && !isVialDetectionOffsetSet)
                {
                    validationErrors.Add(DosingWorkflowValidationError.VialDetectPositionUndefined);
                }
            }
        }
    }
}
