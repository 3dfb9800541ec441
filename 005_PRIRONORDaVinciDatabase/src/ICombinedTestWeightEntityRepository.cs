using PRIRONOR.Spectra.Database;

using System;
using System.Collections.Generic;

namespace PRIRONOR.DaVinci.Database
{
    public interface ICombinedTestWeightEntityRepository : PRIRONOR.Spectra.Database.IRepository<CombinedTestWeightEntity> {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        System.Collections.Generic.ICollection<CombinedTestWeightEntity> SelectByEntityId(System.Nullable<long> EntityId);
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        System.Collections.Generic.ICollection<CombinedTestWeightEntity> SelectByEntityId(System.Nullable<long> EntityId, int count);
 
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        System.Collections.Generic.ICollection<CombinedTestWeightEntity> SelectByName(string Name);
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        System.Collections.Generic.ICollection<CombinedTestWeightEntity> SelectByName(string Name, int count);
 
        /// <returns>The number of records affected</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        int DeleteByEntityId(long EntityId);
        /// <returns>The number of records affected</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        int DeleteByName(string Name);

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        System.Nullable<long> Create(System.Nullable<long> SortOrder, System.Nullable<System.DateTime> CreatedAt, string Name, System.Nullable<int> WeightClass, System.Nullable<int> Revision, System.Nullable<System.Guid> ExternalId, System.Nullable<System.Guid> ModificationId);
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        void Create(System.Nullable<long> EntityId, System.Nullable<long> SortOrder, System.Nullable<System.DateTime> CreatedAt, string Name, System.Nullable<int> WeightClass, System.Nullable<int> Revision, System.Nullable<System.Guid> ExternalId, System.Nullable<System.Guid> ModificationId);
    }
}
