using PRIRONOR.Spectra.Database;

using System;
using System.Collections.Generic;

namespace PRIRONOR.DaVinci.Database
{
    public interface IBatchStatisticRepository : PRIRONOR.Spectra.Database.IRepository<BatchStatistic> {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        System.Collections.Generic.ICollection<BatchStatistic> SelectByEntityId(System.Nullable<long> EntityId);
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        System.Collections.Generic.ICollection<BatchStatistic> SelectByEntityId(System.Nullable<long> EntityId, int count);
 

        /// <returns>The number of records affected</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        int DeleteByEntityId(long EntityId);

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        System.Nullable<long> Create(System.Nullable<System.DateTime> CreatedAt, System.Nullable<long> MethodGroup, System.Nullable<long> BatchNr, System.Nullable<long> NumberOfUsedResults, System.Nullable<long> TaskCount, System.Nullable<System.DateTime> StartDate, System.Nullable<System.DateTime> EndDate, System.Nullable<decimal> Minimum, System.Nullable<decimal> Maximum, System.Nullable<decimal> TotalSum, System.Nullable<decimal> DeltaSum, System.Nullable<decimal> DeltaSquareSum, System.Nullable<decimal> FirstWeight, System.Nullable<long> SmallestPrecision, System.Nullable<long> NumberAboveUpperTolerance, System.Nullable<long> NumberAboveFirstUpperTolerance2, System.Nullable<long> NumberAboveFirstUpperTolerance1, System.Nullable<long> NumberAboveNominal4, System.Nullable<long> NumberAboveNominal3, System.Nullable<long> NumberAboveNominal2, System.Nullable<long> NumberAboveNominal1, System.Nullable<long> NumberBelowNominal1, System.Nullable<long> NumberBelowNominal2, System.Nullable<long> NumberBelowNominal3, System.Nullable<long> NumberBelowNominal4, System.Nullable<long> NumberBelowFirstLowerTolerance1, System.Nullable<long> NumberBelowFirstLowerTolerance2, System.Nullable<long> NumberBelowLowerTolerance, System.Nullable<decimal> Task1Average, System.Nullable<decimal> Task2Average, System.Nullable<decimal> Task3Average, System.Nullable<decimal> Task4Average, System.Nullable<decimal> Task5Average, System.Nullable<decimal> Task6Average, System.Nullable<decimal> Task7Average, System.Nullable<decimal> Task8Average, System.Nullable<decimal> Task9Average, System.Nullable<decimal> Task10Average, System.Nullable<decimal> Task1Range, System.Nullable<decimal> Task2Range, System.Nullable<decimal> Task3Range, System.Nullable<decimal> Task4Range, System.Nullable<decimal> Task5Range, System.Nullable<decimal> Task6Range, System.Nullable<decimal> Task7Range, System.Nullable<decimal> Task8Range, System.Nullable<decimal> Task9Range, System.Nullable<decimal> Task10Range);
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        void Create(System.Nullable<long> EntityId, System.Nullable<System.DateTime> CreatedAt, System.Nullable<long> MethodGroup, System.Nullable<long> BatchNr, System.Nullable<long> NumberOfUsedResults, System.Nullable<long> TaskCount, System.Nullable<System.DateTime> StartDate, System.Nullable<System.DateTime> EndDate, System.Nullable<decimal> Minimum, System.Nullable<decimal> Maximum, System.Nullable<decimal> TotalSum, System.Nullable<decimal> DeltaSum, System.Nullable<decimal> DeltaSquareSum, System.Nullable<decimal> FirstWeight, System.Nullable<long> SmallestPrecision, System.Nullable<long> NumberAboveUpperTolerance, System.Nullable<long> NumberAboveFirstUpperTolerance2, System.Nullable<long> NumberAboveFirstUpperTolerance1, System.Nullable<long> NumberAboveNominal4, System.Nullable<long> NumberAboveNominal3, System.Nullable<long> NumberAboveNominal2, System.Nullable<long> NumberAboveNominal1, System.Nullable<long> NumberBelowNominal1, System.Nullable<long> NumberBelowNominal2, System.Nullable<long> NumberBelowNominal3, System.Nullable<long> NumberBelowNominal4, System.Nullable<long> NumberBelowFirstLowerTolerance1, System.Nullable<long> NumberBelowFirstLowerTolerance2, System.Nullable<long> NumberBelowLowerTolerance, System.Nullable<decimal> Task1Average, System.Nullable<decimal> Task2Average, System.Nullable<decimal> Task3Average, System.Nullable<decimal> Task4Average, System.Nullable<decimal> Task5Average, System.Nullable<decimal> Task6Average, System.Nullable<decimal> Task7Average, System.Nullable<decimal> Task8Average, System.Nullable<decimal> Task9Average, System.Nullable<decimal> Task10Average, System.Nullable<decimal> Task1Range, System.Nullable<decimal> Task2Range, System.Nullable<decimal> Task3Range, System.Nullable<decimal> Task4Range, System.Nullable<decimal> Task5Range, System.Nullable<decimal> Task6Range, System.Nullable<decimal> Task7Range, System.Nullable<decimal> Task8Range, System.Nullable<decimal> Task9Range, System.Nullable<decimal> Task10Range);

        /// <summary>
        /// Deletes by method group
        /// </summary>
        /// <returns>The number of records affected</returns>
        int DeleteByMethodGroup(long methodGroup);
        IEnumerable<BatchStatistic> SelectByMethodGroup(long methodGroup);
    }
}
