namespace PRIRONOR.DaVinci.Database
{
    /// <summary>
    /// Enumerations whose numeric values are stored in database columns.
    /// </summary>
    public static class BusinessEnumData
    {
        /// <summary>
        /// Kind of an audit trail entry, stored in <see cref="AuditTrailHistory"/>.ActionType.
        /// </summary>
        public enum AuditTrailActionType
        {
            /// <summary>
            /// An entry of the audit trail itself (the default of a new entry).
            /// </summary>
            AuditTrail = 0
        }
    }
}
