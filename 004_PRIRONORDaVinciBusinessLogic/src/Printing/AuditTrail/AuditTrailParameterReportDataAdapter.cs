/*
 * Adapts one changed audit trail parameter for printing. The name is translated, and the old and
 * new values are translated and then passed through the inherited FormatString. Each property
 * recomputes from the wrapped parameter on every read, so nothing is cached.
 */
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.AuditTrail
{
    public class AuditTrailParameterReportDataAdapter : ReportDataAdapter
    {
        public AuditTrailParameterReportDataAdapter(AuditTrailParameter parameter)
        {
            AuditTrailParameter = parameter;
        }

        private AuditTrailParameter AuditTrailParameter
        {
            get;
            set;
        }

        public string Name
        {
            get { return LocalizationHelper.Translate(AuditTrailParameter.Name); }
        }

        public string OldValue
        {
            get { return FormatString(LocalizationHelper.Translate(AuditTrailParameter.OldValue)); }
        }

        public string NewValue
        {
            get { return FormatString(LocalizationHelper.Translate(AuditTrailParameter.NewValue)); }
        }
    }
}
