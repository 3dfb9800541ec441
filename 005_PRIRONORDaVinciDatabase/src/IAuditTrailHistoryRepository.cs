using PRIRONOR.Spectra.Database;

using System;
using System.Collections.Generic;

namespace PRIRONOR.DaVinci.Database
{
    public interface IAuditTrailHistoryRepository : PRIRONOR.Spectra.Database.IRepository<AuditTrailHistory> {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        System.Collections.Generic.ICollection<AuditTrailHistory> SelectByEntityId(System.Nullable<long> EntityId);
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        System.Collections.Generic.ICollection<AuditTrailHistory> SelectByEntityId(System.Nullable<long> EntityId, int count);
 
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        System.Collections.Generic.ICollection<AuditTrailHistory> SelectRangeByTimestamp(System.DateTime fromTimestamp, System.DateTime toTimestamp);
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        System.Collections.Generic.ICollection<AuditTrailHistory> SelectRangeByTimestamp(System.DateTime fromTimestamp, System.DateTime toTimestamp, int count);
 
        /// <returns>The number of records affected</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        int DeleteByEntityId(long EntityId);
        /// <returns>The number of records affected</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        int DeleteRangeByTimestamp(System.DateTime fromTimestamp, System.DateTime toTimestamp);

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        System.Nullable<long> Create(System.Nullable<System.DateTime> CreatedAt, string UserName, System.Nullable<System.DateTime> Timestamp,string Action, System.Nullable<int> ActionType, string ObjectName, string ObjectKey);
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        void Create(System.Nullable<long> EntityId, System.Nullable<System.DateTime> CreatedAt, string UserName, System.Nullable<System.DateTime> Timestamp, string Action, System.Nullable<int> ActionType,string ObjectName, string ObjectKey);

        System.Collections.Generic.ICollection<AuditTrailHistory> SelectByUserNameList(IEnumerable<string> userNames);
        System.Collections.Generic.ICollection<AuditTrailHistory> SelectByUserNameList(IEnumerable<string> userNames, int count);
        System.Collections.Generic.ICollection<string> SelectUserNames();
    }
}
