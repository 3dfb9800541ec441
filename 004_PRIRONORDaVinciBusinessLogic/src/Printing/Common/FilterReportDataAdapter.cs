/*
 * Turns a data filter configuration into display values for a report's filter section. These are
 * which filter type is active, the date bounds, the id bounds and the translated user names. Unset
 * values come out as empty strings.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Time;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.Common
{
    public class FilterReportDataAdapter : ReportDataAdapter
    {
        public FilterReportDataAdapter(DataFilterConfiguration dataFilterConfiguration)
        {
            DataFilterConfiguration = dataFilterConfiguration;
            // A null user list becomes empty, so no user rows are produced. A null configuration
            // throws here.
            IEnumerable<string> userNames = DataFilterConfiguration.UserNames ?? new List<string>();
            // Names are translated before Distinct, so two names that translate to the same text
            // give one entry. The query is deferred, so translation runs again on each
            // enumeration.
            userNames = userNames.Select(s => LocalizationHelper.Translate(s)).Distinct();

            FilterUserReportDataAdapters = userNames.Select(userName => new FilterUserReportDataAdapter(userName));
        }

        public IEnumerable<FilterUserReportDataAdapter> FilterUserReportDataAdapters { get; private set; }

        private DataFilterConfiguration DataFilterConfiguration { get; set; }

        public bool IsDateFilterActive
        {
            // All three flags compare the one FilterType, so at most one of them is true.
            get { return DataFilterConfiguration.FilterType == DataFilterConfigurationType.DateFilter; }
        }

        public bool IsUsersFilterActive
        {
            get { return DataFilterConfiguration.FilterType == DataFilterConfigurationType.UsersFilter; }
        }

        public bool IsIdRangeFilterActive
        {
            get { return DataFilterConfiguration.FilterType == DataFilterConfigurationType.IdRangeFilter; }
        }

        public string MinDate
        {
            get { return DataFilterConfiguration.MinDate.HasValue ? DataFilterConfiguration.MinDate.Value.ToDateString() : string.Empty; }
        }

        public string MaxDate
        {
            // Prints the day before the stored MaxDate. For example, a stored value on day N+1 is
            // shown as day N.
            get { return DataFilterConfiguration.MaxDate.HasValue ? DataFilterConfiguration.MaxDate.Value.AddDays(-1).ToDateString() : string.Empty; }
        }

        public string FromId
        {
            get
            {
                // NumberHelper formats the id. A missing FromId, or ToId below, gives an empty
                // string rather than zero.
                return DataFilterConfiguration.FromId.HasValue
                           ? NumberHelper.ToString(DataFilterConfiguration.FromId.Value)
                           : string.Empty;
            }
        }

        public string ToId
        {
            get
            {
                return DataFilterConfiguration.ToId.HasValue
                           ? NumberHelper.ToString(DataFilterConfiguration.ToId.Value)
                           : string.Empty;
            }
        }
    }
}
