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
    public interface IRoutineTestHistoryRepository : PRIRONOR.Spectra.Database.IRepository<RoutineTestHistory>
    {
	    /// <summary />
	    /// <param name="EntityId" />
	    /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<RoutineTestHistory> SelectByEntityId(System.Nullable<long> EntityId);
	    /// <summary />
	    /// <param name="EntityId" />
	    /// <param name="count">Limit the result to this count</param>
	    /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<RoutineTestHistory> SelectByEntityId(System.Nullable<long> EntityId, int count);
        /// <summary />
        /// <param name="OriginalId" />
        /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<RoutineTestHistory> SelectByOriginalId(System.Nullable<long> OriginalId);
        /// <summary />
        /// <param name="OriginalId" />
        /// <param name="count">Limit the result to this count</param>
        /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<RoutineTestHistory> SelectByOriginalId(System.Nullable<long> OriginalId, int count);
        /// <summary />
        /// <param name="fromStartDate" />
        /// <param name="toStartDate" />
        /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<RoutineTestHistory> SelectRangeByStartDate(System.DateTime fromStartDate, System.DateTime toStartDate);
        /// <summary />
        /// <param name="fromStartDate" />
        /// <param name="toStartDate" />
        /// <param name="count">Limit the result to this count</param>
        /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<RoutineTestHistory> SelectRangeByStartDate(System.DateTime fromStartDate, System.DateTime toStartDate, int count);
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
        /// <param name="fromStartDate" />
        /// <param name="toStartDate" />
        /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		int DeleteRangeByStartDate(System.DateTime fromStartDate, System.DateTime toStartDate);
        /// <summary />
        /// <param name="OriginalId" />
        /// <param name="OriginalRevision" />
        /// <param name="CreatedAt" />
        /// <param name="TestType" />
        /// <param name="Name" />
        /// <param name="Abbreviation" />
        /// <param name="Trigger" />
        /// <param name="StartDate" />
        /// <param name="EndDate" />
        /// <param name="UserName" />
        /// <param name="Result" />
        /// <param name="InLevel" />
        /// <param name="Temperature" />
        /// <param name="StandardDeviation" />
        /// <param name="InstructionConfirmed" />
        /// <param name="ErrorInstructionConfirmed" />
        /// <param name="ExternalId" />
        /// <param name="ModificationId" />
        /// <param name="DeviationResult" />
        /// <param name="InLevelResult" />
        /// <param name="Automation" />
        /// <param name="Abbreviation2" />
        /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		System.Nullable<long> Create(System.Nullable<long> OriginalId, System.Nullable<long> OriginalRevision, System.Nullable<System.DateTime> CreatedAt, System.Nullable<int> TestType, string Name, string Abbreviation, System.Nullable<int> Trigger, System.Nullable<System.DateTime> StartDate, System.Nullable<System.DateTime> EndDate, string UserName, System.Nullable<int> Result, System.Nullable<bool> InLevel, System.Nullable<decimal> Temperature, System.Nullable<decimal> StandardDeviation, System.Nullable<bool> InstructionConfirmed, System.Nullable<bool> ErrorInstructionConfirmed, System.Nullable<System.Guid> ExternalId, System.Nullable<System.Guid> ModificationId, System.Nullable<int> DeviationResult, System.Nullable<bool> InLevelResult, System.Nullable<int> Automation, string Abbreviation2);
        /// <summary />
        /// <param name="EntityId" />
        /// <param name="OriginalId" />
        /// <param name="OriginalRevision" />
        /// <param name="CreatedAt" />
        /// <param name="TestType" />
        /// <param name="Name" />
        /// <param name="Abbreviation" />
        /// <param name="Trigger" />
        /// <param name="StartDate" />
        /// <param name="EndDate" />
        /// <param name="UserName" />
        /// <param name="Result" />
        /// <param name="InLevel" />
        /// <param name="Temperature" />
        /// <param name="StandardDeviation" />
        /// <param name="InstructionConfirmed" />
        /// <param name="ErrorInstructionConfirmed" />
        /// <param name="ExternalId" />
        /// <param name="ModificationId" />
        /// <param name="DeviationResult" />
        /// <param name="InLevelResult" />
        /// <param name="Automation" />
        /// <param name="Abbreviation2" />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		void Create(System.Nullable<long> EntityId, System.Nullable<long> OriginalId, System.Nullable<long> OriginalRevision, System.Nullable<System.DateTime> CreatedAt, System.Nullable<int> TestType, string Name, string Abbreviation, System.Nullable<int> Trigger, System.Nullable<System.DateTime> StartDate, System.Nullable<System.DateTime> EndDate, string UserName, System.Nullable<int> Result, System.Nullable<bool> InLevel, System.Nullable<decimal> Temperature, System.Nullable<decimal> StandardDeviation, System.Nullable<bool> InstructionConfirmed, System.Nullable<bool> ErrorInstructionConfirmed, System.Nullable<System.Guid> ExternalId, System.Nullable<System.Guid> ModificationId, System.Nullable<int> DeviationResult, System.Nullable<bool> InLevelResult, System.Nullable<int> Automation, string Abbreviation2);
        ICollection<RoutineTestHistory> SelectByUserNameList(IEnumerable<string> userNames);
        ICollection<RoutineTestHistory> SelectByUserNameList(IEnumerable<string> userNames, int count);
        ICollection<string> SelectUserNames();
    }
}
#pragma warning restore 1591
