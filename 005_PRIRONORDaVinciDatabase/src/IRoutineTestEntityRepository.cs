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
    public interface IRoutineTestEntityRepository : PRIRONOR.Spectra.Database.IRepository<RoutineTestEntity>
    {
	    /// <summary />
	    /// <param name="EntityId" />
	    /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<RoutineTestEntity> SelectByEntityId(System.Nullable<long> EntityId);
	    /// <summary />
	    /// <param name="EntityId" />
	    /// <param name="count">Limit the result to this count</param>
	    /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<RoutineTestEntity> SelectByEntityId(System.Nullable<long> EntityId, int count);
        /// <summary />
        /// <param name="Name" />
        /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<RoutineTestEntity> SelectByName(string Name);
        /// <summary />
        /// <param name="Name" />
        /// <param name="count">Limit the result to this count</param>
        /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<RoutineTestEntity> SelectByName(string Name, int count);
        /// <summary />
        /// <param name="EntityId" />
        /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		int DeleteByEntityId(long EntityId);
        /// <summary />
        /// <param name="Name" />
        /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		int DeleteByName(string Name);
        /// <summary />
        /// <param name="SortOrder" />
        /// <param name="CreatedAt" />
        /// <param name="TestType" />
        /// <param name="Name" />
        /// <param name="IsEnabled" />
        /// <param name="LastExecuted" />
        /// <param name="LastExecutedSuccessfully" />
        /// <param name="LastResult" />
        /// <param name="UseActualWeight" />
        /// <param name="ShowInstructionBefore" />
        /// <param name="ShowInstructionAfterError" />
        /// <param name="Frequency" />
        /// <param name="MinimalFrequency" />
        /// <param name="StartTime" />
        /// <param name="Weekday" />
        /// <param name="WeekdayOccurrence" />
        /// <param name="NotificationTime" />
        /// <param name="NotificationInterval" />
        /// <param name="LockOnError" />
        /// <param name="RetryCount" />
        /// <param name="RemainingRetryCount" />
        /// <param name="IsGWPTest" />
        /// <param name="PrintToStrip" />
        /// <param name="PrintToOffice" />
        /// <param name="PrintToPDF" />
        /// <param name="Export" />
        /// <param name="RepetitionCount" />
        /// <param name="Revision" />
        /// <param name="ExternalId" />
        /// <param name="ModificationId" />
        /// <param name="Automation" />
        /// <param name="ProtocolConfiguration" />
        /// <param name="ProtocolTitle" />
        /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		System.Nullable<long> Create(System.Nullable<long> SortOrder, System.Nullable<System.DateTime> CreatedAt, System.Nullable<int> TestType, string Name, System.Nullable<bool> IsEnabled, System.Nullable<System.DateTime> LastExecuted, System.Nullable<System.DateTime> LastExecutedSuccessfully, System.Nullable<int> LastResult, System.Nullable<bool> UseActualWeight, System.Nullable<bool> ShowInstructionBefore, System.Nullable<bool> ShowInstructionAfterError, System.Nullable<int> Frequency, System.Nullable<int> MinimalFrequency, System.Nullable<System.DateTime> StartTime, System.Nullable<int> Weekday, System.Nullable<int> WeekdayOccurrence, System.Nullable<int> NotificationTime, System.Nullable<int> NotificationInterval, System.Nullable<bool> LockOnError, System.Nullable<int> RetryCount, System.Nullable<int> RemainingRetryCount, System.Nullable<bool> IsGWPTest, System.Nullable<bool> PrintToStrip, System.Nullable<bool> PrintToOffice, System.Nullable<bool> PrintToPDF, System.Nullable<bool> Export, System.Nullable<int> RepetitionCount, System.Nullable<int> Revision, System.Nullable<System.Guid> ExternalId, System.Nullable<System.Guid> ModificationId, System.Nullable<int> Automation, string ProtocolConfiguration, string ProtocolTitle);
        /// <summary />
        /// <param name="EntityId" />
        /// <param name="SortOrder" />
        /// <param name="CreatedAt" />
        /// <param name="TestType" />
        /// <param name="Name" />
        /// <param name="IsEnabled" />
        /// <param name="LastExecuted" />
        /// <param name="LastExecutedSuccessfully" />
        /// <param name="LastResult" />
        /// <param name="UseActualWeight" />
        /// <param name="ShowInstructionBefore" />
        /// <param name="ShowInstructionAfterError" />
        /// <param name="Frequency" />
        /// <param name="MinimalFrequency" />
        /// <param name="StartTime" />
        /// <param name="Weekday" />
        /// <param name="WeekdayOccurrence" />
        /// <param name="NotificationTime" />
        /// <param name="NotificationInterval" />
        /// <param name="LockOnError" />
        /// <param name="RetryCount" />
        /// <param name="RemainingRetryCount" />
        /// <param name="IsGWPTest" />
        /// <param name="PrintToStrip" />
        /// <param name="PrintToOffice" />
        /// <param name="PrintToPDF" />
        /// <param name="Export" />
        /// <param name="RepetitionCount" />
        /// <param name="Revision" />
        /// <param name="ExternalId" />
        /// <param name="ModificationId" />
        /// <param name="Automation" />
        /// <param name="ProtocolConfiguration" />
        /// <param name="ProtocolTitle" />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		void Create(System.Nullable<long> EntityId, System.Nullable<long> SortOrder, System.Nullable<System.DateTime> CreatedAt, System.Nullable<int> TestType, string Name, System.Nullable<bool> IsEnabled, System.Nullable<System.DateTime> LastExecuted, System.Nullable<System.DateTime> LastExecutedSuccessfully, System.Nullable<int> LastResult, System.Nullable<bool> UseActualWeight, System.Nullable<bool> ShowInstructionBefore, System.Nullable<bool> ShowInstructionAfterError, System.Nullable<int> Frequency, System.Nullable<int> MinimalFrequency, System.Nullable<System.DateTime> StartTime, System.Nullable<int> Weekday, System.Nullable<int> WeekdayOccurrence, System.Nullable<int> NotificationTime, System.Nullable<int> NotificationInterval, System.Nullable<bool> LockOnError, System.Nullable<int> RetryCount, System.Nullable<int> RemainingRetryCount, System.Nullable<bool> IsGWPTest, System.Nullable<bool> PrintToStrip, System.Nullable<bool> PrintToOffice, System.Nullable<bool> PrintToPDF, System.Nullable<bool> Export, System.Nullable<int> RepetitionCount, System.Nullable<int> Revision, System.Nullable<System.Guid> ExternalId, System.Nullable<System.Guid> ModificationId, System.Nullable<int> Automation, string ProtocolConfiguration, string ProtocolTitle);
    
    }
}
#pragma warning restore 1591
