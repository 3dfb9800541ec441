using System;
using System.CodeDom.Compiler;

namespace PRIRONOR.DaVinci.Database
{
	/// <summary>
	/// Routine type test result history
	/// </summary>
    public class RoutineTestStepHistory : ICloneable
    {
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public const string RoutineTestId_Reference = "RoutineTestHistory.EntityId";
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public const string TestWeightId_Reference = "TestWeightHistory.EntityId";
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
 public const int ResultId_Max_Length = 32;
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
 public const int TareName_Max_Length = 32;
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private long? _EntityId;
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private long _OriginalId;
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private long _RoutineTestId;
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private long? _TestWeightId;
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private DateTime _CreatedAt = DateTime.UtcNow;
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private int _StepType;
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private decimal? _WarnLimit;
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private int? _WarnLimitUnit;
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private decimal? _ErrorLimit;
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private int? _ErrorLimitUnit;
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private string _ResultId;
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private int _Result;
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private DateTime? _ResultTimestamp;
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private int? _LegalForTrade;
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private bool? _InLevel;
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private bool? _BelowMinWeigh;
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private bool? _StableWeight;
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private decimal? _GrossWeight;
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private int? _GrossWeightPrecision;
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private decimal? _NetWeight;
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private int? _NetWeightPrecision;
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private int? _WeightUnit;
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private decimal? _WeightDeviation;
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private string _TareName;
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private decimal? _MinTareWeight;
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private int? _MinTareUnit;
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private decimal? _TareWeight;
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private int? _TareWeightPrecision;
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private int? _TareUnit;
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private int? _DeviationResult;
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private bool? _InLevelResult;
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private int? _WarnLimitPrecision;
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private int? _ErrorLimitPrecision;
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private int? _MinTareWeightPrecision;

		/// <summary>
		/// ID used for table RoutineTestStepHistory
		/// </summary>
		/// <value>Long</value>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public long? EntityId { 
            get
            {
                return _EntityId;
            }
            internal set {
                _EntityId = value;
            }
		}

