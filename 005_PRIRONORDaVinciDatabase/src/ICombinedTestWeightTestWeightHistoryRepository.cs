using PRIRONOR.Spectra.Database;

using System;
using System.Collections.Generic;

namespace PRIRONOR.DaVinci.Database
{
    public interface ICombinedTestWeightTestWeightHistoryRepository : PRIRONOR.Spectra.Database.IRepository<CombinedTestWeightTestWeightHistory> {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        System.Collections.Generic.ICollection<CombinedTestWeightTestWeightHistory> SelectByEntityId(System.Nullable<long> EntityId);
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        System.Collections.Generic.ICollection<CombinedTestWeightTestWeightHistory> SelectByEntityId(System.Nullable<long> EntityId, int count);
 
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        System.Collections.Generic.ICollection<CombinedTestWeightTestWeightHistory> SelectByCombinedTestWeightId(System.Nullable<long> CombinedTestWeightId);
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        System.Collections.Generic.ICollection<CombinedTestWeightTestWeightHistory> SelectByCombinedTestWeightId(System.Nullable<long> CombinedTestWeightId, int count);
 
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        System.Collections.Generic.ICollection<CombinedTestWeightTestWeightHistory> SelectByTestWeightId(System.Nullable<long> TestWeightId);
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        System.Collections.Generic.ICollection<CombinedTestWeightTestWeightHistory> SelectByTestWeightId(System.Nullable<long> TestWeightId, int count);
 
        /// <returns>The number of records affected</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        int DeleteByEntityId(long EntityId);
        /// <returns>The number of records affected</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        int DeleteByCombinedTestWeightId(long CombinedTestWeightId);
        /// <returns>The number of records affected</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        int DeleteByTestWeightId(long TestWeightId);

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        System.Nullable<long> Create(System.Nullable<long> CombinedTestWeightId, System.Nullable<long> TestWeightId, System.Nullable<System.DateTime> CreatedAt);
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        void Create(System.Nullable<long> EntityId, System.Nullable<long> CombinedTestWeightId, System.Nullable<long> TestWeightId, System.Nullable<System.DateTime> CreatedAt);
    }
}
