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
    public interface IRoutineTestStepHistoryRepository : PRIRONOR.Spectra.Database.IRepository<RoutineTestStepHistory>
    {
	    /// <summary />
	    /// <param name="EntityId" />
	    /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<RoutineTestStepHistory> SelectByEntityId(System.Nullable<long> EntityId);
	    /// <summary />
	    /// <param name="EntityId" />
	    /// <param name="count">Limit the result to this count</param>
	    /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<RoutineTestStepHistory> SelectByEntityId(System.Nullable<long> EntityId, int count);
        /// <summary />
        /// <param name="OriginalId" />
        /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<RoutineTestStepHistory> SelectByOriginalId(System.Nullable<long> OriginalId);
        /// <summary />
        /// <param name="OriginalId" />
        /// <param name="count">Limit the result to this count</param>
        /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<RoutineTestStepHistory> SelectByOriginalId(System.Nullable<long> OriginalId, int count);
        /// <summary />
        /// <param name="RoutineTestId" />
        /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<RoutineTestStepHistory> SelectByRoutineTestId(System.Nullable<long> RoutineTestId);
        /// <summary />
        /// <param name="RoutineTestId" />
        /// <param name="count">Limit the result to this count</param>
        /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<RoutineTestStepHistory> SelectByRoutineTestId(System.Nullable<long> RoutineTestId, int count);
        /// <summary />
        /// <param name="TestWeightId" />
        /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<RoutineTestStepHistory> SelectByTestWeightId(System.Nullable<long> TestWeightId);
        /// <summary />
        /// <param name="TestWeightId" />
        /// <param name="count">Limit the result to this count</param>
        /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<RoutineTestStepHistory> SelectByTestWeightId(System.Nullable<long> TestWeightId, int count);
        /// <summary />
        /// <param name="EntityId" />
        /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		int DeleteByEntityId(long EntityId);
        /// <summary />
        /// <param name="OriginalId" />
        /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		int DeleteByOriginalId(long OriginalId);
        /// <summary />
        /// <param name="RoutineTestId" />
        /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		int DeleteByRoutineTestId(long RoutineTestId);
        /// <summary />
        /// <param name="TestWeightId" />
        /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		int DeleteByTestWeightId(long TestWeightId);
        /// <summary />
        /// <param name="OriginalId" />
        /// <param name="RoutineTestId" />
        /// <param name="TestWeightId" />
        /// <param name="CreatedAt" />
        /// <param name="StepType" />
        /// <param name="WarnLimit" />
        /// <param name="WarnLimitUnit" />
        /// <param name="ErrorLimit" />
        /// <param name="ErrorLimitUnit" />
        /// <param name="ResultId" />
        /// <param name="Result" />
        /// <param name="ResultTimestamp" />
        /// <param name="LegalForTrade" />
        /// <param name="InLevel" />
        /// <param name="BelowMinWeigh" />
        /// <param name="StableWeight" />
        /// <param name="GrossWeight" />
        /// <param name="GrossWeightPrecision" />
        /// <param name="NetWeight" />
        /// <param name="NetWeightPrecision" />
        /// <param name="WeightUnit" />
        /// <param name="WeightDeviation" />
        /// <param name="TareName" />
        /// <param name="MinTareWeight" />
        /// <param name="MinTareUnit" />
        /// <param name="TareWeight" />
        /// <param name="TareWeightPrecision" />
        /// <param name="TareUnit" />
        /// <param name="DeviationResult" />
        /// <param name="InLevelResult" />
        /// <param name="WarnLimitPrecision" />
        /// <param name="ErrorLimitPrecision" />
        /// <param name="MinTareWeightPrecision" />
        /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		System.Nullable<long> Create(System.Nullable<long> OriginalId, System.Nullable<long> RoutineTestId, System.Nullable<long> TestWeightId, System.Nullable<System.DateTime> CreatedAt, System.Nullable<int> StepType, System.Nullable<decimal> WarnLimit, System.Nullable<int> WarnLimitUnit, System.Nullable<decimal> ErrorLimit, System.Nullable<int> ErrorLimitUnit, string ResultId, System.Nullable<int> Result, System.Nullable<System.DateTime> ResultTimestamp, System.Nullable<int> LegalForTrade, System.Nullable<bool> InLevel, System.Nullable<bool> BelowMinWeigh, System.Nullable<bool> StableWeight, System.Nullable<decimal> GrossWeight, System.Nullable<int> GrossWeightPrecision, System.Nullable<decimal> NetWeight, System.Nullable<int> NetWeightPrecision, System.Nullable<int> WeightUnit, System.Nullable<decimal> WeightDeviation, string TareName, System.Nullable<decimal> MinTareWeight, System.Nullable<int> MinTareUnit, System.Nullable<decimal> TareWeight, System.Nullable<int> TareWeightPrecision, System.Nullable<int> TareUnit, System.Nullable<int> DeviationResult, System.Nullable<bool> InLevelResult, System.Nullable<int> WarnLimitPrecision, System.Nullable<int> ErrorLimitPrecision, System.Nullable<int> MinTareWeightPrecision);
        /// <summary />
        /// <param name="EntityId" />
        /// <param name="OriginalId" />
        /// <param name="RoutineTestId" />
        /// <param name="TestWeightId" />
        /// <param name="CreatedAt" />
        /// <param name="StepType" />
        /// <param name="WarnLimit" />
        /// <param name="WarnLimitUnit" />
        /// <param name="ErrorLimit" />
        /// <param name="ErrorLimitUnit" />
        /// <param name="ResultId" />
        /// <param name="Result" />
        /// <param name="ResultTimestamp" />
        /// <param name="LegalForTrade" />
        /// <param name="InLevel" />
        /// <param name="BelowMinWeigh" />
        /// <param name="StableWeight" />
        /// <param name="GrossWeight" />
        /// <param name="GrossWeightPrecision" />
        /// <param name="NetWeight" />
        /// <param name="NetWeightPrecision" />
        /// <param name="WeightUnit" />
        /// <param name="WeightDeviation" />
        /// <param name="TareName" />
        /// <param name="MinTareWeight" />
        /// <param name="MinTareUnit" />
        /// <param name="TareWeight" />
        /// <param name="TareWeightPrecision" />
        /// <param name="TareUnit" />
        /// <param name="DeviationResult" />
        /// <param name="InLevelResult" />
        /// <param name="WarnLimitPrecision" />
        /// <param name="ErrorLimitPrecision" />
        /// <param name="MinTareWeightPrecision" />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		void Create(System.Nullable<long> EntityId, System.Nullable<long> OriginalId, System.Nullable<long> RoutineTestId, System.Nullable<long> TestWeightId, System.Nullable<System.DateTime> CreatedAt, System.Nullable<int> StepType, System.Nullable<decimal> WarnLimit, System.Nullable<int> WarnLimitUnit, System.Nullable<decimal> ErrorLimit, System.Nullable<int> ErrorLimitUnit, string ResultId, System.Nullable<int> Result, System.Nullable<System.DateTime> ResultTimestamp, System.Nullable<int> LegalForTrade, System.Nullable<bool> InLevel, System.Nullable<bool> BelowMinWeigh, System.Nullable<bool> StableWeight, System.Nullable<decimal> GrossWeight, System.Nullable<int> GrossWeightPrecision, System.Nullable<decimal> NetWeight, System.Nullable<int> NetWeightPrecision, System.Nullable<int> WeightUnit, System.Nullable<decimal> WeightDeviation, string TareName, System.Nullable<decimal> MinTareWeight, System.Nullable<int> MinTareUnit, System.Nullable<decimal> TareWeight, System.Nullable<int> TareWeightPrecision, System.Nullable<int> TareUnit, System.Nullable<int> DeviationResult, System.Nullable<bool> InLevelResult, System.Nullable<int> WarnLimitPrecision, System.Nullable<int> ErrorLimitPrecision, System.Nullable<int> MinTareWeightPrecision);
    }
}
#pragma warning restore 1591
