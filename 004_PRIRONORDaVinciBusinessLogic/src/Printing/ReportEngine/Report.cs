/*
 * Forms the composite node of the report tree. It holds an ordered list of child parts and an
 * active flag from ReportBase, and hands itself to a renderer only when active. The static helpers
 * decide emptiness one level deep and wrap a non-empty body with a trailing section-break line.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine.Abbreviations;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine
{
    public class Report : ReportBase, IReport
    {
        protected const string EmptyLine = "";

        public Report()
            : base(true)
        { }

        /// <summary>
        /// When reportParts is null, ReportParts stays null. An empty params call, such as
        /// Report(false), yields an empty list.
        /// </summary>
        public Report(bool isReportActiveFlag, params IReportPart[] reportParts)
            : base(isReportActiveFlag)
        {
            if (reportParts != null)
            {
                // Copied into a new list, so later changes to the caller's array do not reach the
                // report.
                ReportParts = reportParts.ToList();
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public IList<IReportPart> ReportParts { get; set; }

        public bool SuppressSeparatingLines { get; protected set; }

        /// <summary>
        /// An inactive report never reaches the renderer, so nothing below it is rendered through
        /// this call.
        /// </summary>
        public override void AcceptRenderer(IReportRenderer renderer)
        {
            if (IsActive)
            {
                renderer.Render(this);
            }
        }

        /// <summary>
        /// Returns an inactive empty report rather than null when the body is empty, so callers can
        /// add the result without a check.
        /// </summary>
        public static IReport FinalizeBodyWithSeparatingLine(IReport reportBody)
        {
            if (CheckIsEmptyReport(reportBody))
            {
                return EmptyReport;
            }

            // The section-break line follows the body, so it prints only after non-empty content.
            var report = new Report
            {
                ReportParts =
                    new IReportPart[]
                    {
                        reportBody,
                        new ReportLine(Outline.SectionBreak1, string.Empty),
                    }
            };

            return report;
        }

        /// <summary>
        /// Each read builds a new inactive report with no parts.
        /// </summary>
        protected static IReport EmptyReport
        {
            get
            {
                return new Report(false)
                           {
                               ReportParts = new IReportPart[0]
                           };
            }
        }

        /// <summary>
        /// ReportParts must be non-null, because All on a null sequence throws even when the report
        /// is inactive. A report with zero parts counts as empty, since All on an empty sequence is
        /// true.
        /// </summary>
        protected static bool CheckIsEmptyReport(IReport report)
        {
            var isReportInactive = CheckIsReportInactive(report);
            var areAllReportPartsInactive = report.ReportParts.All(CheckIsEmptyReportListOrReport);

            var isEmptyReport = (isReportInactive || areAllReportPartsInactive);
            return isEmptyReport;
        }

        /// <summary>
        /// A child report is judged only by its own flag, so an active child whose parts are all
        /// inactive still makes the parent non-empty.
        /// </summary>
        private static bool CheckIsEmptyReportListOrReport(IReportPart reportPart)
        {
            var reportList = reportPart as IReportList;
            if (reportList != null)
            {
                return CheckIsEmptyReportList(reportList);
            }

            var report = reportPart as IReport;
            if (report != null)
            {
                return CheckIsReportInactive(report);
            }

            // A ReportLine or any other part placed directly at the top level makes the emptiness
            // check throw.
            throw new InvalidOperationException("Only report lists or reports are expected as report parts on top level");
        }

        private static bool CheckIsEmptyReportList(IReportList reportList)
        {
            // Lists recurse through CheckIsEmptyReport for each entry, and a list with no entries
            // counts as empty.
            return reportList.ListEntries.All(CheckIsEmptyReport);
        }

        private static bool CheckIsReportInactive(IReport report)
        {
            return report.IsActive == false;
        }
    }
}
