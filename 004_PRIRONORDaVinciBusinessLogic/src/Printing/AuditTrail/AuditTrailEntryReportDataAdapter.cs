/*
 * Adapts one audit trail entry for printing. The constructor builds an adapter for each changed
 * parameter right away and keeps them as a list. Every text property translates the stored value
 * again on each read. UserId, ObjectName and ObjectKey then pass through
 * GetNotAvailableCheckedString, whereas Action is returned as translated.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.AuditTrail
{
    public class AuditTrailEntryReportDataAdapter : ReportDataAdapter
    {
        public AuditTrailEntryReportDataAdapter(AuditTrailEntry entry)
        {
            AuditTrailEntry = entry;
            // ToList materializes the parameter adapters now, so the report walks a fixed list
            // built from the parameters present at construction.
            AuditTrailParameterReportDataAdapters = AuditTrailEntry.ChangedParameters.Select(parameter => new AuditTrailParameterReportDataAdapter(parameter)).ToList();
        }

        public IEnumerable<AuditTrailParameterReportDataAdapter> AuditTrailParameterReportDataAdapters
        {
            get;
            private set;
        }

        private AuditTrailEntry AuditTrailEntry
        {
            get;
            set;
        }

        public string UserId
        {
            get { return GlobalStrings.GetNotAvailableCheckedString(LocalizationHelper.Translate(AuditTrailEntry.UserId)); }
        }

        public string Timestamp
        {
            // Joins the date and time of the entry with a single space.
            get { return AuditTrailEntry.Timestamp.ToDateString() + " " + AuditTrailEntry.Timestamp.ToTimeString(true); }
        }

        public string Action
        {
            get { return LocalizationHelper.Translate(AuditTrailEntry.Action); }
        }

        public bool IsObjectNameNotEmpty
        {
            // Tests the translated name itself rather than the ObjectName property, which
            // additionally passes the name through GetNotAvailableCheckedString.
            get { return !string.IsNullOrEmpty(LocalizationHelper.Translate(AuditTrailEntry.ObjectName)); }
        }

        public string ObjectName
        {
            get { return GlobalStrings.GetNotAvailableCheckedString(LocalizationHelper.Translate(AuditTrailEntry.ObjectName)); }
        }

        public string ObjectKey
        {
            get { return GlobalStrings.GetNotAvailableCheckedString(LocalizationHelper.Translate(AuditTrailEntry.ObjectKey)); }
        }
    }
}
