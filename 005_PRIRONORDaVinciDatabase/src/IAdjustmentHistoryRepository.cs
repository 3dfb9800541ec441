using PRIRONOR.Spectra.Database;

using System;
using System.Collections.Generic;

namespace PRIRONOR.DaVinci.Database
{
    public interface IAdjustmentHistoryRepository : PRIRONOR.Spectra.Database.IRepository<AdjustmentHistory> {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        System.Collections.Generic.ICollection<AdjustmentHistory> SelectByEntityId(System.Nullable<long> EntityId);
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        System.Collections.Generic.ICollection<AdjustmentHistory> SelectByEntityId(System.Nullable<long> EntityId, int count);
 
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        System.Collections.Generic.ICollection<AdjustmentHistory> SelectByTestWeightId(System.Nullable<long> TestWeightId);
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        System.Collections.Generic.ICollection<AdjustmentHistory> SelectByTestWeightId(System.Nullable<long> TestWeightId, int count);
 
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        System.Collections.Generic.ICollection<AdjustmentHistory> SelectRangeByCreatedAt(System.DateTime fromCreatedAt, System.DateTime toCreatedAt);
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        System.Collections.Generic.ICollection<AdjustmentHistory> SelectRangeByCreatedAt(System.DateTime fromCreatedAt, System.DateTime toCreatedAt, int count);
 
        /// <returns>The number of records affected</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        int DeleteByEntityId(long EntityId);
        /// <returns>The number of records affected</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        int DeleteByTestWeightId(long TestWeightId);
        /// <returns>The number of records affected</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        int DeleteRangeByCreatedAt(System.DateTime fromCreatedAt, System.DateTime toCreatedAt);

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        System.Nullable<long> Create(System.Nullable<long> TestWeightId, System.Nullable<System.DateTime> CreatedAt, System.Nullable<int> AdjustmentType, System.Nullable<int> Trigger, System.Nullable<System.DateTime> StartDate, System.Nullable<System.DateTime> EndDate, string UserName, System.Nullable<int> Result, System.Nullable<System.DateTime> Timestamp, System.Nullable<bool> InLevel, System.Nullable<decimal> Temperature, System.Nullable<decimal> WarnLimit, System.Nullable<int> WarnLimitUnit, System.Nullable<decimal> ErrorLimit, System.Nullable<int> ErrorLimitUnit, System.Nullable<decimal> AdjustedValue, System.Nullable<int> AdjustedValueUnit, System.Nullable<int> AsFoundResult, System.Nullable<decimal> AsFoundDeviation, System.Nullable<int> AsFoundDeviationUnit, System.Nullable<int> AsLeftResult, System.Nullable<decimal> AsLeftDeviation, System.Nullable<int> AsLeftDeviationUnit, System.Nullable<int> Method, System.Nullable<decimal> ReferenceWeight, System.Nullable<int> ReferenceWeightUnit, System.Nullable<decimal> Temperature2, System.Nullable<int> BridgeUptime, System.Nullable<int> WeighingMode, System.Nullable<int> EnvironmentMode, System.Nullable<int> ValueReleaseMode, System.Nullable<bool> ZeroDriftCompensation, System.Nullable<int> Result2, System.Nullable<System.Guid> ExternalId);
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        void Create(System.Nullable<long> EntityId, System.Nullable<long> TestWeightId, System.Nullable<System.DateTime> CreatedAt, System.Nullable<int> AdjustmentType, System.Nullable<int> Trigger, System.Nullable<System.DateTime> StartDate, System.Nullable<System.DateTime> EndDate, string UserName, System.Nullable<int> Result, System.Nullable<System.DateTime> Timestamp, System.Nullable<bool> InLevel, System.Nullable<decimal> Temperature, System.Nullable<decimal> WarnLimit, System.Nullable<int> WarnLimitUnit, System.Nullable<decimal> ErrorLimit, System.Nullable<int> ErrorLimitUnit, System.Nullable<decimal> AdjustedValue, System.Nullable<int> AdjustedValueUnit, System.Nullable<int> AsFoundResult, System.Nullable<decimal> AsFoundDeviation, System.Nullable<int> AsFoundDeviationUnit, System.Nullable<int> AsLeftResult, System.Nullable<decimal> AsLeftDeviation, System.Nullable<int> AsLeftDeviationUnit, System.Nullable<int> Method, System.Nullable<decimal> ReferenceWeight, System.Nullable<int> ReferenceWeightUnit, System.Nullable<decimal> Temperature2, System.Nullable<int> BridgeUptime, System.Nullable<int> WeighingMode, System.Nullable<int> EnvironmentMode, System.Nullable<int> ValueReleaseMode, System.Nullable<bool> ZeroDriftCompensation, System.Nullable<int> Result2, System.Nullable<System.Guid> ExternalId);

        System.Collections.Generic.ICollection<AdjustmentHistory> SelectByUserNameList(IEnumerable<string> userNames);
        System.Collections.Generic.ICollection<AdjustmentHistory> SelectByUserNameList(IEnumerable<string> userNames, int count);
        System.Collections.Generic.ICollection<string> SelectUserNames();

        System.Collections.Generic.ICollection<AdjustmentHistory> SelectNewestByOutcomeAndType(IEnumerable<DaVinci.Base.AdjustmentOutcome> outcomes, IEnumerable<DaVinci.Base.AdjustmentType> types, int count);
    }
}
