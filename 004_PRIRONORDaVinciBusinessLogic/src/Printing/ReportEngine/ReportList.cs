/*
 * Holds a list of sub-reports, one per data item, which renderers walk entry by entry. Create maps
 * each adapter through a caller-supplied function, keeping the adapters' order. AcceptRenderer
 * passes the list to the renderer only while the list is active.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using PRIRONOR.Spectra.BaseFramework;

    public class ReportList : ReportBase, IReportList
    {
        public IList<IReport> ListEntries { get; private set; }

        public ReportList()
            : base(true)
        {
            ListEntries = new List<IReport>();
        }

        public static ReportList Create<T>(IEnumerable<T> dataAdapters, Func<T, IReport> transformFunc)
            where T : ReportDataAdapter
        {
            // An adapter sequence that is already a list is used as it is, so it is not enumerated
            // a second time.
            var dataAdapterList = dataAdapters as IList<T> ?? dataAdapters.ToList();
            ParameterHelper.ThrowIfNull(dataAdapterList, "dataAdapters");
            ParameterHelper.ThrowIfNull(transformFunc, "transformFunc");

            var result = new ReportList();
            var list = dataAdapterList.Select(transformFunc).Cast<IReport>();
            // Select runs lazily, so transformFunc is called here, once per adapter, as each entry
            // is added.
            foreach (var report in list)
            {
                result.ListEntries.Add(report);
            }

            return result;
        }

        /// <summary>
        /// Accepts the visitor to create the list content.
        /// </summary>
        /// <param name="renderer">Renders the content.</param>
        public override void AcceptRenderer(IReportRenderer renderer)
        {
            if (IsActive)
            {
                renderer.Render(this);
            }
        }
    }
}
