/*
 * Loads the adjustment history that matches a filter configuration and wraps each record for
 * report printing. The services come from the global service locator, and the same configuration
 * also feeds the base filter adapter.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Printing.Common;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.Spectra.BaseFramework.Ioc;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.Adjustment
{
    public class AdjustmentHistoryReportDataAdapter : FilterReportDataAdapter
    {
        public AdjustmentHistoryReportDataAdapter(DataFilterConfiguration dataFilterConfiguration)
            : base(dataFilterConfiguration)
        {
            IAdjustmentService adjustmentService = ((IInstanceProvider)ServiceLocator.Default).GetInstance<IAdjustmentService>();
            ITestWeightService testWeightService = ((IInstanceProvider)ServiceLocator.Default).GetInstance<ITestWeightService>();
            IEnumerable<AdjustmentData> adjustmentHistory = adjustmentService.FilterHistory(dataFilterConfiguration);

            // The Select is deferred, so every enumeration creates new AdjustmentReportDataAdapter
            // objects over the history sequence instead of reusing one list.
            AdjustmentReportDataAdapters = adjustmentHistory.Select(data => new AdjustmentReportDataAdapter(data, testWeightService));
        }

        public IEnumerable<AdjustmentReportDataAdapter> AdjustmentReportDataAdapters { get; private set; }
    }
}