		/// <summary>
		/// ID for the related entity in its table
		/// </summary>
		/// <value>Long</value>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public long OriginalId { 
            get
            {
                return _OriginalId;
            }
            set {
                _OriginalId = value;
            }
		}

		/// <summary>
		/// ID mapped to the entity RoutineTestHistory
		/// </summary>
		/// <value>Long</value>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public long RoutineTestId { 
            get
            {
                return _RoutineTestId;
            }
            set {
                _RoutineTestId = value;
            }
		}

		/// <summary>
		/// ID mapped to the entity TestWeightHistory
		/// </summary>
		/// <value>Long</value>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public long? TestWeightId { 
            get
            {
                return _TestWeightId;
            }
            set {
                _TestWeightId = value;
            }
		}

		/// <summary>
		/// Timestamp when this entity was created. (UTC)
		/// </summary>
		/// <value>DateTime</value>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public DateTime CreatedAt { 
            get
            {
                return _CreatedAt;
            }
            set {
                _CreatedAt = value;
            }
		}

		/// <summary>
		/// What type of action this is
		/// </summary>
		/// <value>Int</value>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int StepType { 
            get
            {
                return _StepType;
            }
            set {
                _StepType = value;
            }
		}

		/// <summary>
		/// Warn limit
		/// </summary>
		/// <value>Decimal</value>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public decimal? WarnLimit { 
            get
            {
                return _WarnLimit;
            }
            set {
                _WarnLimit = value;
            }
		}

		/// <summary>
		/// Unit of warn limit
		/// </summary>
		/// <value>Int</value>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int? WarnLimitUnit { 
            get
            {
                return _WarnLimitUnit;
            }
            set {
                _WarnLimitUnit = value;
            }
		}

		/// <summary>
		/// Error limit
		/// </summary>
		/// <value>Decimal</value>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public decimal? ErrorLimit { 
            get
            {
                return _ErrorLimit;
            }
            set {
                _ErrorLimit = value;
            }
		}

		/// <summary>
		/// Unit of error limit
		/// </summary>
		/// <value>Int</value>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int? ErrorLimitUnit { 
            get
            {
                return _ErrorLimitUnit;
            }
            set {
                _ErrorLimitUnit = value;
            }
		}

		/// <summary>
		/// Unique identifier for the result
		/// </summary>
		/// <value>String</value>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public string ResultId { 
            get
            {
                return _ResultId;
            }
            set {
                if (value != null && value.Length > 32) throw new ArgumentException("Max length for ResultId is 32");
                _ResultId = value;
            }
		}

		/// <summary>
		/// What type of result this is
		/// </summary>
		/// <value>Int</value>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int Result { 
            get
            {
                return _Result;
            }
            set {
                _Result = value;
            }
		}

		/// <summary>
		/// Timestamp when result happened (local time)
		/// </summary>
		/// <value>DateTime</value>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public DateTime? ResultTimestamp { 
            get
            {
                return _ResultTimestamp;
            }
            set {
                _ResultTimestamp = value;
            }
		}

		/// <summary>
		/// If this test has legal for trade status
		/// </summary>
		/// <value>int</value>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int? LegalForTrade { 
            get
            {
                return _LegalForTrade;
            }
            set {
                _LegalForTrade = value;
            }
		}

		/// <summary>
		/// If weight is inside level
		/// </summary>
		/// <value>bool</value>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public bool? InLevel { 
            get
            {
                return _InLevel;
            }
            set {
                _InLevel = value;
            }
		}

		/// <summary>
		/// If weight is below minimum weigh
		/// </summary>
		/// <value>bool</value>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public bool? BelowMinWeigh { 
            get
            {
                return _BelowMinWeigh;
            }
            set {
                _BelowMinWeigh = value;
            }
		}

		/// <summary>
		/// If weight has stabilized
		/// </summary>
		/// <value>bool</value>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public bool? StableWeight { 
            get
            {
                return _StableWeight;
            }
            set {
                _StableWeight = value;
            }
		}

		/// <summary>
		/// Gross weight (precision depicted by GrossWeightPrecision)
		/// </summary>
		/// <value>Decimal</value>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public decimal? GrossWeight { 
            get
            {
                return _GrossWeight;
            }
            set {
                _GrossWeight = value;
            }
		}

		/// <summary>
		/// Precision of gross weight property
		/// </summary>
		/// <value>Int</value>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int? GrossWeightPrecision { 
            get
            {
                return _GrossWeightPrecision;
            }
            set {
                _GrossWeightPrecision = value;
            }
		}

		/// <summary>
		/// Net weight (precision depicted by NetWeightPrecision)
		/// </summary>
		/// <value>Decimal</value>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public decimal? NetWeight { 
            get
            {
                return _NetWeight;
            }
            set {
                _NetWeight = value;
            }
		}

		/// <summary>
		/// Precision of the net weight property
		/// </summary>
		/// <value>Int</value>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int? NetWeightPrecision { 
            get
            {
                return _NetWeightPrecision;
            }
            set {
                _NetWeightPrecision = value;
            }
		}

		/// <summary>
		/// What unit gross and net weight has
		/// </summary>
		/// <value>Int</value>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int? WeightUnit { 
            get
            {
                return _WeightUnit;
            }
            set {
                _WeightUnit = value;
            }
		}

		/// <summary>
		/// Weight deviation (precision depicted by GrossWeightPrecision and net weight by NetWeightPrecision)
		/// </summary>
		/// <value>Decimal</value>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public decimal? WeightDeviation { 
            get
            {
                return _WeightDeviation;
            }
            set {
                _WeightDeviation = value;
            }
		}

		/// <summary>
		/// Name of tare weights
		/// </summary>
		/// <value>String</value>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public string TareName { 
            get
            {
                return _TareName;
            }
            set {
                if (value != null && value.Length > 32) throw new ArgumentException("Max length for TareName is 32");
                _TareName = value;
            }
		}

		/// <summary>
		/// Weight for mimimum tare (precision depicted by MinTareWeightPrecision)
		/// </summary>
		/// <value>Decimal</value>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public decimal? MinTareWeight { 
            get
            {
                return _MinTareWeight;
            }
            set {
                _MinTareWeight = value;
            }
		}

		/// <summary>
		/// Unit of the minimum tare weight
		/// </summary>
		/// <value>Int</value>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int? MinTareUnit { 
            get
            {
                return _MinTareUnit;
            }
            set {
                _MinTareUnit = value;
            }
		}

		/// <summary>
		/// Tare weight (precision depicted by TareWeightPrecision)
		/// </summary>
		/// <value>Decimal</value>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public decimal? TareWeight { 
            get
            {
                return _TareWeight;
            }
            set {
                _TareWeight = value;
            }
		}

		/// <summary>
		/// Precision of the tare weight property
		/// </summary>
		/// <value>Int</value>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int? TareWeightPrecision { 
            get
            {
                return _TareWeightPrecision;
            }
            set {
                _TareWeightPrecision = value;
            }
		}

		/// <summary>
		/// Unit of the tare weight
		/// </summary>
		/// <value>Int</value>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int? TareUnit { 
            get
            {
                return _TareUnit;
            }
            set {
                _TareUnit = value;
            }
		}

		/// <summary>
		/// result of deviation test
		/// </summary>
		/// <value>Int</value>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int? DeviationResult { 
            get
            {
                return _DeviationResult;
            }
            set {
                _DeviationResult = value;
            }
		}

		/// <summary>
		/// Result of inlevel test
		/// </summary>
		/// <value>bool</value>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public bool? InLevelResult { 
            get
            {
                return _InLevelResult;
            }
            set {
                _InLevelResult = value;
            }
		}

		/// <summary>
		/// Precision for warn limit
		/// </summary>
		/// <value>Int</value>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int? WarnLimitPrecision { 
            get
            {
                return _WarnLimitPrecision;
            }
            set {
                _WarnLimitPrecision = value;
            }
		}

		/// <summary>
		/// Precision for error limit
		/// </summary>
		/// <value>Int</value>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int? ErrorLimitPrecision { 
            get
            {
                return _ErrorLimitPrecision;
            }
            set {
                _ErrorLimitPrecision = value;
            }
		}

		/// <summary>
		/// Precision for minimum tare weight
		/// </summary>
		/// <value>Int</value>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int? MinTareWeightPrecision { 
            get
            {
                return _MinTareWeightPrecision;
            }
            set {
                _MinTareWeightPrecision = value;
            }
		}

		/// <summary>
		/// Clone the object to a temporary object
		/// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public object Clone()
        {
            return new RoutineTestStepHistory()
            {
                OriginalId = OriginalId,
                RoutineTestId = RoutineTestId,
                TestWeightId = TestWeightId,
                CreatedAt = CreatedAt,
                StepType = StepType,
                WarnLimit = WarnLimit,
                WarnLimitUnit = WarnLimitUnit,
                ErrorLimit = ErrorLimit,
                ErrorLimitUnit = ErrorLimitUnit,
                ResultId = ResultId,
                Result = Result,
                ResultTimestamp = ResultTimestamp,
                LegalForTrade = LegalForTrade,
                InLevel = InLevel,
                BelowMinWeigh = BelowMinWeigh,
                StableWeight = StableWeight,
                GrossWeight = GrossWeight,
                GrossWeightPrecision = GrossWeightPrecision,
                NetWeight = NetWeight,
                NetWeightPrecision = NetWeightPrecision,
                WeightUnit = WeightUnit,
                WeightDeviation = WeightDeviation,
                TareName = TareName,
                MinTareWeight = MinTareWeight,
                MinTareUnit = MinTareUnit,
                TareWeight = TareWeight,
                TareWeightPrecision = TareWeightPrecision,
                TareUnit = TareUnit,
                DeviationResult = DeviationResult,
                InLevelResult = InLevelResult,
                WarnLimitPrecision = WarnLimitPrecision,
                ErrorLimitPrecision = ErrorLimitPrecision,
                MinTareWeightPrecision = MinTareWeightPrecision};
        }

		/// <summary>
		/// Returns <code>true</code> if the object is created locally but not saved to the database
		/// </summary>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public bool IsNew { get { return !EntityId.HasValue; } }
    }
}
