/*
 * Validates routine-test input (name, nominal weight, error and warning tolerances, notification
 * time and interval, tare weight) and returns a localized message, or null when the input passes.
 * String overloads check for mandatory input and parse numbers, then hand off to typed overloads.
 * The typed overloads check the unit against the tolerance profile service and the range against
 * the loadcell settings, both fetched from ServiceLocator. Overloads taking a WeightTestStep or
 * BaseRoutineTest read its fields inside a LockScope on ServiceLock.Instance before validating.
 * Error and warning tolerances are cross-checked against each other only when both use the same
 * unit.
 */
using System;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using DHelpers = PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
    public static class RoutineTestValidation
    {
        /// <summary>
        /// Number of decimal digits allowed for a tolerance given in Percent; it pairs with the
        /// fixed range 0.001 to 100 in ValidateRoutineTestTolerance.
        /// </summary>
        public const int ControlAndWarningPrecisionInPercentUnit = 3;

        /// <summary>
        /// The boundary-space check runs before the length check, and the first non-null message
        /// wins through ??. So a name with a leading space reports the space problem even if its
        /// length is also out of range.
        /// </summary>
        public static string ValidateRoutineTestNameFormat(string name)
        {
            return ValidationHelper.ValidateBoundarySpaces(name)
                ?? ValidationHelper.ValidateTextLength(name, 1, 22);
        }

        /// <summary>
        /// Format and uniqueness are checked in one lock scope; a format error returns before the
        /// service is queried.
        /// </summary>
        public static string ValidateRoutineTestName(BaseRoutineTest routineTest, string name)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                var nameResult = ValidateRoutineTestNameFormat(name);
                if (nameResult != null)
                {
                    return nameResult;
                }

                var service = ServiceLocator.Default.GetInstance<IRoutineTestService>();
                // The test's own current name is exempt, so saving an edited test without renaming
                // it passes. If test "A" is renamed to "B" while another test is named "B", Any
                // finds it, "B" differs from "A", and the unique message is returned.
                if (service.RoutineTests.Any(test => test.Name == name)
                    && name != routineTest.Name)
                {
                    return ValidationHelper.HasToBeUniqueMessage;
                }

                return null;
            }
        }

        /// <summary>
        /// Only the unit lookup runs under the lock; an unset NominalWeightUnit falls back to
        /// Kilogram before the string is validated.
        /// </summary>
        public static string ValidateRoutineTestNominalWeight(string value, WeightTestStep weighingTestStep)
        {
            WeightUnit unit;
            using (new LockScope(ServiceLock.Instance))
            {
                unit = weighingTestStep.NominalWeightUnit ?? WeightUnit.Kilogram;
            }
            return ValidateRoutineTestNominalWeight(value, unit);
        }

        public static string ValidateRoutineTestNominalWeight(string value, WeightUnit unit)
        {
            decimal? outValue = null;
            // ValidateDecimal runs only if the mandatory check returned null; until then outValue
            // stays null.
            var errorMessage = ValidationHelper.ValidateMandatoryInput(value) ?? ValidationHelper.ValidateDecimal(value, out outValue);
            if (!String.IsNullOrEmpty(errorMessage))
            {
                return errorMessage;
            }

            return ValidateRoutineTestNominalWeight(outValue ?? 0, unit);
        }

        /// <summary>
        /// A null value is reported through the same mandatory-input message as an empty string.
        /// </summary>
        public static string ValidateRoutineTestNominalWeight(decimal? value, WeightUnit unit)
        {
            if (value != null)
            {
                return ValidateRoutineTestNominalWeight(value.Value, unit);
            }
            return ValidationHelper.ValidateMandatoryInput(null);
        }

        /// <summary>
        /// The unit must be one of AvailableNominalWeightUnits. Otherwise the value is range- and
        /// precision-checked using the unit's own precision, capped by GetMaximalWeight.
        /// </summary>
        private static string ValidateRoutineTestNominalWeight(decimal value, WeightUnit unit)
        {
            var toleranceProfileService = ServiceLocator.Default.GetInstance<IToleranceProfileService>();
            if (!toleranceProfileService.AvailableNominalWeightUnits.Contains(unit))
            {
                return LocalizationHelper.Translate("{ValidationInvalidNominalUnit}", unit);
            }

            var settings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            // The minimum is the balance resolution in the target unit plus one whole unit. A
            // resolution of 0.01 kg gives a minimum of 1.01 kg. If the conversion yields null, -1
            // + 1 gives a minimum of 0.
            var minValue = (settings.DefinitionUnit.ConvertTo(unit, settings.BalanceResolution, round: true) ?? -1) + 1;
            return ValidationHelper.ValidateRangeAndPrecision(value, minValue, ValidationHelper.GetMaximalWeight(unit, settings, null), unit.GetPrecision());
        }

        /// <summary>
        /// The units, defaulting to Kilogram, and the current warning value are snapshotted under
        /// the lock. The repeatability flag is false when the step has no RoutineTest.
        /// </summary>
        public static string ValidateRoutineTestErrorTolerance(string errorToleranceValue, WeightTestStep weighingTestStep)
        {
            WeightUnit warningUnit;
            WeightUnit errorUnit;
            decimal? warningValue;
            bool isRepeatablitiyTest;
            using (new LockScope(ServiceLock.Instance))
            {
                warningUnit = weighingTestStep.WarningToleranceUnit ?? WeightUnit.Kilogram;
                errorUnit = weighingTestStep.ErrorToleranceUnit ?? WeightUnit.Kilogram;
                warningValue = weighingTestStep.WarningToleranceValue;
            }
            isRepeatablitiyTest = weighingTestStep.RoutineTest != null
                && weighingTestStep.RoutineTest.TestType == RoutineTestType.Repeatability;
            return ValidateRoutineTestErrorTolerance(errorToleranceValue, errorUnit, warningValue, warningUnit, isRepeatablitiyTest);
        }

        /// <summary>
        /// The error (control) tolerance is mandatory, unlike the warning tolerance.
        /// </summary>
        public static string ValidateRoutineTestErrorTolerance(string errorToleranceValue, WeightUnit errorToleranceUnit,
            decimal? warningToleranceValue, WeightUnit warningToleranceUnit, bool isRepeatabilityTest)
        {
            var errorMessage = ValidationHelper.ValidateMandatoryInput(errorToleranceValue);
            if (!String.IsNullOrEmpty(errorMessage))
            {
                return errorMessage;
            }

            decimal? parsedErrorValue;
            errorMessage = ValidationHelper.ValidateDecimal(errorToleranceValue, out parsedErrorValue);
            // Only a null parse result stops validation here. If ValidateDecimal produced a value,
            // any message it returned is not used and checking continues.
            if (parsedErrorValue == null)
            {
                return errorMessage;
            }

            // When both limits share a unit, the error limit must be strictly greater than the
            // warning. With warning 5 and error 5, the control-limit message is returned. With
            // different units, or no warning set, no comparison is made.
            if (warningToleranceValue != null && warningToleranceUnit == errorToleranceUnit && parsedErrorValue.Value <= warningToleranceValue.Value)
            {
                return LocalizationHelper.Translate("{ValidationInvalidControlLimit}");
            }

            return ValidateRoutineTestTolerance(parsedErrorValue.Value, errorToleranceUnit, isRepeatabilityTest);
        }

        /// <summary>
        /// Mirrors the error-tolerance wrapper, but snapshots the current error value to compare
        /// the new warning against.
        /// </summary>
        public static string ValidateRoutineTestWarningTolerance(string warningToleranceValue, WeightTestStep weighingTestStep)
        {
            WeightUnit warningUnit;
            WeightUnit errorUnit;
            decimal? errorValue;
            bool isRepeatablitiyTest;
            using (new LockScope(ServiceLock.Instance))
            {
                warningUnit = weighingTestStep.WarningToleranceUnit ?? WeightUnit.Kilogram;
                errorUnit = weighingTestStep.ErrorToleranceUnit ?? WeightUnit.Kilogram;
                errorValue = weighingTestStep.ErrorToleranceValue;
            }
            isRepeatablitiyTest = weighingTestStep.RoutineTest != null
                && weighingTestStep.RoutineTest.TestType == RoutineTestType.Repeatability;
            return ValidateRoutineTestWarningTolerance(warningToleranceValue, warningUnit, errorValue, errorUnit, isRepeatablitiyTest);
        }

        /// <summary>
        /// The warning tolerance is optional: null or empty input is valid without further checks.
        /// </summary>
        public static string ValidateRoutineTestWarningTolerance(string warningToleranceValue, WeightUnit warningToleranceUnit,
            decimal? errorToleranceValue, WeightUnit errorToleranceUnit, bool isRepeatabilityTest)
        {
            if (String.IsNullOrEmpty(warningToleranceValue))
            {
                return null;
            }

            decimal? parsedWarningValue;
            var errorMessage = ValidationHelper.ValidateDecimal(warningToleranceValue, out parsedWarningValue);
            if (parsedWarningValue == null)
            {
                return errorMessage;
            }

            // Mirror of the error-side rule: the warning must be strictly below the error limit
            // when units match. A warning of 5 against an error of 5 fails.
            if (errorToleranceValue != null && errorToleranceUnit == warningToleranceUnit && parsedWarningValue.Value >= errorToleranceValue.Value)
            {
                return LocalizationHelper.Translate("{ValidationInvalidWarningLimit}");
            }

            return ValidateRoutineTestTolerance(parsedWarningValue.Value, warningToleranceUnit, isRepeatabilityTest);
        }

        /// <summary>
        /// Typed entry for the error tolerance: a missing value is a mandatory-input failure.
        /// Unlike the string overload, it makes no comparison with the warning limit.
        /// </summary>
        public static string ValidateRoutineTestErrorTolerance(decimal? value, WeightUnit unit, bool isRepeatabilityTest)
        {
            if (value != null)
            {
                return ValidateRoutineTestTolerance(value.Value, unit, isRepeatabilityTest);
            }
            return ValidationHelper.ValidateMandatoryInput(null);
        }

        /// <summary>
        /// Typed entry for the warning tolerance: a missing value is accepted, matching the string
        /// overload's handling of empty input.
        /// </summary>
        public static string ValidateRoutineTestWarningTolerance(decimal? value, WeightUnit unit, bool isRepeatabilityTest)
        {
            if (value != null)
            {
                return ValidateRoutineTestTolerance(value.Value, unit, isRepeatabilityTest);
            }
            return null;
        }

        /// <summary>
        /// Percent tolerances skip both the unit-availability check and the loadcell settings. They
        /// are held to 0.001 to 100 with ControlAndWarningPrecisionInPercentUnit digits.
        /// </summary>
        private static string ValidateRoutineTestTolerance(decimal value, WeightUnit unit, bool isRepeatablitiyTest)
        {
            if (unit == WeightUnit.Percent)
            {
                return ValidationHelper.ValidateRangeAndPrecision(value, 0.001m, 100, ControlAndWarningPrecisionInPercentUnit);
            }

            var toleranceProfileService = ServiceLocator.Default.GetInstance<IToleranceProfileService>();
            if (!toleranceProfileService.AvailableToleranceUnits.Contains(unit))
            {
                return LocalizationHelper.Translate("{ValidationInvalidLimitUnit}", unit);
            }

            var settings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            // Unlike the nominal weight minimum, no whole unit is added here: the lower bound is
            // just the converted balance resolution, or 0 when the conversion yields null.
            var minValue = settings.DefinitionUnit.ConvertTo(unit, settings.BalanceResolution, round: true) ?? 0;
            var precision = unit.GetPrecision();
            // A repeatability test allows one extra decimal digit and a smaller minimum. A
            // resolution of 0.01 kg with two-digit kg precision becomes a minimum of 0.004 kg with
            // three digits.
            if (isRepeatablitiyTest)
            {
                precision += 1;
                minValue *= (decimal) 0.4; // 40% Waagenauflösung für Wiederholpräzission
            }
            return ValidationHelper.ValidateRangeAndPrecision(value, minValue, ValidationHelper.GetMaximalWeight(unit, settings, null), precision);
        }

        /// <summary>
        /// Tests with frequency None need no notification time, so any text passes. Otherwise the
        /// text must be present. Text that ParseInt cannot read becomes 0, which is below every
        /// range's lower bound of 1.
        /// </summary>
        public static string ValidateRoutineTestNotificationTime(BaseRoutineTest routineTest, string time)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                if (routineTest.ThrowIfNull("routineTest").Frequency == SchedulingFrequency.None)
                {
                    return null;
                }

                var errorMessage = ValidationHelper.ValidateMandatoryInput(time);
                if (errorMessage == null)
                {
                    errorMessage = ValidateRoutineTestNotificationTime(routineTest, DHelpers.NumberHelper.ParseInt(time) ?? 0);
                }
                return errorMessage;
            }
        }

        /// <summary>
        /// The allowed upper bound depends on the scheduling frequency: Hourly and Daily share the
        /// smallest range. Any frequency not listed, including None, passes unchecked.
        /// </summary>
        public static string ValidateRoutineTestNotificationTime(BaseRoutineTest routineTest, int time)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                switch (routineTest.ThrowIfNull("routineTest").Frequency)
                {
                    case SchedulingFrequency.Hourly:
                        return ValidationHelper.ValidateIntegerValue(time, 1, 20);

                    case SchedulingFrequency.Daily:
                        return ValidationHelper.ValidateIntegerValue(time, 1, 20);

                    case SchedulingFrequency.Weekly:
                        return ValidationHelper.ValidateIntegerValue(time, 1, 168);

                    case SchedulingFrequency.Monthly:
                        return ValidationHelper.ValidateIntegerValue(time, 1, 720);

                    case SchedulingFrequency.Quarterly:
                        return ValidationHelper.ValidateIntegerValue(time, 1, 2160);

                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Same flow as the notification-time string overload: frequency None passes, otherwise the
        /// input is mandatory and unparseable text becomes 0.
        /// </summary>
        public static string ValidateRoutineTestNotificationInterval(BaseRoutineTest routineTest, string interval)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                if (routineTest.ThrowIfNull("routineTest").Frequency == SchedulingFrequency.None)
                {
                    return null;
                }

                var errorMessage = ValidationHelper.ValidateMandatoryInput(interval);
                if (errorMessage == null)
                {
                    errorMessage = ValidateRoutineTestNotificationInterval(routineTest, DHelpers.NumberHelper.ParseInt(interval) ?? 0);
                }
                return errorMessage;
            }
        }

        /// <summary>
        /// Interval bounds are separate from the time bounds in the method above. Hourly and Daily
        /// share 1 to 10, and Monthly and Quarterly share 1 to 168.
        /// </summary>
        public static string ValidateRoutineTestNotificationInterval(BaseRoutineTest routineTest, int interval)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                switch (routineTest.ThrowIfNull("routineTest").Frequency)
                {
                    case SchedulingFrequency.Hourly:
                        return ValidationHelper.ValidateIntegerValue(interval, 1, 10);

                    case SchedulingFrequency.Daily:
                        return ValidationHelper.ValidateIntegerValue(interval, 1, 10);

                    case SchedulingFrequency.Weekly:
                        return ValidationHelper.ValidateIntegerValue(interval, 1, 24);

                    case SchedulingFrequency.Monthly:
                        return ValidationHelper.ValidateIntegerValue(interval, 1, 168);

                    case SchedulingFrequency.Quarterly:
                        return ValidationHelper.ValidateIntegerValue(interval, 1, 168);

                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// The tare weight is mandatory and must parse as a decimal before the range check.
        /// </summary>
        public static string ValidateRoutineTestTareWeight(string value, WeightUnit unit)
        {
            decimal? decimalValue = null;
            var errorMessage = ValidationHelper.ValidateMandatoryInput(value) ?? ValidationHelper.ValidateDecimal(value, out decimalValue);
            if (!String.IsNullOrEmpty(errorMessage))
            {
                return errorMessage;
            }
            return ValidateRoutineTestTareWeight(decimalValue ?? 0, unit);
        }

        /// <summary>
        /// The accepted units are the same as for the nominal weight, but with a tare-specific
        /// message. The minimum is a flat 0 rather than one derived from the balance resolution, so
        /// a zero tare reaches ValidateRangeAndPrecision with a lower bound of 0.
        /// </summary>
        private static string ValidateRoutineTestTareWeight(decimal value, WeightUnit unit)
        {
            var toleranceProfileService = ServiceLocator.Default.GetInstance<IToleranceProfileService>();
            if (!toleranceProfileService.AvailableNominalWeightUnits.Contains(unit))
            {
                return LocalizationHelper.Translate("{ValidationInvalidMinimalTareWeightUnit}", unit);
            }

            var settings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            var minValue = 0.0m;
            var maxValue = ValidationHelper.GetMaximalWeight(unit, settings, null);
            var precision = unit.GetPrecision();
            return ValidationHelper.ValidateRangeAndPrecision(value, minValue, maxValue, precision);
        }
    }
}
