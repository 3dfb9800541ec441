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
    public interface IPeripheralEntityRepository : PRIRONOR.Spectra.Database.IRepository<PeripheralEntity>
    {
	    /// <summary />
	    /// <param name="EntityId" />
	    /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<PeripheralEntity> SelectByEntityId(System.Nullable<long> EntityId);
	    /// <summary />
	    /// <param name="EntityId" />
	    /// <param name="count">Limit the result to this count</param>
	    /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<PeripheralEntity> SelectByEntityId(System.Nullable<long> EntityId, int count);
        /// <summary />
        /// <param name="Name" />
        /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<PeripheralEntity> SelectByName(string Name);
        /// <summary />
        /// <param name="Name" />
        /// <param name="count">Limit the result to this count</param>
        /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<PeripheralEntity> SelectByName(string Name, int count);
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
        /// <param name="Name" />
        /// <param name="PeripheralType" />
        /// <param name="Model" />
        /// <param name="ConnectionType" />
        /// <param name="UsbVendorId" />
        /// <param name="UsbProductId" />
        /// <param name="UsbSerialNumber" />
        /// <param name="Rs232BaudRate" />
        /// <param name="Rs232Bits" />
        /// <param name="Rs232Parity" />
        /// <param name="Rs232StopBits" />
        /// <param name="Rs232Handshake" />
        /// <param name="NetName" />
        /// <param name="NetPort" />
        /// <param name="IsEnabled" />
        /// <param name="EndOfLine" />
        /// <param name="CharacterSet" />
        /// <param name="PrintCategory" />
        /// <param name="PrintPaperSize" />
        /// <param name="PrintPaperMargin" />
        /// <param name="PrintLandscape" />
        /// <param name="PrintColor" />
        /// <param name="PrintLanguage" />
        /// <param name="SwitchAction" />
        /// <param name="AntiStaticActivation" />
        /// <param name="AntiStaticMaxDuration" />
        /// <param name="AntiStaticAfterDoorClosedDuration" />
        /// <returns />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		System.Nullable<long> Create(System.Nullable<long> SortOrder, System.Nullable<System.DateTime> CreatedAt, string Name, System.Nullable<int> PeripheralType, System.Nullable<int> Model, System.Nullable<int> ConnectionType, System.Nullable<int> UsbVendorId, System.Nullable<int> UsbProductId, string UsbSerialNumber, System.Nullable<int> Rs232BaudRate, System.Nullable<int> Rs232Bits, System.Nullable<int> Rs232Parity, System.Nullable<int> Rs232StopBits, System.Nullable<int> Rs232Handshake, string NetName, System.Nullable<int> NetPort, System.Nullable<bool> IsEnabled, System.Nullable<int> EndOfLine, System.Nullable<int> CharacterSet, System.Nullable<int> PrintCategory, System.Nullable<int> PrintPaperSize, System.Nullable<int> PrintPaperMargin, System.Nullable<bool> PrintLandscape, System.Nullable<bool> PrintColor, System.Nullable<int> PrintLanguage, System.Nullable<int> SwitchAction, System.Nullable<int> AntiStaticActivation, System.Nullable<int> AntiStaticMaxDuration, System.Nullable<int> AntiStaticAfterDoorClosedDuration);
        /// <summary />
        /// <param name="EntityId" />
        /// <param name="SortOrder" />
        /// <param name="CreatedAt" />
        /// <param name="Name" />
        /// <param name="PeripheralType" />
        /// <param name="Model" />
        /// <param name="ConnectionType" />
        /// <param name="UsbVendorId" />
        /// <param name="UsbProductId" />
        /// <param name="UsbSerialNumber" />
        /// <param name="Rs232BaudRate" />
        /// <param name="Rs232Bits" />
        /// <param name="Rs232Parity" />
        /// <param name="Rs232StopBits" />
        /// <param name="Rs232Handshake" />
        /// <param name="NetName" />
        /// <param name="NetPort" />
        /// <param name="IsEnabled" />
        /// <param name="EndOfLine" />
        /// <param name="CharacterSet" />
        /// <param name="PrintCategory" />
        /// <param name="PrintPaperSize" />
        /// <param name="PrintPaperMargin" />
        /// <param name="PrintLandscape" />
        /// <param name="PrintColor" />
        /// <param name="PrintLanguage" />
        /// <param name="SwitchAction" />
        /// <param name="AntiStaticActivation" />
        /// <param name="AntiStaticMaxDuration" />
        /// <param name="AntiStaticAfterDoorClosedDuration" />
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		void Create(System.Nullable<long> EntityId, System.Nullable<long> SortOrder, System.Nullable<System.DateTime> CreatedAt, string Name, System.Nullable<int> PeripheralType, System.Nullable<int> Model, System.Nullable<int> ConnectionType, System.Nullable<int> UsbVendorId, System.Nullable<int> UsbProductId, string UsbSerialNumber, System.Nullable<int> Rs232BaudRate, System.Nullable<int> Rs232Bits, System.Nullable<int> Rs232Parity, System.Nullable<int> Rs232StopBits, System.Nullable<int> Rs232Handshake, string NetName, System.Nullable<int> NetPort, System.Nullable<bool> IsEnabled, System.Nullable<int> EndOfLine, System.Nullable<int> CharacterSet, System.Nullable<int> PrintCategory, System.Nullable<int> PrintPaperSize, System.Nullable<int> PrintPaperMargin, System.Nullable<bool> PrintLandscape, System.Nullable<bool> PrintColor, System.Nullable<int> PrintLanguage, System.Nullable<int> SwitchAction, System.Nullable<int> AntiStaticActivation, System.Nullable<int> AntiStaticMaxDuration, System.Nullable<int> AntiStaticAfterDoorClosedDuration);
    
    }
}
#pragma warning restore 1591
