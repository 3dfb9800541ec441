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
    public interface IRoutineTestStepEntityRepository : PRIRONOR.Spectra.Database.IRepository<RoutineTestStepEntity>
    {
	    /// <summary />
	    /// <param name="EntityId" />
	    /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<RoutineTestStepEntity> SelectByEntityId(System.Nullable<long> EntityId);
	    /// <summary />
	    /// <param name="EntityId" />
	    /// <param name="count">Limit the result to this count</param>
	    /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<RoutineTestStepEntity> SelectByEntityId(System.Nullable<long> EntityId, int count);
        /// <summary />
        /// <param name="RoutineTestId" />
        /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<RoutineTestStepEntity> SelectByRoutineTestId(System.Nullable<long> RoutineTestId);
        /// <summary />
        /// <param name="RoutineTestId" />
        /// <param name="count">Limit the result to this count</param>
        /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<RoutineTestStepEntity> SelectByRoutineTestId(System.Nullable<long> RoutineTestId, int count);
        /// <summary />
        /// <param name="EntityId" />
        /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		int DeleteByEntityId(long EntityId);
        /// <summary />
        /// <param name="RoutineTestId" />
        /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		int DeleteByRoutineTestId(long RoutineTestId);
        /// <summary />
        /// <param name="RoutineTestId" />
        /// <param name="SortOrder" />
        /// <param name="CreatedAt" />
        /// <param name="StepType" />
        /// <param name="NominalWeight" />
        /// <param name="NominalWeightUnit" />
        /// <param name="WeightClass" />
        /// <param name="WarnLimit" />
        /// <param name="WarnLimitUnit" />
        /// <param name="ErrorLimit" />
        /// <param name="ErrorLimitUnit" />
        /// <param name="TareName" />
        /// <param name="TareWeight" />
        /// <param name="TareWeightUnit" />
        /// <param name="NominalWeightPrecision" />
        /// <param name="WarnLimitPrecision" />
        /// <param name="ErrorLimitPrecision" />
        /// <param name="TareWeightPrecision" />
        /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		System.Nullable<long> Create(System.Nullable<long> RoutineTestId, System.Nullable<long> SortOrder, System.Nullable<System.DateTime> CreatedAt, System.Nullable<int> StepType, System.Nullable<decimal> NominalWeight, System.Nullable<int> NominalWeightUnit, System.Nullable<int> WeightClass, System.Nullable<decimal> WarnLimit, System.Nullable<int> WarnLimitUnit, System.Nullable<decimal> ErrorLimit, System.Nullable<int> ErrorLimitUnit, string TareName, System.Nullable<decimal> TareWeight, System.Nullable<int> TareWeightUnit, System.Nullable<int> NominalWeightPrecision, System.Nullable<int> WarnLimitPrecision, System.Nullable<int> ErrorLimitPrecision, System.Nullable<int> TareWeightPrecision);
        /// <summary />
        /// <param name="EntityId" />
        /// <param name="RoutineTestId" />
        /// <param name="SortOrder" />
        /// <param name="CreatedAt" />
        /// <param name="StepType" />
        /// <param name="NominalWeight" />
        /// <param name="NominalWeightUnit" />
        /// <param name="WeightClass" />
        /// <param name="WarnLimit" />
        /// <param name="WarnLimitUnit" />
        /// <param name="ErrorLimit" />
        /// <param name="ErrorLimitUnit" />
        /// <param name="TareName" />
        /// <param name="TareWeight" />
        /// <param name="TareWeightUnit" />
        /// <param name="NominalWeightPrecision" />
        /// <param name="WarnLimitPrecision" />
        /// <param name="ErrorLimitPrecision" />
        /// <param name="TareWeightPrecision" />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		void Create(System.Nullable<long> EntityId, System.Nullable<long> RoutineTestId, System.Nullable<long> SortOrder, System.Nullable<System.DateTime> CreatedAt, System.Nullable<int> StepType, System.Nullable<decimal> NominalWeight, System.Nullable<int> NominalWeightUnit, System.Nullable<int> WeightClass, System.Nullable<decimal> WarnLimit, System.Nullable<int> WarnLimitUnit, System.Nullable<decimal> ErrorLimit, System.Nullable<int> ErrorLimitUnit, string TareName, System.Nullable<decimal> TareWeight, System.Nullable<int> TareWeightUnit, System.Nullable<int> NominalWeightPrecision, System.Nullable<int> WarnLimitPrecision, System.Nullable<int> ErrorLimitPrecision, System.Nullable<int> TareWeightPrecision);
    
    }
}
#pragma warning restore 1591
