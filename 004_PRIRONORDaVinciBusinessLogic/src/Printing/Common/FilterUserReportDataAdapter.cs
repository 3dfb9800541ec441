/*
 * Holds one user name so that the users section of the filter report can print one line per user.
 */
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.Common
{
    public class FilterUserReportDataAdapter : ReportDataAdapter
    {
        public FilterUserReportDataAdapter(string userName)
        {
            UserName = userName;
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")] 
        public string UserName { get; set; }
    }
}
