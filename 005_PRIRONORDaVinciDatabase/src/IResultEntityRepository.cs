#pragma warning disable 1591
namespace PRIRONOR.DaVinci.Database
{
	#region Usings
	
	using System;
	using System.CodeDom.Compiler;
	using System.Collections;
	using System.Collections.Generic;
	
	using PRIRONOR.Spectra.Database.Queries;
		
	#endregion

    /// <summary />
    public interface IResultEntityRepository : PRIRONOR.Spectra.Database.IRepository<ResultEntity>
    {
	    /// <summary />
	    /// <param name="EntityId" />
	    /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<ResultEntity> SelectByEntityId(System.Nullable<long> EntityId);
	    /// <summary />
	    /// <param name="EntityId" />
	    /// <param name="count">Limit the result to this count</param>
	    /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<ResultEntity> SelectByEntityId(System.Nullable<long> EntityId, int count);
        /// <summary />
        /// <param name="TaskId" />
        /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<ResultEntity> SelectByTaskId(System.Nullable<long> TaskId);
        /// <summary />
        /// <param name="TaskId" />
        /// <param name="count">Limit the result to this count</param>
        /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<ResultEntity> SelectByTaskId(System.Nullable<long> TaskId, int count);
        /// <summary />
        /// <param name="ItemId" />
        /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<ResultEntity> SelectByItemId(System.Nullable<long> ItemId);
        /// <summary />
        /// <param name="ItemId" />
        /// <param name="count">Limit the result to this count</param>
        /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<ResultEntity> SelectByItemId(System.Nullable<long> ItemId, int count);
        /// <summary />
        /// <param name="EntityId" />
        /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		int DeleteByEntityId(long EntityId);
        /// <summary />
        /// <param name="TaskId" />
        /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		int DeleteByTaskId(long TaskId);
        /// <summary />
        /// <param name="ItemId" />
        /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		int DeleteByItemId(long ItemId);
        /// <summary />
        /// <param name="TaskId" />
        /// <param name="ItemId" />
        /// <param name="SortOrder" />
        /// <param name="CreatedAt" />
        /// <param name="Status" />
        /// <param name="ResultTimestamp" />
        /// <param name="ResultGroup" />
        /// <param name="Comment" />
        /// <param name="GrossWeight" />
        /// <param name="GrossWeightPrecision" />
        /// <param name="NetWeight" />
        /// <param name="NetWeightPrecision" />
        /// <param name="TareWeight" />
        /// <param name="TareWeightPrecision" />
        /// <param name="InfoWeight" />
        /// <param name="InfoWeightPrecision" />
        /// <param name="WeightUnit" />
        /// <param name="TareUnit" />
        /// <param name="InfoUnit" />
        /// <param name="AlibiId" />
        /// <param name="LegalForTrade" />
        /// <param name="InLevel" />
        /// <param name="InTolerance" />
        /// <param name="BelowMinWeigh" />
        /// <param name="StableWeight" />
        /// <param name="GwpApproved" />
        /// <param name="TareStatus" />
        /// <param name="IsMeanValueResult" />
        /// <param name="IsAdjusted" />
        /// <param name="AreAllTestsPassed" />
        /// <param name="StaticDetectionState" />
        /// <param name="ApproximateWeighingError" />
        /// <param name="ApproximateWeighingErrorPrecision" />
        /// <param name="Int1"></param>
        /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		System.Nullable<long> Create(System.Nullable<long> TaskId, System.Nullable<long> ItemId, System.Nullable<long> SortOrder, System.Nullable<System.DateTime> CreatedAt, System.Nullable<int> Status, System.Nullable<System.DateTime> ResultTimestamp, System.Nullable<long> ResultGroup, string Comment, System.Nullable<decimal> GrossWeight, System.Nullable<int> GrossWeightPrecision, System.Nullable<decimal> NetWeight, System.Nullable<int> NetWeightPrecision, System.Nullable<decimal> TareWeight, System.Nullable<int> TareWeightPrecision, System.Nullable<decimal> InfoWeight, System.Nullable<int> InfoWeightPrecision, System.Nullable<int> WeightUnit, System.Nullable<int> TareUnit, System.Nullable<int> InfoUnit, System.Nullable<int> AlibiId, System.Nullable<int> LegalForTrade, System.Nullable<bool> InLevel, System.Nullable<bool> InTolerance, System.Nullable<bool> BelowMinWeigh, System.Nullable<bool> StableWeight, System.Nullable<bool> GwpApproved, System.Nullable<int> TareStatus, System.Nullable<bool> IsMeanValueResult, System.Nullable<bool> IsAdjusted, System.Nullable<bool> AreAllTestsPassed, System.Nullable<int> StaticDetectionState, System.Nullable<decimal> ApproximateWeighingError, System.Nullable<int> ApproximateWeighingErrorPrecision, System.Nullable<int> Int1);
        /// <summary />
        /// <param name="EntityId" />
        /// <param name="TaskId" />
        /// <param name="ItemId" />
        /// <param name="SortOrder" />
        /// <param name="CreatedAt" />
        /// <param name="Status" />
        /// <param name="ResultTimestamp" />
        /// <param name="ResultGroup" />
        /// <param name="Comment" />
        /// <param name="GrossWeight" />
        /// <param name="GrossWeightPrecision" />
        /// <param name="NetWeight" />
        /// <param name="NetWeightPrecision" />
        /// <param name="TareWeight" />
        /// <param name="TareWeightPrecision" />
        /// <param name="InfoWeight" />
        /// <param name="InfoWeightPrecision" />
        /// <param name="WeightUnit" />
        /// <param name="TareUnit" />
        /// <param name="InfoUnit" />
        /// <param name="AlibiId" />
        /// <param name="LegalForTrade" />
        /// <param name="InLevel" />
        /// <param name="InTolerance" />
        /// <param name="BelowMinWeigh" />
        /// <param name="StableWeight" />
        /// <param name="GwpApproved" />
        /// <param name="TareStatus" />
        /// <param name="IsMeanValueResult" />
        /// <param name="IsAdjusted" />
        /// <param name="AreAllTestsPassed" />
        /// <param name="StaticDetectionState" />
        /// <param name="ApproximateWeighingError" />
        /// <param name="ApproximateWeighingErrorPrecision" />
        /// <param name="Int1"></param>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		void Create(System.Nullable<long> EntityId, System.Nullable<long> TaskId, System.Nullable<long> ItemId, System.Nullable<long> SortOrder, System.Nullable<System.DateTime> CreatedAt, System.Nullable<int> Status, System.Nullable<System.DateTime> ResultTimestamp, System.Nullable<long> ResultGroup, string Comment, System.Nullable<decimal> GrossWeight, System.Nullable<int> GrossWeightPrecision, System.Nullable<decimal> NetWeight, System.Nullable<int> NetWeightPrecision, System.Nullable<decimal> TareWeight, System.Nullable<int> TareWeightPrecision, System.Nullable<decimal> InfoWeight, System.Nullable<int> InfoWeightPrecision, System.Nullable<int> WeightUnit, System.Nullable<int> TareUnit, System.Nullable<int> InfoUnit, System.Nullable<int> AlibiId, System.Nullable<int> LegalForTrade, System.Nullable<bool> InLevel, System.Nullable<bool> InTolerance, System.Nullable<bool> BelowMinWeigh, System.Nullable<bool> StableWeight, System.Nullable<bool> GwpApproved, System.Nullable<int> TareStatus, System.Nullable<bool> IsMeanValueResult, System.Nullable<bool> IsAdjusted, System.Nullable<bool> AreAllTestsPassed, System.Nullable<int> StaticDetectionState, System.Nullable<decimal> ApproximateWeighingError, System.Nullable<int> ApproximateWeighingErrorPrecision, System.Nullable<int> Int1);
        /// <summary />
        /// <param name="methodGroup" />
        /// <returns />
        int DeleteByMethodGroup(long methodGroup);
    }
}
#pragma warning restore 1591
