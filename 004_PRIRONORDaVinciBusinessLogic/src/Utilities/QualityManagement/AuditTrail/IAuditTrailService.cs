/*
 * Audit trail access: lists known user ids, filters stored entries by a configuration, and adds
 * entries, one variant ignoring the enabled flag.
 */
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;

namespace PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail
{
    public interface IAuditTrailService
    {
        IEnumerable<string> UserIds { get; }

        IEnumerable<AuditTrailEntry> FilterHistory(DataFilterConfiguration configuration);

        void AddEntry(AuditTrailEntry entry);

        void AddEntryIgnoreEnabledFlag(AuditTrailEntry entry);
    }
}
