namespace PRIRONOR.DaVinci.Database
{
    using PRIRONOR.Spectra.Base;
    using PRIRONOR.Spectra.Database;

    using System;

    /// <summary>
    /// ToleranceProfileEntity Entity Class
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
    public class ToleranceProfileEntity
        : ICloneable
    {
        #region ---[ Static ]--------------------------------------------------

       [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
       public const string CalibrationId_Reference = "CalibrationEntity.EntityId";

       [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
       public const Int32 Name_Max_Length = 32;
       [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
       public const Int32 IndicatorText_Max_Length = 32;
       [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
       public const Int32 MW_CertificateId_Max_Length = 32;
        #endregion

        #region ---[ Private Vars ]-------------------------------------------

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Int64? _EntityId;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Int64? _CalibrationId;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Int64 _SortOrder;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private DateTime _CreatedAt;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private String _Name;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Guid? _ExternalId;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Guid? _ModificationId;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Int32? _IndicatorColor;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private String _IndicatorText;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Int32 _AllowedUnits;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Boolean _IsDefault;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Boolean _IsExternalModified;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Boolean _IsGWPTest;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Int32 _EnvironmentMode;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Int32 _WeighingMode;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Int32 _ValueReleaseMode;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Int32 _Readability;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Boolean _ZeroDriftCompensation;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Int32 _MW_Type;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private String _MW_CertificateId;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Decimal? _MW_WeighingTolerance;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Int32? _MW_WeighingTolerancePrecision;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Decimal? _MW_SafetyFactor;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Int32? _MW_SafetyFactorPrecision;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Decimal? _MW_ExpansionFactor;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Decimal? _MW_TareWeight1;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Int32? _MW_TareWeightPrecision1;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Int32? _MW_TareWeightUnit1;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Decimal? _MW_SmallestNetWeight1;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Int32? _MW_SmallestNetWeightPrecision1;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Int32? _MW_SmallestNetWeightUnit1;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Decimal? _MW_TareWeight2;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Int32? _MW_TareWeightPrecision2;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Int32? _MW_TareWeightUnit2;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Decimal? _MW_SmallestNetWeight2;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Int32? _MW_SmallestNetWeightPrecision2;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Int32? _MW_SmallestNetWeightUnit2;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Decimal? _MW_TareWeight3;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Int32? _MW_TareWeightPrecision3;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Int32? _MW_TareWeightUnit3;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Decimal? _MW_SmallestNetWeight3;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Int32? _MW_SmallestNetWeightPrecision3;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Int32? _MW_SmallestNetWeightUnit3;
        #endregion

        #region ---[ Properties ]---------------------------------------------

        /// <summary>
        /// Entity unique ID
        /// </summary>
       [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
       public Int64? EntityId
       {
          get { return _EntityId; }
          internal set { _EntityId = value; }
       }

       [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Int64? CalibrationId
        {
            get { return _CalibrationId; }
            set { _CalibrationId = value; }
        }

       [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Int64 SortOrder
        {
            get { return _SortOrder; }
            set { _SortOrder = value; }
        }

       [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public DateTime CreatedAt
        {
            get { return _CreatedAt; }
            set { _CreatedAt = value; }
        }

       [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public String Name
        {
            get { return _Name; }
            set
            {
                if (value != null && value.Length > 32)
                    throw new ArgumentException("Max length for Name is 32");
                _Name = value;
            }
        }

       [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Guid? ExternalId
        {
            get { return _ExternalId; }
            set { _ExternalId = value; }
        }

       [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Guid? ModificationId
        {
            get { return _ModificationId; }
            set { _ModificationId = value; }
        }

       [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Int32? IndicatorColor
        {
            get { return _IndicatorColor; }
            set { _IndicatorColor = value; }
        }

       [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public String IndicatorText
        {
            get { return _IndicatorText; }
            set
            {
                if (value != null && value.Length > 32)
                    throw new ArgumentException("Max length for IndicatorText is 32");
                _IndicatorText = value;
            }
        }

       [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Int32 AllowedUnits
        {
            get { return _AllowedUnits; }
            set { _AllowedUnits = value; }
        }

       [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Boolean IsDefault
        {
            get { return _IsDefault; }
            set { _IsDefault = value; }
        }

       [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Boolean IsExternalModified
        {
            get { return _IsExternalModified; }
            set { _IsExternalModified = value; }
        }

       [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Boolean IsGWPTest
        {
            get { return _IsGWPTest; }
            set { _IsGWPTest = value; }
        }

       [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Int32 EnvironmentMode
        {
            get { return _EnvironmentMode; }
            set { _EnvironmentMode = value; }
        }

       [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Int32 WeighingMode
        {
            get { return _WeighingMode; }
            set { _WeighingMode = value; }
        }

       [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Int32 ValueReleaseMode
        {
            get { return _ValueReleaseMode; }
            set { _ValueReleaseMode = value; }
        }

       [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Int32 Readability
        {
            get { return _Readability; }
            set { _Readability = value; }
        }

       [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Boolean ZeroDriftCompensation
        {
            get { return _ZeroDriftCompensation; }
            set { _ZeroDriftCompensation = value; }
        }

       [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Int32 MW_Type
        {
            get { return _MW_Type; }
            set { _MW_Type = value; }
        }

       [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public String MW_CertificateId
        {
            get { return _MW_CertificateId; }
            set
            {
                if (value != null && value.Length > 32)
                    throw new ArgumentException("Max length for MW_CertificateId is 32");
                _MW_CertificateId = value;
            }
        }

       [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Decimal? MW_WeighingTolerance
        {
            get { return _MW_WeighingTolerance; }
            set { _MW_WeighingTolerance = value; }
        }

       [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Int32? MW_WeighingTolerancePrecision
        {
            get { return _MW_WeighingTolerancePrecision; }
            set { _MW_WeighingTolerancePrecision = value; }
        }

       [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Decimal? MW_SafetyFactor
        {
            get { return _MW_SafetyFactor; }
            set { _MW_SafetyFactor = value; }
        }

       [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Int32? MW_SafetyFactorPrecision
        {
            get { return _MW_SafetyFactorPrecision; }
            set { _MW_SafetyFactorPrecision = value; }
        }

       [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Decimal? MW_ExpansionFactor
        {
            get { return _MW_ExpansionFactor; }
            set { _MW_ExpansionFactor = value; }
        }

       [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Decimal? MW_TareWeight1
        {
            get { return _MW_TareWeight1; }
            set { _MW_TareWeight1 = value; }
        }

       [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Int32? MW_TareWeightPrecision1
        {
            get { return _MW_TareWeightPrecision1; }
            set { _MW_TareWeightPrecision1 = value; }
        }

       [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Int32? MW_TareWeightUnit1
        {
            get { return _MW_TareWeightUnit1; }
            set { _MW_TareWeightUnit1 = value; }
        }

       [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Decimal? MW_SmallestNetWeight1
        {
            get { return _MW_SmallestNetWeight1; }
            set { _MW_SmallestNetWeight1 = value; }
        }

       [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Int32? MW_SmallestNetWeightPrecision1
        {
            get { return _MW_SmallestNetWeightPrecision1; }
            set { _MW_SmallestNetWeightPrecision1 = value; }
        }

       [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Int32? MW_SmallestNetWeightUnit1
        {
            get { return _MW_SmallestNetWeightUnit1; }
            set { _MW_SmallestNetWeightUnit1 = value; }
        }

       [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Decimal? MW_TareWeight2
        {
            get { return _MW_TareWeight2; }
            set { _MW_TareWeight2 = value; }
        }

       [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Int32? MW_TareWeightPrecision2
        {
            get { return _MW_TareWeightPrecision2; }
            set { _MW_TareWeightPrecision2 = value; }
        }

       [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Int32? MW_TareWeightUnit2
        {
            get { return _MW_TareWeightUnit2; }
            set { _MW_TareWeightUnit2 = value; }
        }

       [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Decimal? MW_SmallestNetWeight2
        {
            get { return _MW_SmallestNetWeight2; }
            set { _MW_SmallestNetWeight2 = value; }
        }

       [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Int32? MW_SmallestNetWeightPrecision2
        {
            get { return _MW_SmallestNetWeightPrecision2; }
            set { _MW_SmallestNetWeightPrecision2 = value; }
        }

       [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Int32? MW_SmallestNetWeightUnit2
        {
            get { return _MW_SmallestNetWeightUnit2; }
            set { _MW_SmallestNetWeightUnit2 = value; }
        }

       [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Decimal? MW_TareWeight3
        {
            get { return _MW_TareWeight3; }
            set { _MW_TareWeight3 = value; }
        }

       [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Int32? MW_TareWeightPrecision3
        {
            get { return _MW_TareWeightPrecision3; }
            set { _MW_TareWeightPrecision3 = value; }
        }

       [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Int32? MW_TareWeightUnit3
        {
            get { return _MW_TareWeightUnit3; }
            set { _MW_TareWeightUnit3 = value; }
        }

       [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Decimal? MW_SmallestNetWeight3
        {
            get { return _MW_SmallestNetWeight3; }
            set { _MW_SmallestNetWeight3 = value; }
        }

       [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Int32? MW_SmallestNetWeightPrecision3
        {
            get { return _MW_SmallestNetWeightPrecision3; }
            set { _MW_SmallestNetWeightPrecision3 = value; }
        }

       [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Int32? MW_SmallestNetWeightUnit3
        {
            get { return _MW_SmallestNetWeightUnit3; }
            set { _MW_SmallestNetWeightUnit3 = value; }
        }

        #endregion

        #region ---[ Clone ]--------------------------------------------------

       [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
       public Object Clone()
       {
           return new ToleranceProfileEntity()
           {
           CalibrationId = CalibrationId,
           SortOrder = SortOrder,
           CreatedAt = CreatedAt,
           Name = Name,
           ExternalId = ExternalId,
           ModificationId = ModificationId,
           IndicatorColor = IndicatorColor,
           IndicatorText = IndicatorText,
           AllowedUnits = AllowedUnits,
           IsDefault = IsDefault,
           IsExternalModified = IsExternalModified,
           IsGWPTest = IsGWPTest,
           EnvironmentMode = EnvironmentMode,
           WeighingMode = WeighingMode,
           ValueReleaseMode = ValueReleaseMode,
           Readability = Readability,
           ZeroDriftCompensation = ZeroDriftCompensation,
           MW_Type = MW_Type,
           MW_CertificateId = MW_CertificateId,
           MW_WeighingTolerance = MW_WeighingTolerance,
           MW_WeighingTolerancePrecision = MW_WeighingTolerancePrecision,
           MW_SafetyFactor = MW_SafetyFactor,
           MW_SafetyFactorPrecision = MW_SafetyFactorPrecision,
           MW_ExpansionFactor = MW_ExpansionFactor,
           MW_TareWeight1 = MW_TareWeight1,
           MW_TareWeightPrecision1 = MW_TareWeightPrecision1,
           MW_TareWeightUnit1 = MW_TareWeightUnit1,
           MW_SmallestNetWeight1 = MW_SmallestNetWeight1,
           MW_SmallestNetWeightPrecision1 = MW_SmallestNetWeightPrecision1,
           MW_SmallestNetWeightUnit1 = MW_SmallestNetWeightUnit1,
           MW_TareWeight2 = MW_TareWeight2,
           MW_TareWeightPrecision2 = MW_TareWeightPrecision2,
           MW_TareWeightUnit2 = MW_TareWeightUnit2,
           MW_SmallestNetWeight2 = MW_SmallestNetWeight2,
           MW_SmallestNetWeightPrecision2 = MW_SmallestNetWeightPrecision2,
           MW_SmallestNetWeightUnit2 = MW_SmallestNetWeightUnit2,
           MW_TareWeight3 = MW_TareWeight3,
           MW_TareWeightPrecision3 = MW_TareWeightPrecision3,
           MW_TareWeightUnit3 = MW_TareWeightUnit3,
           MW_SmallestNetWeight3 = MW_SmallestNetWeight3,
           MW_SmallestNetWeightPrecision3 = MW_SmallestNetWeightPrecision3,
           MW_SmallestNetWeightUnit3 = MW_SmallestNetWeightUnit3,
           };
       } 
        #endregion

        #region ---[ Methods ]------------------------------------------------

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Boolean IsNew
        {
            get { return !EntityId.HasValue; }
        }

        /// <summary>
        /// ToleranceProfileEntity Constructor
        /// </summary>
        public ToleranceProfileEntity()
        {
            CreatedAt = DateTime.UtcNow;
        }
        #endregion
    }
}
