using PRIRONOR.Spectra.Database;

using System;
using System.Collections.Generic;

namespace PRIRONOR.DaVinci.Database
{
    public interface IAuditTrailParameterHistoryRepository : PRIRONOR.Spectra.Database.IRepository<AuditTrailParameterHistory> {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        System.Collections.Generic.ICollection<AuditTrailParameterHistory> SelectByEntityId(System.Nullable<long> EntityId);
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        System.Collections.Generic.ICollection<AuditTrailParameterHistory> SelectByEntityId(System.Nullable<long> EntityId, int count);
 
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        System.Collections.Generic.ICollection<AuditTrailParameterHistory> SelectByAuditTrailId(System.Nullable<long> AuditTrailId);
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        System.Collections.Generic.ICollection<AuditTrailParameterHistory> SelectByAuditTrailId(System.Nullable<long> AuditTrailId, int count);
 
        /// <returns>The number of records affected</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        int DeleteByEntityId(long EntityId);
        /// <returns>The number of records affected</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        int DeleteByAuditTrailId(long AuditTrailId);

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        System.Nullable<long> Create(System.Nullable<long> AuditTrailId, System.Nullable<System.DateTime> CreatedAt, string Name, string OldValue, string NewValue);
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        void Create(System.Nullable<long> EntityId, System.Nullable<long> AuditTrailId, System.Nullable<System.DateTime> CreatedAt, string Name, string OldValue, string NewValue);
    }
}
