using System;
using PRIRONOR.Spectra.Database;
#pragma warning disable 1591
namespace PRIRONOR.DaVinci.Database {
public class RoutineTestEntity : ICloneable {
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	public const int Name_Max_Length = 32;
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	public const int ProtocolConfiguration_Max_Length = 256;
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	public const int ProtocolTitle_Max_Length = 32;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	
	//PRIMARY KEY	
	private long? _EntityId; 	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	public long? EntityId {
        get { return _EntityId; }
        internal set { _EntityId = value; }
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	private long _SortOrder; 	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	public long SortOrder {
        get { return _SortOrder; }
        set { _SortOrder = value; }
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	private DateTime _CreatedAt; 	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	public DateTime CreatedAt {
        get { return _CreatedAt; }
        set { _CreatedAt = value; }
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	private int _TestType; 	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	public int TestType {
        get { return _TestType; }
        set { _TestType = value; }
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	private string _Name; 	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	public string Name {
        get { return _Name; }
        set { if(value != null && value.Length > 32) throw new System.ArgumentException("Max length for Name is 32"); _Name = value; }
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	private bool _IsEnabled; 	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	public bool IsEnabled {
        get { return _IsEnabled; }
        set { _IsEnabled = value; }
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	private DateTime? _LastExecuted; 	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	public DateTime? LastExecuted {
        get { return _LastExecuted; }
        set { _LastExecuted = value; }
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	private DateTime? _LastExecutedSuccessfully; 	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	public DateTime? LastExecutedSuccessfully {
        get { return _LastExecutedSuccessfully; }
        set { _LastExecutedSuccessfully = value; }
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	private int? _LastResult; 	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	public int? LastResult {
        get { return _LastResult; }
        set { _LastResult = value; }
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	private bool _UseActualWeight; 	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	public bool UseActualWeight {
        get { return _UseActualWeight; }
        set { _UseActualWeight = value; }
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	private bool _ShowInstructionBefore; 	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	public bool ShowInstructionBefore {
        get { return _ShowInstructionBefore; }
        set { _ShowInstructionBefore = value; }
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	private bool _ShowInstructionAfterError; 	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	public bool ShowInstructionAfterError {
        get { return _ShowInstructionAfterError; }
        set { _ShowInstructionAfterError = value; }
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	private int _Frequency; 	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	public int Frequency {
        get { return _Frequency; }
        set { _Frequency = value; }
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	private int _MinimalFrequency; 	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	public int MinimalFrequency {
        get { return _MinimalFrequency; }
        set { _MinimalFrequency = value; }
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	private DateTime _StartTime; 	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	public DateTime StartTime {
        get { return _StartTime; }
        set { _StartTime = value; }
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	private int _Weekday; 	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	public int Weekday {
        get { return _Weekday; }
        set { _Weekday = value; }
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	private int _WeekdayOccurrence; 	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	public int WeekdayOccurrence {
        get { return _WeekdayOccurrence; }
        set { _WeekdayOccurrence = value; }
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	private int _NotificationTime; 	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	public int NotificationTime {
        get { return _NotificationTime; }
        set { _NotificationTime = value; }
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	private int _NotificationInterval; 	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	public int NotificationInterval {
        get { return _NotificationInterval; }
        set { _NotificationInterval = value; }
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	private bool _LockOnError; 	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	public bool LockOnError {
        get { return _LockOnError; }
        set { _LockOnError = value; }
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	private int _RetryCount; 	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	public int RetryCount {
        get { return _RetryCount; }
        set { _RetryCount = value; }
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	private int _RemainingRetryCount; 	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	public int RemainingRetryCount {
        get { return _RemainingRetryCount; }
        set { _RemainingRetryCount = value; }
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	private bool _IsGWPTest; 	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	public bool IsGWPTest {
        get { return _IsGWPTest; }
        set { _IsGWPTest = value; }
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	private bool _PrintToStrip; 	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	public bool PrintToStrip {
        get { return _PrintToStrip; }
        set { _PrintToStrip = value; }
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	private bool _PrintToOffice; 	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	public bool PrintToOffice {
        get { return _PrintToOffice; }
        set { _PrintToOffice = value; }
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	private bool _PrintToPDF; 	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	public bool PrintToPDF {
        get { return _PrintToPDF; }
        set { _PrintToPDF = value; }
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	private bool _Export; 	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	public bool Export {
        get { return _Export; }
        set { _Export = value; }
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	private int? _RepetitionCount; 	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	public int? RepetitionCount {
        get { return _RepetitionCount; }
        set { _RepetitionCount = value; }
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	private int _Revision; 	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	public int Revision {
        get { return _Revision; }
        set { _Revision = value; }
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	private Guid? _ExternalId; 	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	public Guid? ExternalId {
        get { return _ExternalId; }
        set { _ExternalId = value; }
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	private Guid? _ModificationId; 	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	public Guid? ModificationId {
        get { return _ModificationId; }
        set { _ModificationId = value; }
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	private int? _Automation; 	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	public int? Automation {
        get { return _Automation; }
        set { _Automation = value; }
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	private string _ProtocolConfiguration; 	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	public string ProtocolConfiguration {
        get { return _ProtocolConfiguration; }
        set { if(value != null && value.Length > 256) throw new System.ArgumentException("Max length for ProtocolConfiguration is 256"); _ProtocolConfiguration = value; }
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	private string _ProtocolTitle; 	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
	public string ProtocolTitle {
        get { return _ProtocolTitle; }
        set { if(value != null && value.Length > 32) throw new System.ArgumentException("Max length for ProtocolTitle is 32"); _ProtocolTitle = value; }
	}
    [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]	
	 public object Clone(){
		return new RoutineTestEntity(){
			SortOrder = this.SortOrder,
			CreatedAt = this.CreatedAt,
			TestType = this.TestType,
			Name = this.Name,
			IsEnabled = this.IsEnabled,
			LastExecuted = this.LastExecuted,
			LastExecutedSuccessfully = this.LastExecutedSuccessfully,
			LastResult = this.LastResult,
			UseActualWeight = this.UseActualWeight,
			ShowInstructionBefore = this.ShowInstructionBefore,
			ShowInstructionAfterError = this.ShowInstructionAfterError,
			Frequency = this.Frequency,
			MinimalFrequency = this.MinimalFrequency,
			StartTime = this.StartTime,
			Weekday = this.Weekday,
			WeekdayOccurrence = this.WeekdayOccurrence,
			NotificationTime = this.NotificationTime,
			NotificationInterval = this.NotificationInterval,
			LockOnError = this.LockOnError,
			RetryCount = this.RetryCount,
			RemainingRetryCount = this.RemainingRetryCount,
			IsGWPTest = this.IsGWPTest,
			PrintToStrip = this.PrintToStrip,
			PrintToOffice = this.PrintToOffice,
			PrintToPDF = this.PrintToPDF,
			Export = this.Export,
			RepetitionCount = this.RepetitionCount,
			Revision = this.Revision,
			ExternalId = this.ExternalId,
			ModificationId = this.ModificationId,
			Automation = this.Automation,
			ProtocolConfiguration = this.ProtocolConfiguration,
			ProtocolTitle = this.ProtocolTitle,
		};
	}
    [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]	
	public bool IsNew { get { return !EntityId.HasValue; }}

	public RoutineTestEntity(){
		CreatedAt = DateTime.UtcNow;
		ExternalId = Guid.NewGuid();
		ModificationId = Guid.NewGuid();
	}
}
}
