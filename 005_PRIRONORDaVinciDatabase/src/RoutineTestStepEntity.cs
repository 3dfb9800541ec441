using System;
using System.Data.Common;

namespace PRIRONOR.DaVinci.Database
{
    public class RoutineTestStepEntity : ICloneable
    {
        #region Reference Constants
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const string RoutineTestId_Reference = "RoutineTestEntity.EntityId";

        #endregion

        #region Max Length Constants
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int TareName_Max_Length = 32;

        #endregion

        #region Attributes
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int64> _EntityId;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Int64 _RoutineTestId;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Int64 _SortOrder;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private DateTime _CreatedAt;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Int32 _StepType;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Decimal> _NominalWeight;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int32> _NominalWeightUnit;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int32> _WeightClass;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Decimal> _WarnLimit;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int32> _WarnLimitUnit;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Decimal> _ErrorLimit;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int32> _ErrorLimitUnit;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private string _TareName;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Decimal> _TareWeight;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int32> _TareWeightUnit;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int32> _NominalWeightPrecision;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int32> _WarnLimitPrecision;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int32> _ErrorLimitPrecision;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int32> _TareWeightPrecision;

        #endregion

        #region Properties
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int64> EntityId
        {
            get { return _EntityId; }
            internal set{ _EntityId = value; }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Int64 RoutineTestId
        {
            get { return _RoutineTestId; }
            set{ _RoutineTestId = value; }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Int64 SortOrder
        {
            get { return _SortOrder; }
            set{ _SortOrder = value; }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public DateTime CreatedAt
        {
            get { return _CreatedAt; }
            set{ _CreatedAt = value; }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Int32 StepType
        {
            get { return _StepType; }
            set{ _StepType = value; }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Decimal> NominalWeight
        {
            get { return _NominalWeight; }
            set{ _NominalWeight = value; }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int32> NominalWeightUnit
        {
            get { return _NominalWeightUnit; }
            set{ _NominalWeightUnit = value; }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int32> WeightClass
        {
            get { return _WeightClass; }
            set{ _WeightClass = value; }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Decimal> WarnLimit
        {
            get { return _WarnLimit; }
            set{ _WarnLimit = value; }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int32> WarnLimitUnit
        {
            get { return _WarnLimitUnit; }
            set{ _WarnLimitUnit = value; }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Decimal> ErrorLimit
        {
            get { return _ErrorLimit; }
            set{ _ErrorLimit = value; }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int32> ErrorLimitUnit
        {
            get { return _ErrorLimitUnit; }
            set{ _ErrorLimitUnit = value; }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public string TareName
        {
            get { return _TareName; }
            set{
                if( value != null && value.Length > TareName_Max_Length)
                {
                    throw new ArgumentException("Max length for TareName is 32");
                }
                _TareName = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Decimal> TareWeight
        {
            get { return _TareWeight; }
            set{ _TareWeight = value; }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int32> TareWeightUnit
        {
            get { return _TareWeightUnit; }
            set{ _TareWeightUnit = value; }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int32> NominalWeightPrecision
        {
            get { return _NominalWeightPrecision; }
            set{ _NominalWeightPrecision = value; }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int32> WarnLimitPrecision
        {
            get { return _WarnLimitPrecision; }
            set{ _WarnLimitPrecision = value; }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int32> ErrorLimitPrecision
        {
            get { return _ErrorLimitPrecision; }
            set{ _ErrorLimitPrecision = value; }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int32> TareWeightPrecision
        {
            get { return _TareWeightPrecision; }
            set{ _TareWeightPrecision = value; }
        }


		#endregion
        #region Clone
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public object Clone()
        {
            return new RoutineTestStepEntity
            {
                RoutineTestId = RoutineTestId, 
                SortOrder = SortOrder, 
                CreatedAt = CreatedAt, 
                StepType = StepType, 
                NominalWeight = NominalWeight, 
                NominalWeightUnit = NominalWeightUnit, 
                WeightClass = this.WeightClass,
                WarnLimit = WarnLimit,
                WarnLimitUnit = WarnLimitUnit, 
                ErrorLimit = ErrorLimit, 
                ErrorLimitUnit = ErrorLimitUnit, 
                TareName = TareName, 
                TareWeight = TareWeight, 
                TareWeightUnit = TareWeightUnit, 
                NominalWeightPrecision = NominalWeightPrecision, 
                WarnLimitPrecision = WarnLimitPrecision, 
                ErrorLimitPrecision = ErrorLimitPrecision, 
                TareWeightPrecision = TareWeightPrecision, 
                
            };
        }

        #endregion

        #region Properties
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public bool IsNew
        {
            get
            {
                return !this.EntityId.HasValue;
            }
        }

        #endregion


        public RoutineTestStepEntity()
        {
            this.CreatedAt = DateTime.UtcNow;
            
        }
    }

}
