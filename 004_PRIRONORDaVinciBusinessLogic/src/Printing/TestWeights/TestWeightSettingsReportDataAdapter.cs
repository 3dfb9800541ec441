/*
 * Turns a sequence of test weights into one TestWeightReportDataAdapter per weight and records
 * whether the sequence was empty.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Printing.TestWeights
{
    using System.Collections.Generic;
    using System.Linq;
    using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
    using PRIRONOR.Spectra.BaseFramework;

    public class TestWeightSettingsReportDataAdapter : ReportDataAdapter
    {
        public TestWeightSettingsReportDataAdapter(IEnumerable<ITestWeight> data)
        {
            // Reuses the input if it is already a list and otherwise materialises it once, so the
            // Any and Select calls below do not enumerate a lazy sequence twice.
            var testWeights = data as IList<ITestWeight> ?? data.ToList();

            ParameterHelper.ThrowIfNull(testWeights, "data");

            IsEmpty = !testWeights.Any();
            // ToList builds every adapter now, in input order, rather than on each enumeration.
            TestWeightReportDataAdapters = testWeights.Select(x => new TestWeightReportDataAdapter(x)).ToList();
        }

        public IEnumerable<TestWeightReportDataAdapter> TestWeightReportDataAdapters { get; set; }

        public bool IsEmpty { get; private set; }
    }
}
