using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.Base.Localization;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Printing.Task
{
    /// <summary>
    /// This class serves as data adapter for the report engine Routine Test Summary report section.
    /// </summary>
    public class RoutineTestSummaryReportDataAdapter : ReportDataAdapter
    {
        private readonly BaseRoutineTest _routineTest;

        /// <summary>
        /// Initializes a new instance of the <see cref="RoutineTestSummaryReportDataAdapter"/> class.
        /// </summary>
        /// <param name="routineTest">The routine test.</param>
        public RoutineTestSummaryReportDataAdapter(BaseRoutineTest routineTest)
        {
            _routineTest = routineTest;
        }

        /// <summary>
        /// Gets the last execution date.
        /// </summary>
        /// <value>The last execution date.</value>
        public string LastExecutionDate
        {
            get { return FormatDateTime(_routineTest.LastExecuted); }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name
        {
            get { return _routineTest.Name.Translate(); }
        }

        /// <summary>
        /// Gets the result.
        /// </summary>
        /// <returns></returns>
        public string Result
        {
            get
            {
                // A result that is missing prints the same as NotExecuted, as ValueNotAvailable.
                if (_routineTest.LastResult.HasValue)
                {
                    switch (_routineTest.LastResult.Value)
                    {
                        // A pass with a warning still prints as passed, because the printout has
                        // only the two result texts.
                        case Database.RoutineTestResult.Passed:
                        case Database.RoutineTestResult.PassedWithWarning:
                            return "{StripPrintoutRoutineTestSummaryResultPassed}".Translate();
                        // An aborted run prints as failed, not as not available.
                        case Database.RoutineTestResult.Failed:
                        case Database.RoutineTestResult.Canceled:
                            return "{StripPrintoutRoutineTestSummaryResultFailed}".Translate();
                        case Database.RoutineTestResult.Unknown:
                            return ValueNotAvailable;
                        default:
                            // Any result value not listed above throws instead of printing a
                            // blank, so adding a value to RoutineTestResult requires a case here.
                            throw new System.NotSupportedException("Unknown routine test result state: " + _routineTest.LastResult);
                    }
                }
                return ValueNotAvailable;
            }
        }
    }
}
