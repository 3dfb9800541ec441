/*
 * Loads the routine-test results that match a filter from IRoutineTestService and wraps each in a
 * result adapter for printing. The base class receives the same filter. ToList runs the query once
 * in the constructor, so the list stays fixed for the adapter's lifetime and later reads do not
 * query again.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Printing.Common;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.Base.Ioc;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.RoutineTest
{
    public class RoutineTestResultHistoryReportDataAdapter : FilterReportDataAdapter
    {
        public RoutineTestResultHistoryReportDataAdapter(DataFilterConfiguration dataFilterConfiguration) : base(dataFilterConfiguration)
        {
            var svc = ServiceLocator.Default.GetInstance<IRoutineTestService>();
            RoutineTestResultReportDataAdapters = svc.FilterHistory(dataFilterConfiguration).Select(data => new RoutineTestResultReportDataAdapter(data)).ToList();
        }

        public IEnumerable<RoutineTestResultReportDataAdapter> RoutineTestResultReportDataAdapters { get; private set; }
    }
}
