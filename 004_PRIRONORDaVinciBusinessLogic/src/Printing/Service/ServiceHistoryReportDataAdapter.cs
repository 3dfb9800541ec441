/*
 * Gathers service history entries for a printout. It takes the entries that match the filter
 * configuration from the service history service, sorts them and wraps each in an entry adapter.
 * The same configuration is also passed to the base class, which the report uses to print the
 * filter settings.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Printing.Common;
using PRIRONOR.DaVinci.BusinessLogic.Service;
using PRIRONOR.DaVinci.Base.Ioc;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.Service
{
    public class ServiceHistoryReportDataAdapter : FilterReportDataAdapter
    {
        public ServiceHistoryReportDataAdapter(DataFilterConfiguration dataFilterConfiguration) : base(dataFilterConfiguration)
        {
            // The history service is resolved through the service locator, not passed in.
            IServiceHistoryService serviceHistoryService = ServiceLocator.Default.GetInstance<IServiceHistoryService>();

            // Entries are sorted by last service date, with ties broken by entity id. Nullable
            // dates sort before any set date. ToList runs the filter and sort once, here, instead
            // of on each enumeration.
            ServiceHistoryEntryReportDataAdapters = serviceHistoryService.FilterHistory(dataFilterConfiguration).OrderBy(entry => entry.LastServiceDate)
                                                                          .ThenBy(entry => entry.EntityId)
                                                                          .Select(data => new ServiceHistoryEntryReportDataAdapter(data))
                                                                          .ToList();
        }

        public IEnumerable<ServiceHistoryEntryReportDataAdapter> ServiceHistoryEntryReportDataAdapters { get; private set; }
    }
}
