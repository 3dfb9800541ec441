/*
 * Checks a web-service internal adjustment configuration and returns a message for the first rule
 * it breaks, or an empty string when every rule passes. The checks run in a fixed order: null
 * configuration, WarnLimit range and precision (only when set), ErrorLimit range and precision,
 * WarnLimit against ErrorLimit tolerance (only when WarnLimit is set), ErrorLimitUnit must be
 * percent, and at least one weekday. Except for the null case, each failure message is the shared
 * resource prefix, then the parameter name, then the separator below, then the detail text.
 */
using System.Globalization;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
using PRIRONOR.DaVinci.WebServiceContracts.Adjustment;
using PRIRONOR.DaVinci.WebServiceContracts.Common;
using InternalAdjustmentConfiguration = PRIRONOR.DaVinci.WebServiceContracts.Adjustment.InternalAdjustmentConfiguration;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Adjustment
{
    internal class AdjustmentConfigurationValidator : BaseValidator<AdjustmentConfigurationValidator>
    {
        #region Constants

        private const string WarnLimitParameterName = "WarnLimit";
        private const string ErrorLimitParameterName = "ErrorLimit";
        /// <summary>
        /// Separator between parameter name and detail in every failure message, e.g. prefix +
        /// "WarnLimit" + " - ErrorMessage: " + detail.
        /// </summary>
        private const string ErrorMessage = " - ErrorMessage: ";

        #endregion Constants

        #region Validator functions

        public static string ValidateInternalAdjustmentConfiguration(InternalAdjustmentConfiguration internalAdjustmentConfiguration)
        {
            // A null configuration gets its own resource message with no parameter name or
            // separator.
            if (internalAdjustmentConfiguration == null)
            {
                return WebServiceValidationResources.SetAdjustmentStrategyValidationInternalAdjustmentConfigurationNotSet;
            }

            // WarnLimit is optional; when it has no value, both its own range check and the
            // tolerance comparison further down are skipped.
            if (internalAdjustmentConfiguration.WarnLimit.HasValue)
            {
                // The range check is called with bounds 0.001 and 100 and precision 3; a non-empty
                // result from the validation wrapper counts as failure.
                var validationMessageWarnLimit = WebServiceValidation.Validate(WarnLimitParameterName, () => ValidationHelper.ValidateRangeAndPrecision(internalAdjustmentConfiguration.WarnLimit.Value, 0.001m, 100, 3));

                if (!string.IsNullOrEmpty(validationMessageWarnLimit))
                {
                    var numErrorMessage = string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}{3}",
                        WebServiceValidationResources.SetAdjustmentStrategyValidationInvalidInternalConfigurationParameters,
                        WarnLimitParameterName, ErrorMessage, validationMessageWarnLimit);
                    return numErrorMessage;
                }
            }

            // ErrorLimit is read without a HasValue check, so it is validated on every call, with
            // the same bounds and precision as WarnLimit.
            var validationMessageErrorLimit = WebServiceValidation.Validate(ErrorLimitParameterName,
                () => ValidationHelper.ValidateRangeAndPrecision(internalAdjustmentConfiguration.ErrorLimit, 0.001m,
                    100, 3));

            if (!string.IsNullOrEmpty(validationMessageErrorLimit))
            {
                var numErrorMessage = string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}{3}",
                    WebServiceValidationResources.SetAdjustmentStrategyValidationInvalidInternalConfigurationParameters,
                    ErrorLimitParameterName, ErrorMessage, validationMessageErrorLimit);
                return numErrorMessage;
            }

            // This comparison runs only after both limits have passed their own checks, so it
            // never sees an out-of-range value; a range failure is reported first.
            if (internalAdjustmentConfiguration.WarnLimit.HasValue)
            {
                // Both limits are turned into strings with 3 decimals before the comparison, the
                // same precision the range checks allow.
                var warnLimitAsString =
                    WeightHelper.GetFormattedWeight(internalAdjustmentConfiguration.WarnLimit, 3);
                var errorLimitAsString = WeightHelper.GetFormattedWeight(internalAdjustmentConfiguration.ErrorLimit, 3);
                var validationInternalAdjustmentWarningTolerance = WebServiceValidation.Validate(WarnLimitParameterName,
                    () => AdjustmentValidation.ValidateInternalAdjustmentWarningTolerance(warnLimitAsString, errorLimitAsString));
                if (!string.IsNullOrEmpty(validationInternalAdjustmentWarningTolerance))
                {
                    var numErrorMessage = string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}{3}",
                        WebServiceValidationResources.SetAdjustmentStrategyValidationInvalidInternalConfigurationParameters,
                        WarnLimitParameterName, ErrorMessage, validationInternalAdjustmentWarningTolerance);
                    return numErrorMessage;
                }
            }

            // Any unit other than Unit.Percent is rejected, and the message names "ErrorLimitUnit"
            // directly since no constant exists for it.
            if (!internalAdjustmentConfiguration.ErrorLimitUnit.Equals(Unit.Percent))
            {
                var validationMessageErrorLimitUnit = string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}{3}",
                    WebServiceValidationResources.SetAdjustmentStrategyValidationInvalidInternalConfigurationParameters,
                    "ErrorLimitUnit", ErrorMessage,
                    WebServiceValidationResources.SetAdjustmentStrategyValidationOnlyPercentAllowed);
                return validationMessageErrorLimitUnit;
            }

            // SchedulingWeekdays.None means no day is selected, which is rejected.
            if (internalAdjustmentConfiguration.Weekdays == SchedulingWeekdays.None)
            {
                var validationMessageWeekdays = "Weekdays";
                var validationMessageWeekDays = string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}{3}",
                    WebServiceValidationResources.SetAdjustmentStrategyValidationInvalidInternalConfigurationParameters,
                    validationMessageWeekdays, ErrorMessage,
                    WebServiceValidationResources.SetAdjustmentStrategyValidationWeekdaysErrorMessage);
                return validationMessageWeekDays;
            }

            // An empty string is the success result; any non-empty string is a failure message.
            return string.Empty;
        }

        #endregion Validator functions
    }
}
