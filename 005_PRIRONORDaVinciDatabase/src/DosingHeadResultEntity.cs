#region Using ...
using System;
using Spe = PRIRONOR.Spectra.BaseFramework;
using DaV = PRIRONOR.DaVinci.Base;
using PRIRONOR.Spectra.Database;

#endregion

namespace PRIRONOR.DaVinci.Database
{
#region [ DosingHeadResultEntity ] 
    public  class DosingHeadResultEntity : ICloneable
    #region Class Code
    {
        #region Constructors

        #endregion

        #region Constants

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const string TaskId_Reference = "TaskEntity.EntityId";
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const string ItemId_Reference = "ItemEntity.EntityId";
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const string ResultId_Reference = "ResultEntity.EntityId";
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int SubstanceName_Max_Length = 32;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int LotId_Max_Length = 32;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int Id1Name_Max_Length = 32;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int Id1Value_Max_Length = 32;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int Id2Name_Max_Length = 32;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int Id2Value_Max_Length = 32;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int Id3Name_Max_Length = 32;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int Id3Value_Max_Length = 32;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int HeadType_Max_Length = 32;
        #endregion

        #region Members
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int64> _EntityId;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private DateTime _CreatedAt;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Int64 _TaskId;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Int64 _ItemId;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Int64 _ResultId;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private String _SubstanceName;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private String _LotId;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<DateTime> _HeadFillingDate;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<DateTime> _ExpiryDate;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private String _Id1Name;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private String _Id1Value;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private String _Id2Name;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private String _Id2Value;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private String _Id3Name;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private String _Id3Value;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Decimal> _MolarMass;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Decimal> _Purity;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Decimal> _Density;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Byte[] _HeadId;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private String _HeadType;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Boolean _IsLiquidHead;
        #endregion

        #region Properties
                [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int64> EntityId
        {
            get { return _EntityId; }
            internal set
            {
                _EntityId = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public DateTime CreatedAt
        {
            get { return _CreatedAt; }
            set
            {
                _CreatedAt = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Int64 TaskId
        {
            get { return _TaskId; }
            set
            {
                _TaskId = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Int64 ItemId
        {
            get { return _ItemId; }
            set
            {
                _ItemId = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Int64 ResultId
        {
            get { return _ResultId; }
            set
            {
                _ResultId = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public String SubstanceName
        {
            get { return _SubstanceName; }
            set
            {
                if (value != null && value.Length > 32)
                {
                    throw new ArgumentException("Max length for SubstanceName is 32");
                }
                _SubstanceName = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public String LotId
        {
            get { return _LotId; }
            set
            {
                if (value != null && value.Length > 32)
                {
                    throw new ArgumentException("Max length for LotId is 32");
                }
                _LotId = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<DateTime> HeadFillingDate
        {
            get { return _HeadFillingDate; }
            set
            {
                _HeadFillingDate = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<DateTime> ExpiryDate
        {
            get { return _ExpiryDate; }
            set
            {
                _ExpiryDate = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public String Id1Name
        {
            get { return _Id1Name; }
            set
            {
                if (value != null && value.Length > 32)
                {
                    throw new ArgumentException("Max length for Id1Name is 32");
                }
                _Id1Name = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public String Id1Value
        {
            get { return _Id1Value; }
            set
            {
                if (value != null && value.Length > 32)
                {
                    throw new ArgumentException("Max length for Id1Value is 32");
                }
                _Id1Value = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public String Id2Name
        {
            get { return _Id2Name; }
            set
            {
                if (value != null && value.Length > 32)
                {
                    throw new ArgumentException("Max length for Id2Name is 32");
                }
                _Id2Name = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public String Id2Value
        {
            get { return _Id2Value; }
            set
            {
                if (value != null && value.Length > 32)
                {
                    throw new ArgumentException("Max length for Id2Value is 32");
                }
                _Id2Value = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public String Id3Name
        {
            get { return _Id3Name; }
            set
            {
                if (value != null && value.Length > 32)
                {
                    throw new ArgumentException("Max length for Id3Name is 32");
                }
                _Id3Name = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public String Id3Value
        {
            get { return _Id3Value; }
            set
            {
                if (value != null && value.Length > 32)
                {
                    throw new ArgumentException("Max length for Id3Value is 32");
                }
                _Id3Value = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Decimal> MolarMass
        {
            get { return _MolarMass; }
            set
            {
                _MolarMass = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Decimal> Purity
        {
            get { return _Purity; }
            set
            {
                _Purity = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Decimal> Density
        {
            get { return _Density; }
            set
            {
                _Density = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Byte[] HeadId
        {
            get { return _HeadId; }
            set
            {
                _HeadId = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public String HeadType
        {
            get { return _HeadType; }
            set
            {
                if (value != null && value.Length > 32)
                {
                    throw new ArgumentException("Max length for HeadType is 32");
                }
                _HeadType = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Boolean IsLiquidHead
        {
            get { return _IsLiquidHead; }
            set
            {
                _IsLiquidHead = value;
            }
        }
        #endregion

        #region Methods
    [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Object Clone()
        {
            return new DosingHeadResultEntity()
            {
                CreatedAt = CreatedAt,
                TaskId = TaskId,
                ItemId = ItemId,
                ResultId = ResultId,
                SubstanceName = SubstanceName,
                LotId = LotId,
                HeadFillingDate = HeadFillingDate,
                ExpiryDate = ExpiryDate,
                Id1Name = Id1Name,
                Id1Value = Id1Value,
                Id2Name = Id2Name,
                Id2Value = Id2Value,
                Id3Name = Id3Name,
                Id3Value = Id3Value,
                MolarMass = MolarMass,
                Purity = Purity,
                Density = Density,
                HeadId = HeadId,
                HeadType = HeadType,
                IsLiquidHead = IsLiquidHead,
            };
        }
    
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public bool IsNew
        {
            get
            {
               
                if (_EntityId.HasValue == false)
                    return true;

                return false;
            }
        }

        #endregion
    }
    #endregion
#endregion
}
