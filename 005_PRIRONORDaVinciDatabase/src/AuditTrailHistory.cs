/*
 * Defaults each new audit trail history record to a UTC creation time and the AuditTrail action
 * type.
 */
using System;

namespace PRIRONOR.DaVinci.Database
{
    public partial class AuditTrailHistory
    {
        /// <summary>
        /// Clone also runs this constructor, then overwrites both defaults with the source's
        /// values.
        /// </summary>
        public AuditTrailHistory()
        {
            CreatedAt = DateTime.UtcNow;
            ActionType = (int)BusinessEnumData.AuditTrailActionType.AuditTrail;
        }
    }
}
