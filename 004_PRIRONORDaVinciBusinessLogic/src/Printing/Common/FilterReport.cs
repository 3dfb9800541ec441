/*
 * Builds the filter section of a printout from a FilterReportDataAdapter: a header line followed
 * by three sub-reports for the date range, the selected users and the id range. Each sub-report is
 * created with the adapter's matching active flag, which ties that section to whether its filter
 * is in use. The users section expands into one line per user through ReportList.Create.
 */
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.Common
{
    public class FilterReport : Report
    {
        public static IReportPart GetFilterReportBody(FilterReportDataAdapter adapter)
        {
            // A fresh report tree is built on every call; nothing is stored on the class.
            return new Report
            {
                ReportParts = new IReportPart[]
                {
                    new ReportLine(Outline.Header1, "{StripPrintoutFilterHeader}"),
                    new Report(adapter.IsDateFilterActive)
                    {
                        ReportParts = new IReportPart[]
                        {
                            new ReportLine(Outline.Body1, "{StripPrintoutFilterFrom}", adapter.MinDate),
                            new ReportLine(Outline.Body1, "{StripPrintoutFilterTo}", adapter.MaxDate),
                        }
                    },
                    new Report(adapter.IsUsersFilterActive)
                    {
                        ReportParts = new List<IReportPart>
                        {
                            new ReportLine(Outline.Header2, "{StripPrintoutFilterUsers}"),
                            ReportList.Create(adapter.FilterUserReportDataAdapters, filterUserReportDataAdapters => new Report
                            {
                                ReportParts = new IReportPart[]
                                {
                                    new ReportLine(Outline.Body2, filterUserReportDataAdapters.UserName),
                                }
                            })
                        }
                    },
                    new Report(adapter.IsIdRangeFilterActive)
                    {
                        ReportParts = new IReportPart[]
                        {
                            new ReportLine(Outline.Body1, "{StripPrintoutFilterIdFrom}", adapter.FromId),
                            new ReportLine(Outline.Body1, "{StripPrintoutFilterIdTo}", adapter.ToId)
                        }
                    }
                }
            };
        }
    }
}
