/*
 * Converts the internal test step error into the failure reason of the external web service
 * contract, as an extension method. Each listed error maps to the failure reason of the same name.
 * The no-error value maps to no reason at all.
 */
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.WebServiceContracts.RoutineTest;
using System.Globalization;
using System;
namespace PRIRONOR.DaVinci.BusinessLogic.WebService.RoutineTest
{
    /// <summary>
    /// Helper class to convert the inner test step error to the external contract.
    /// </summary>
    internal static class TestStepErrorConverter
    {
        /// <summary>
        /// Returns a nullable reason, so callers can tell "no failure" (null) apart from a real
        /// failure without needing a separate contract value for it.
        /// </summary>
        public static FailureReason? ToWebServiceContract(this TestStepError testStepError)
        {
            switch (testStepError)
            {
                // None means the step did not fail, so no failure reason is reported.
                case TestStepError.None:
                    return null;
                case TestStepError.Error:
                    return FailureReason.Error;
                case TestStepError.Canceled:
                    return FailureReason.Canceled;
                case TestStepError.Timeout:
                    return FailureReason.Timeout;
                case TestStepError.OutOfSpecification:
                    return FailureReason.OutOfSpecification;
                case TestStepError.Overload:
                    return FailureReason.Overload;
                case TestStepError.Underload:
                    return FailureReason.Underload;
                case TestStepError.NegativeGrossWeight:
                    return FailureReason.NegativeGrossWeight;
                case TestStepError.AboveZeroRange:
                    return FailureReason.AboveZeroRange;
                case TestStepError.BelowZeroRange:
                    return FailureReason.BelowZeroRange;
                // Any value not listed above, such as an integer cast to the enum, throws
                // NotSupportedException. The message is formatted with the invariant culture.
                default:
                    string message = String.Format(CultureInfo.InvariantCulture, "Test step error {0} is not supported.", testStepError);
                    throw new NotSupportedException(message);
            }
        }
    }
}
