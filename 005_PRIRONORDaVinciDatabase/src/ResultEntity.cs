using System;
using System.CodeDom.Compiler;

namespace PRIRONOR.DaVinci.Database
{
    public class ResultEntity : ICloneable
    {
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public const string TaskId_Reference = "TaskEntity.EntityId";

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public const string ItemId_Reference = "ItemEntity.EntityId";

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public const int Comment_Max_Length = 512;

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private System.Nullable<long> _EntityId;

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private long _TaskId;

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private long _ItemId;

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private long _SortOrder;

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private System.DateTime _CreatedAt;

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private int _Status;

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private System.DateTime _ResultTimestamp;

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private long _ResultGroup;

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private string _Comment;

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private decimal _GrossWeight;

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private int _GrossWeightPrecision;

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private decimal _NetWeight;

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private int _NetWeightPrecision;

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private decimal _TareWeight;

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private int _TareWeightPrecision;

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private System.Nullable<decimal> _InfoWeight;

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private System.Nullable<int> _InfoWeightPrecision;

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private int _WeightUnit;

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private int _TareUnit;

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private System.Nullable<int> _InfoUnit;

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private System.Nullable<int> _AlibiId;

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private System.Nullable<int> _LegalForTrade;

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private System.Nullable<bool> _InLevel;

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private System.Nullable<bool> _InTolerance;

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private System.Nullable<bool> _BelowMinWeigh;

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private bool _StableWeight;

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private System.Nullable<bool> _GwpApproved;

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private int _TareStatus;

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private System.Nullable<bool> _IsMeanValueResult;

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private System.Nullable<bool> _IsAdjusted;

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private System.Nullable<bool> _AreAllTestsPassed;

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private System.Nullable<int> _StaticDetectionState;

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private System.Nullable<decimal> _ApproximateWeighingError;

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private System.Nullable<int> _ApproximateWeighingErrorPrecision;

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private System.Nullable<int> _Int1;

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public System.Nullable<long> EntityId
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
        public long TaskId
        {
            get
            {
                return _TaskId;
            }
            set
            {
                _TaskId = value;
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public long ItemId
        {
            get
            {
                return _ItemId;
            }
            set
            {
                _ItemId = value;
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public long SortOrder
        {
            get
            {
                return _SortOrder;
            }
            set
            {
                _SortOrder = value;
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public System.DateTime CreatedAt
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
        public int Status
        {
            get
            {
                return _Status;
            }
            set
            {
                _Status = value;
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public System.DateTime ResultTimestamp
        {
            get
            {
                return _ResultTimestamp;
            }
            set
            {
                _ResultTimestamp = value;
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public long ResultGroup
        {
            get
            {
                return _ResultGroup;
            }
            set
            {
                _ResultGroup = value;
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public string Comment
        {
            get
            {
                return _Comment;
            }
            set
            {
                if (value != null && value.Length > Comment_Max_Length)
                {
                    throw new System.ArgumentException("Max length for Comment is 512");
                }
                _Comment = value;
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public decimal GrossWeight
        {
            get
            {
                return _GrossWeight;
            }
            set
            {
                _GrossWeight = value;
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int GrossWeightPrecision
        {
            get
            {
                return _GrossWeightPrecision;
            }
            set
            {
                _GrossWeightPrecision = value;
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public decimal NetWeight
        {
            get
            {
                return _NetWeight;
            }
            set
            {
                _NetWeight = value;
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int NetWeightPrecision
        {
            get
            {
                return _NetWeightPrecision;
            }
            set
            {
                _NetWeightPrecision = value;
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public decimal TareWeight
        {
            get
            {
                return _TareWeight;
            }
            set
            {
                _TareWeight = value;
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int TareWeightPrecision
        {
            get
            {
                return _TareWeightPrecision;
            }
            set
            {
                _TareWeightPrecision = value;
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public System.Nullable<decimal> InfoWeight
        {
            get
            {
                return _InfoWeight;
            }
            set
            {
                _InfoWeight = value;
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public System.Nullable<int> InfoWeightPrecision
        {
            get
            {
                return _InfoWeightPrecision;
            }
            set
            {
                _InfoWeightPrecision = value;
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int WeightUnit
        {
            get
            {
                return _WeightUnit;
            }
            set
            {
                _WeightUnit = value;
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int TareUnit
        {
            get
            {
                return _TareUnit;
            }
            set
            {
                _TareUnit = value;
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public System.Nullable<int> InfoUnit
        {
            get
            {
                return _InfoUnit;
            }
            set
            {
                _InfoUnit = value;
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public System.Nullable<int> AlibiId
        {
            get
            {
                return _AlibiId;
            }
            set
            {
                _AlibiId = value;
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public System.Nullable<int> LegalForTrade
        {
            get
            {
                return _LegalForTrade;
            }
            set
            {
                _LegalForTrade = value;
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public System.Nullable<bool> InLevel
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
        public System.Nullable<bool> InTolerance
        {
            get
            {
                return _InTolerance;
            }
            set
            {
                _InTolerance = value;
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public System.Nullable<bool> BelowMinWeigh
        {
            get
            {
                return _BelowMinWeigh;
            }
            set
            {
                _BelowMinWeigh = value;
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public bool StableWeight
        {
            get
            {
                return _StableWeight;
            }
            set
            {
                _StableWeight = value;
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public System.Nullable<bool> GwpApproved
        {
            get
            {
                return _GwpApproved;
            }
            set
            {
                _GwpApproved = value;
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int TareStatus
        {
            get
            {
                return _TareStatus;
            }
            set
            {
                _TareStatus = value;
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public System.Nullable<bool> IsMeanValueResult
        {
            get
            {
                return _IsMeanValueResult;
            }
            set
            {
                _IsMeanValueResult = value;
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public System.Nullable<bool> IsAdjusted
        {
            get
            {
                return _IsAdjusted;
            }
            set
            {
                _IsAdjusted = value;
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public System.Nullable<bool> AreAllTestsPassed
        {
            get
            {
                return _AreAllTestsPassed;
            }
            set
            {
                _AreAllTestsPassed = value;
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public System.Nullable<int> StaticDetectionState
        {
            get
            {
                return _StaticDetectionState;
            }
            set
            {
                _StaticDetectionState = value;
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public System.Nullable<decimal> ApproximateWeighingError
        {
            get
            {
                return _ApproximateWeighingError;
            }
            set
            {
                _ApproximateWeighingError = value;
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public System.Nullable<int> ApproximateWeighingErrorPrecision
        {
            get
            {
                return _ApproximateWeighingErrorPrecision;
            }
            set
            {
                _ApproximateWeighingErrorPrecision = value;
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public System.Nullable<int> Int1
        {
            get
            {
                return _Int1;
            }
            set
            {
                _Int1 = value;
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public object Clone()
        {
            return new ResultEntity
            {
                TaskId = TaskId,
                ItemId = ItemId,
                SortOrder = SortOrder,
                CreatedAt = CreatedAt,
                Status = Status,
                ResultTimestamp = ResultTimestamp,
                ResultGroup = ResultGroup,
                Comment = Comment,
                GrossWeight = GrossWeight,
                GrossWeightPrecision = GrossWeightPrecision,
                NetWeight = NetWeight,
                NetWeightPrecision = NetWeightPrecision,
                TareWeight = TareWeight,
                TareWeightPrecision = TareWeightPrecision,
                InfoWeight = InfoWeight,
                InfoWeightPrecision = InfoWeightPrecision,
                WeightUnit = WeightUnit,
                TareUnit = TareUnit,
                InfoUnit = InfoUnit,
                AlibiId = AlibiId,
                LegalForTrade = LegalForTrade,
                InLevel = InLevel,
                InTolerance = InTolerance,
                BelowMinWeigh = BelowMinWeigh,
                StableWeight = StableWeight,
                GwpApproved = GwpApproved,
                TareStatus = TareStatus,
                IsMeanValueResult = IsMeanValueResult,
                IsAdjusted = IsAdjusted,
                AreAllTestsPassed = AreAllTestsPassed,
                StaticDetectionState = StaticDetectionState,
                ApproximateWeighingError = ApproximateWeighingError,
                ApproximateWeighingErrorPrecision = ApproximateWeighingErrorPrecision,
                Int1 = Int1
            };
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public bool IsNew => !EntityId.HasValue;

        public ResultEntity()
        {
            CreatedAt = DateTime.UtcNow;
            ResultGroup = -1;
        }

        public long WeighingStepNumber
        {
            get => checked(ResultGroup + 1);
            set => ResultGroup = checked(value - 1);
        }
    }
}
