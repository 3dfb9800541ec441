/*
 * Collects the audit trail entries that match a filter configuration for printing. The constructor
 * resolves the audit trail service through the service locator and runs the filter query once. It
 * sorts the results by EntityId ascending and wraps each one in an entry adapter. The base class
 * receives the same configuration for the filter section.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Printing.Common;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.AuditTrail
{
    public class AuditTrailReportDataAdapter : FilterReportDataAdapter
    {
        public AuditTrailReportDataAdapter(DataFilterConfiguration dataFilterConfiguration)
            : base(dataFilterConfiguration)
        {
            var auditTrailService = ServiceLocator.Default.GetInstance<IAuditTrailService>();

            // ToList fixes the result at construction; the report body receives the entries in
            // this ascending EntityId order.
            AuditTrailEntryReportDataAdapters = auditTrailService.FilterHistory(dataFilterConfiguration)
                .OrderBy(entry => entry.EntityId)
                .Select(entry => new AuditTrailEntryReportDataAdapter(entry))
                .ToList();
        }

        public IEnumerable<AuditTrailEntryReportDataAdapter> AuditTrailEntryReportDataAdapters
        {
            get;
            private set;
        }
    }
}
