/*
 * Wraps a set of routine tests for list printing: the constructor sorts them by translated name,
 * wraps each in a per-test report adapter and stores that list once, so both properties read the
 * same fixed list.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.Base.Localization;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.RoutineTest
{
    public class RoutineTestListReportDataAdapter : ReportDataAdapter
    {
        private readonly IList<RoutineTestReportDataAdapter> _routineTestReportDataAdapters;
        public RoutineTestListReportDataAdapter(IEnumerable<BaseRoutineTest> routineTests)
        {
            // Sorting uses the translated name, so the order follows the active language, and
            // ToList builds the adapters once rather than on every read.
            _routineTestReportDataAdapters = routineTests
                .OrderBy(t => LocalizationHelper.Translate(t.Name))
                .Select(test => new RoutineTestReportDataAdapter(test))
                .ToList();
        }
        public IEnumerable<RoutineTestReportDataAdapter> RoutineTestReportDataAdapters
        {
            get { return _routineTestReportDataAdapters; }
        }
        public bool AreNoTestsConfigured
        {
            // An empty input sequence makes this true.
            get { return !_routineTestReportDataAdapters.Any(); }
        }
    }
}
