using System;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment
{
    public static class AdjustmentValidation
    {
        #region Constants
        
        /// <summary>
        /// Decimal places allowed for warning and error tolerances given in percent.
        /// </summary>
        public const int ControlAndWarningPrecisionInPercentUnit = 3;
        
        #endregion

        #region Adjustment Weight
        
        /// <summary>
        ///     Validates the range of the given adjustment weight value.
        ///     Takes the adjustment weight limits of the loadcell into account.
        /// </summary>
        public static string ValidateAdjustmentWeightRange(decimal? weightValue, WeightUnit? unit)
        {
            // A missing value or unit gives the mandatory-input message rather than a range
            // message.
            if (weightValue == null || unit == null)
                return ValidationHelper.ValidateMandatoryInput(string.Empty);

            bool isMinValueValid = CheckMinimalAdjustmentWeight(weightValue.Value, unit.Value);
            bool isMaxValueValid = CheckMaximalAdjustmentWeight(weightValue.Value, unit.Value);

            // Both limits are converted into the caller's unit, so the message lists them in that
            // same unit.
            if (!isMinValueValid || !isMaxValueValid)
                return BuildOutOfAdjustmentRangeString(unit.Value);

            // Null means the value is valid; callers test for an empty result.
            return null;
        }

        private static bool CheckMinimalAdjustmentWeight(decimal weightValue, WeightUnit unit)
        {
            return (weightValue >= GetMinimalAdjustmentWeight(unit));
        }
        
        private static bool CheckMaximalAdjustmentWeight(decimal weightValue, WeightUnit unit)
        {
            return (weightValue <= GetMaximalAdjustmentWeight(unit));
        }
        
        #endregion
        
        #region Internal adjustment warning tolerance

        public static string ValidateInternalAdjustmentWarningTolerance(string warningValueText, string errorValueText)
        {
            // The warning tolerance is optional, so empty input is valid, while the error
            // tolerance below is mandatory.
            if (string.IsNullOrEmpty(warningValueText))
                return null;

            // validate numeric range
            var warningValue = (decimal?) 0;
            string warningValueValidationError = ValidationHelper.ValidateDecimal(warningValueText, out warningValue);

            if (!warningValue.HasValue)
                return warningValueValidationError;

            // validate warning line < error line if error line is set
            if (!string.IsNullOrEmpty(errorValueText))
            {
                var errorValue =  errorValueText.ParseDecimalNormalized();

                // A warning limit equal to the error limit is rejected; the error text is only
                // checked when it parses, and an unparsable error value does not block the
                // warning.
                if (errorValue != null && warningValue.Value >= errorValue.Value)
                    return LocalizationHelper.Translate("{ValidationInvalidWarningLimit}");
            }
            
            // Both tolerances are percentages from 0.001 to 100 with at most three decimal places;
            // the ordering check runs before this range check, so its message takes priority.
            return ValidationHelper.ValidateRangeAndPrecision(warningValue.Value, 0.001m, 100, ControlAndWarningPrecisionInPercentUnit); 
        }

        public static string ValidateInternalAdjustmentErrorTolerance(string errorValueText, string warningValueText)
        {
            // mandatory check
            string errorValueValidationError = ValidationHelper.ValidateMandatoryInput(errorValueText);
            if (!string.IsNullOrEmpty(errorValueValidationError))
                return errorValueValidationError;

            // validate numeric range
            var errorValue = (decimal?) 0;
            errorValueValidationError = ValidationHelper.ValidateDecimal(errorValueText, out errorValue);

            if (!errorValue.HasValue)
                return errorValueValidationError;

            // validate warning line < error line if warning line is set
            if (!string.IsNullOrEmpty(warningValueText))
            {
                var warningValue = warningValueText.ParseDecimalNormalized();

                // Mirrors the warning check: the error limit must be strictly above a parsed
                // warning limit, with equal values rejected.
                if (warningValue != null && errorValue.Value <= warningValue.Value)
                    return LocalizationHelper.Translate("{ValidationInvalidControlLimit}");
            }

            return ValidationHelper.ValidateRangeAndPrecision(errorValue.Value, 0.001m, 100, ControlAndWarningPrecisionInPercentUnit);
        }

        #endregion

        #region Min/Max Adjustment Weight

        public static decimal GetMaximalAdjustmentWeight(WeightUnit unit)
        {
            // The limits are read from the loadcell settings on every call, so they follow the
            // current settings.
            ILoadcellSettings settings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            return GetMaximalAdjustmentWeight(unit, settings);
        }

        public static decimal GetMinimalAdjustmentWeight(WeightUnit unit)
        {
            ILoadcellSettings settings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            return GetMinimalAdjustmentWeight(unit, settings);
        }

        #endregion

        /// <summary>
        /// Checks, if a given test weight is valid for adjustment. This means, that
        /// the actual weight must be set to a value that is valid for adjusting and
        /// that the calibration date must be valid.
        /// </summary>
        /// <param name="testWeight">The test weight to check.</param>
        public static bool IsTestWeightValidForAdjustment(ITestWeight testWeight)
        {
            // An unconfigured test weight is never usable, whatever its stored values.
            if (testWeight == null || testWeight.IsConfigured == false)
                return false;

            // Only the actual weight is range checked here, not the nominal weight.
            return IsActualWeightValidForAdjustment(testWeight) &&
                   IsCalibrationDateValidForAdjustment(testWeight);
        }


        /// <summary>
        /// Checks, if the nominal weight value is valid for adjustment.
        /// </summary>
        /// <param name="testWeight">The test weight to check.</param>
        public static bool IsNominalWeightValidForAdjustment(ITestWeight testWeight)
        {
            return (string.IsNullOrEmpty(ValidateAdjustmentWeightRange(testWeight.NominalWeight,
                testWeight.NominalWeightUnit)));
        }

        /// <summary>
        /// Checks, if the actual weight value is valid for adjustment.
        /// </summary>
        /// <param name="testWeight">The test weight to check.</param>
        public static bool IsActualWeightValidForAdjustment(ITestWeight testWeight)
        {
            return (string.IsNullOrEmpty(ValidateAdjustmentWeightRange(testWeight.ActualWeight, testWeight.ActualWeightUnit)));
        }

        /// <summary>
        /// Checks, if the calibration date is valid for adjustment.
        /// </summary>
        /// <param name="testWeight">The test weight to check.</param>
        public static bool IsCalibrationDateValidForAdjustment(ITestWeight testWeight)
        {
            // The second argument passes true to the calibration date check for adjustment use.
            return TestWeightValidation.IsCalibrationDateValid(testWeight, true);
        }




        #region Private Methods

        private static decimal GetMinimalAdjustmentWeight(WeightUnit unit, ILoadcellSettings settings)
        {
            var minimumInKg = (decimal)settings.MinExternalAdjustmentWeight.Weight;
            // The loadcell limit is given in its definition unit; when ConvertTo returns null the
            // raw number is used unchanged in the requested unit.
            decimal minimumValue = settings.DefinitionUnit.ConvertTo(unit, minimumInKg) ?? minimumInKg;
            int valuePrecision = NumberHelper.GetPrecision(minimumValue);
            // NumberHelper.GetPrecision gives the count of decimal places of the converted
            // minimum, so the step is one unit in its last place; for example a minimum of 0.05
            // has precision 2 and a step of 0.01, giving a lower bound of 0.06.
            decimal minimumStep = (decimal) Math.Pow(10, -valuePrecision);

            // PRIRONOR#20436: use limit values + 1 significant digit for adjustment starting values and Re-Adjustment acceptable limits
            decimal minAdjustmentValue = minimumValue + minimumStep;
            return minAdjustmentValue;
        }

        private static decimal GetMaximalAdjustmentWeight(WeightUnit unit, ILoadcellSettings settings)
        {
            var maximumInKg = (decimal)settings.MaxExternalAdjustmentWeight.Weight;
            // As for the minimum, the raw limit is used unconverted when ConvertTo returns null;
            // the maximum gets no added step, so a weight equal to it still passes.
            return settings.DefinitionUnit.ConvertTo(unit, maximumInKg) ?? maximumInKg;
        }

        /// <summary>
        ///     Builds the error string for tests whose values were out of acceptable adjustment weight range
        /// </summary>
        /// <returns>string with units and allowed minimum and maximum values of the weighing range</returns>
        private static string BuildOutOfAdjustmentRangeString(WeightUnit unit)
        {
            ILoadcellSettings settings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            string unitValue = WeightUnitStringMapper.GetStringValue(unit);
            return ValidationHelper.BuildOutOfRangeString(GetMinimalAdjustmentWeight(unit, settings),
                GetMaximalAdjustmentWeight(unit, settings), unitValue);
        }

        #endregion

    }
}
