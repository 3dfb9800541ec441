using System;
using System.CodeDom.Compiler;

namespace PRIRONOR.DaVinci.Database
{
    /// <summary>
    /// Represents a stored adjustment history record.
    /// </summary>
    public class AdjustmentHistory : ICloneable
    {
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public const string TestWeightId_Reference = "TestWeightHistory.EntityId";
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public const int UserName_Max_Length = 128;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int64> _EntityId;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int64> _TestWeightId;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private DateTime _CreatedAt;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private Int32 _AdjustmentType;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private Int32 _Trigger;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private DateTime _StartDate;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private DateTime _EndDate;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private String _UserName;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private Int32 _Result;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<DateTime> _Timestamp;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Boolean> _InLevel;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Decimal> _Temperature;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Decimal> _WarnLimit;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int32> _WarnLimitUnit;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Decimal> _ErrorLimit;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int32> _ErrorLimitUnit;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Decimal> _AdjustedValue;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int32> _AdjustedValueUnit;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int32> _AsFoundResult;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Decimal> _AsFoundDeviation;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int32> _AsFoundDeviationUnit;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int32> _AsLeftResult;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Decimal> _AsLeftDeviation;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int32> _AsLeftDeviationUnit;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private Int32 _Method;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Decimal> _ReferenceWeight;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int32> _ReferenceWeightUnit;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Decimal> _Temperature2;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private Int32 _BridgeUptime;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private Int32 _WeighingMode;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private Int32 _EnvironmentMode;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private Int32 _ValueReleaseMode;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private Boolean _ZeroDriftCompensation;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int32> _Result2;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Guid> _ExternalId;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int64> EntityId
        {
            get
            {
                return _EntityId;
            }
            internal set
            {
                _EntityId = value;
            }
        }
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int64> TestWeightId
        {
            get
            {
                return _TestWeightId;
            }
            set
            {
                _TestWeightId = value;
            }
        }
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public DateTime CreatedAt
        {
            get
            {
                return _CreatedAt;
            }
            set
            {
                _CreatedAt = value;
            }
        }
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public Int32 AdjustmentType
        {
            get
            {
                return _AdjustmentType;
            }
            set
            {
                _AdjustmentType = value;
            }
        }
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public Int32 Trigger
        {
            get
            {
                return _Trigger;
            }
            set
            {
                _Trigger = value;
            }
        }
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public DateTime StartDate
        {
            get
            {
                return _StartDate;
            }
            set
            {
                _StartDate = value;
            }
        }
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public DateTime EndDate
        {
            get
            {
                return _EndDate;
            }
            set
            {
                _EndDate = value;
            }
        }
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public String UserName
        {
            get
            {
                return _UserName;
            }
            set
            {
                if(value != null && value.Length > UserName_Max_Length)
                {
                    throw new ArgumentException("Max length for UserName is 128");
                }
                _UserName = value;
            }
        }
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public Int32 Result
        {
            get
            {
                return _Result;
            }
            set
            {
                _Result = value;
            }
        }
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<DateTime> Timestamp
        {
            get
            {
                return _Timestamp;
            }
            set
            {
                _Timestamp = value;
            }
        }
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Boolean> InLevel
        {
            get
            {
                return _InLevel;
            }
            set
            {
                _InLevel = value;
            }
        }
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Decimal> Temperature
        {
            get
            {
                return _Temperature;
            }
            set
            {
                _Temperature = value;
            }
        }
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Decimal> WarnLimit
        {
            get
            {
                return _WarnLimit;
            }
            set
            {
                _WarnLimit = value;
            }
        }
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int32> WarnLimitUnit
        {
            get
            {
                return _WarnLimitUnit;
            }
            set
            {
                _WarnLimitUnit = value;
            }
        }
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Decimal> ErrorLimit
        {
            get
            {
                return _ErrorLimit;
            }
            set
            {
                _ErrorLimit = value;
            }
        }
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int32> ErrorLimitUnit
        {
            get
            {
                return _ErrorLimitUnit;
            }
            set
            {
                _ErrorLimitUnit = value;
            }
        }
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Decimal> AdjustedValue
        {
            get
            {
                return _AdjustedValue;
            }
            set
            {
                _AdjustedValue = value;
            }
        }
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int32> AdjustedValueUnit
        {
            get
            {
                return _AdjustedValueUnit;
            }
            set
            {
                _AdjustedValueUnit = value;
            }
        }
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int32> AsFoundResult
        {
            get
            {
                return _AsFoundResult;
            }
            set
            {
                _AsFoundResult = value;
            }
        }
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Decimal> AsFoundDeviation
        {
            get
            {
                return _AsFoundDeviation;
            }
            set
            {
                _AsFoundDeviation = value;
            }
        }
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int32> AsFoundDeviationUnit
        {
            get
            {
                return _AsFoundDeviationUnit;
            }
            set
            {
                _AsFoundDeviationUnit = value;
            }
        }
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int32> AsLeftResult
        {
            get
            {
                return _AsLeftResult;
            }
            set
            {
                _AsLeftResult = value;
            }
        }
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Decimal> AsLeftDeviation
        {
            get
            {
                return _AsLeftDeviation;
            }
            set
            {
                _AsLeftDeviation = value;
            }
        }
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int32> AsLeftDeviationUnit
        {
            get
            {
                return _AsLeftDeviationUnit;
            }
            set
            {
                _AsLeftDeviationUnit = value;
            }
        }
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public Int32 Method
        {
            get
            {
                return _Method;
            }
            set
            {
                _Method = value;
            }
        }
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Decimal> ReferenceWeight
        {
            get
            {
                return _ReferenceWeight;
            }
            set
            {
                _ReferenceWeight = value;
            }
        }
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int32> ReferenceWeightUnit
        {
            get
            {
                return _ReferenceWeightUnit;
            }
            set
            {
                _ReferenceWeightUnit = value;
            }
        }
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Decimal> Temperature2
        {
            get
            {
                return _Temperature2;
            }
            set
            {
                _Temperature2 = value;
            }
        }
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public Int32 BridgeUptime
        {
            get
            {
                return _BridgeUptime;
            }
            set
            {
                _BridgeUptime = value;
            }
        }
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public Int32 WeighingMode
        {
            get
            {
                return _WeighingMode;
            }
            set
            {
                _WeighingMode = value;
            }
        }
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public Int32 EnvironmentMode
        {
            get
            {
                return _EnvironmentMode;
            }
            set
            {
                _EnvironmentMode = value;
            }
        }
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public Int32 ValueReleaseMode
        {
            get
            {
                return _ValueReleaseMode;
            }
            set
            {
                _ValueReleaseMode = value;
            }
        }
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public Boolean ZeroDriftCompensation
        {
            get
            {
                return _ZeroDriftCompensation;
            }
            set
            {
                _ZeroDriftCompensation = value;
            }
        }
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int32> Result2
        {
            get
            {
                return _Result2;
            }
            set
            {
                _Result2 = value;
            }
        }
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Guid> ExternalId
        {
            get
            {
                return _ExternalId;
            }
            set
            {
                _ExternalId = value;
            }
        }
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public object Clone()
        {
            return new AdjustmentHistory()
            {
                TestWeightId = TestWeightId,
                CreatedAt = CreatedAt,
                AdjustmentType = AdjustmentType,
                Trigger = Trigger,
                StartDate = StartDate,
                EndDate = EndDate,
                UserName = UserName,
                Result = Result,
                Timestamp = Timestamp,
                InLevel = InLevel,
                Temperature = Temperature,
                WarnLimit = WarnLimit,
                WarnLimitUnit = WarnLimitUnit,
                ErrorLimit = ErrorLimit,
                ErrorLimitUnit = ErrorLimitUnit,
                AdjustedValue = AdjustedValue,
                AdjustedValueUnit = AdjustedValueUnit,
                AsFoundResult = AsFoundResult,
                AsFoundDeviation = AsFoundDeviation,
                AsFoundDeviationUnit = AsFoundDeviationUnit,
                AsLeftResult = AsLeftResult,
                AsLeftDeviation = AsLeftDeviation,
                AsLeftDeviationUnit = AsLeftDeviationUnit,
                Method = Method,
                ReferenceWeight = ReferenceWeight,
                ReferenceWeightUnit = ReferenceWeightUnit,
                Temperature2 = Temperature2,
                BridgeUptime = BridgeUptime,
                WeighingMode = WeighingMode,
                EnvironmentMode = EnvironmentMode,
                ValueReleaseMode = ValueReleaseMode,
                ZeroDriftCompensation = ZeroDriftCompensation,
                Result2 = Result2,
                ExternalId = ExternalId
            };
        }
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public Boolean IsNew
        {
            get
            {
                return !EntityId.HasValue;
            }
        }
        public AdjustmentHistory()
        {
            CreatedAt = DateTime.UtcNow;
        }
    }
}
