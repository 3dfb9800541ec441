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
    public interface IServiceHistoryRepository : PRIRONOR.Spectra.Database.IRepository<ServiceHistory>
    {
	    /// <summary />
	    /// <param name="EntityId" />
	    /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<ServiceHistory> SelectByEntityId(System.Nullable<long> EntityId);
	    /// <summary />
	    /// <param name="EntityId" />
	    /// <param name="count">Limit the result to this count</param>
	    /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<ServiceHistory> SelectByEntityId(System.Nullable<long> EntityId, int count);
        /// <summary />
        /// <param name="EntityId" />
        /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		int DeleteByEntityId(long EntityId);
        /// <summary />
        /// <param name="CreatedAt" />
        /// <param name="LastServiceDate" />
        /// <param name="NextServiceDate" />
        /// <param name="UserName" />
        /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		System.Nullable<long> Create(System.Nullable<System.DateTime> CreatedAt, System.Nullable<System.DateTime> LastServiceDate, System.Nullable<System.DateTime> NextServiceDate, string UserName);
        /// <summary />
        /// <param name="EntityId" />
        /// <param name="CreatedAt" />
        /// <param name="LastServiceDate" />
        /// <param name="NextServiceDate" />
        /// <param name="UserName" />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		void Create(System.Nullable<long> EntityId, System.Nullable<System.DateTime> CreatedAt, System.Nullable<System.DateTime> LastServiceDate, System.Nullable<System.DateTime> NextServiceDate, string UserName);
        ICollection<ServiceHistory> SelectNewestEntries(int count);
        ICollection<string> SelectServiceTechnicianNames();
        IEnumerable<ServiceHistory> SelectRangeByLastServiceDate(DateTime? minDate, DateTime? maxDate);
        IEnumerable<ServiceHistory> SelectByServiceTechnicianList(IEnumerable<string> serviceTechnicianNames);
        IEnumerable<ServiceHistory> SelectByServiceTechnicianList(IEnumerable<string> serviceTechnicianNames, int count);
    }
}
#pragma warning restore 1591
