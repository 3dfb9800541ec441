/*
 * Translates values from the LabX weighing-service contract types into the program's own test,
 * inclinometer and GWP reason types, and rounds temperatures into an RpcDecimal. The enum
 * conversions are one-to-one switches that throw ArgumentOutOfRangeException for any value they do
 * not list, including numbers cast into the enum. Adding a member to a contract enum therefore
 * needs a matching case here. The methods share no state and can be called in any order.
 */
using PRIRONOR.DaVinci.LabXContracts.Midl;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.WeighingService
{
    using System;
    using System.Collections.Generic;

    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
    using PRIRONOR.DaVinci.Database;

    internal static class LabXWeighingValueConverter
    {
        /// <summary>
        /// Maps the five listed routine results one to one onto TestResultState members with the
        /// same names.
        /// </summary>
        public static TestResultState ToTestResultState(this RoutineTestResult value)
        {
            switch (value)
            {
                case RoutineTestResult.Passed:
                    return TestResultState.Passed;

                case RoutineTestResult.Failed:
                    return TestResultState.Failed;

                case RoutineTestResult.CancelledByUser:
                    return TestResultState.CancelledByUser;

                case RoutineTestResult.CancelledByNewWeighing:
                    return TestResultState.CancelledByNewWeighing;

                case RoutineTestResult.ScaleCodeChanged:
                    return TestResultState.ScaleCodeChanged;

                default:
                    // The exception carries the parameter name "value"; the unmatched value itself
                    // is not included in it.
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        /// Only Preload, Measurepoint and Postload are mapped; any other value reaches the default
        /// branch.
        /// </summary>
        public static TestStepType ToTestStepType(this RoutineTestStepType value)
        {
            switch (value)
            {
                case RoutineTestStepType.Preload:
                    return TestStepType.Preload;

                case RoutineTestStepType.Measurepoint:
                    return TestStepType.Measurepoint;

                case RoutineTestStepType.Postload:
                    return TestStepType.Postload;

                default:
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        /// Four listed step outcomes map by name; any other value throws instead of falling back to
        /// a default state.
        /// </summary>
        public static TestStepResultState ToTestStepResultState(this RoutineTestStepResult value)
        {
            switch (value)
            {
                case RoutineTestStepResult.Pass:
                    return TestStepResultState.Pass;

                case RoutineTestStepResult.Fail:
                    return TestStepResultState.Fail;

                case RoutineTestStepResult.CancelledByUser:
                    return TestStepResultState.CancelledByUser;

                case RoutineTestStepResult.CancelledByNewWeighing:
                    return TestStepResultState.CancelledByNewWeighing;

                default:
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        /// Only Manual and Automatic are handled.
        /// </summary>
        public static TestTrigger ToTestTrigger(this RoutineTestTrigger value)
        {
            switch (value)
            {
                case RoutineTestTrigger.Manual:
                    return TestTrigger.Manual;

                case RoutineTestTrigger.Automatic:
                    return TestTrigger.Automatic;

                default:
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        /// Because it extends bool?, it can be called on any nullable flag. A missing value gives
        /// None, true gives WithinRange and false gives OutOfRange.
        /// </summary>
        public static InclinometerState ToInclinometerState(this bool? value)
        {
            if (!(value.HasValue))
            {
                return InclinometerState.None;
            }
            return value.Value ? InclinometerState.WithinRange : InclinometerState.OutOfRange;
        }

        /// <summary>
        /// Always returns a new list and never null. When gwp is Disabled, the result is only
        /// NotMonitored and the violation flags are ignored. When violations is null and GWP is not
        /// disabled, the list is empty. Otherwise each set flag adds its own reason, in the order
        /// checked below. For example, IsOverload and OutOfLevel both true give [OverCapacity,
        /// NotLevel].
        /// </summary>
        public static IEnumerable<GwpNokReason> ToGwpNokReasons(this GwpViolationDetails violations, GwpApprovedState gwp)
        {
            List<GwpNokReason> nokReasons = new List<GwpNokReason>();

            if (gwp == GwpApprovedState.Disabled)
            {
                nokReasons.Add(GwpNokReason.NotMonitored);
            }
            else if (violations != null)
            {
                if (violations.IsOverload)
                {
                    nokReasons.Add(GwpNokReason.OverCapacity);
                }

                if (violations.IsUnderload)
                {
                    nokReasons.Add(GwpNokReason.UnderLoadPoint);
                }

                if (violations.IsBelowMinWeigh)
                {
                    nokReasons.Add(GwpNokReason.BelowMinWeigh);
                }

                if (violations.OutOfLevel)
                {
                    nokReasons.Add(GwpNokReason.NotLevel);
                }

                if (violations.DateNotSetOrLost)
                {
                    nokReasons.Add(GwpNokReason.DateNotSetOrLost);
                }

                if (violations.InternalAdjustmentDue)
                {
                    nokReasons.Add(GwpNokReason.InternalAdjustmentDue);
                }

                // The default-calibration and calibration expiry flags are checked separately, so
                // both reasons can appear together.
                if (violations.DefaultCalibrationExpired)
                {
                    nokReasons.Add(GwpNokReason.DefaultCalibrationLogExpired);
                }

                if (violations.CalibrationExpired)
                {
                    nokReasons.Add(GwpNokReason.CalibrationLogExpired);
                }

                if (violations.ToleranceProfileNotGwp)
                {
                    nokReasons.Add(GwpNokReason.ToleranceProfileNotGwp);
                }

                // The three GWP test flags are independent and may each add a reason.
                if (violations.HasFailedGwpTest)
                {
                    nokReasons.Add(GwpNokReason.TestResultNotOk);
                }

                if (violations.HasDueGwpTest)
                {
                    nokReasons.Add(GwpNokReason.TestDue);
                }

                if (violations.HasNotExecutedGwpTest)
                {
                    nokReasons.Add(GwpNokReason.TestNotExecuted);
                }
            }

            return nokReasons;
        }

        /// <summary>
        /// This is an ordinary static method, not an extension method. A missing temperature
        /// returns null rather than a zero RpcDecimal.
        /// </summary>
        public static RpcDecimal RoundTemperatureValue(decimal? temperatureInGradCelcius)
        {
            if (!(temperatureInGradCelcius.HasValue))
            {
                return null;
            }

            // Passes 1 as the digit count to NumberHelper.RoundAndAddUnwantedTrailingZeros, then
            // converts the result with ToRpcDecimal.
            return NumberHelper.RoundAndAddUnwantedTrailingZeros((decimal)temperatureInGradCelcius, 1).ToRpcDecimal();
        }
    }
}
