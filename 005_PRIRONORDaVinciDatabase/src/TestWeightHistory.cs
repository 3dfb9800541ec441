#pragma warning disable 1591
namespace PRIRONOR.DaVinci.Database
{
	using System;
	using Base;
	using Spectra.Database;

	public class TestWeightHistory : ICloneable
	{
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int Name_Max_Length = 32;

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int WeightId_Max_Length = 32;

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int WeightSetId_Max_Length = 32;

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int CertificateId_Max_Length = 32;

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int DosingHeadId_Max_Length = 32;

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int DosingHeadType_Max_Length = 32;

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<long> _EntityId;

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private long _OriginalId;

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private long _OriginalRevision;

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private DateTime _CreatedAt;

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private string _Name;

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private int _WeightClass;

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private decimal _NominalWeight;

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private int _NominalWeightUnit;

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<decimal> _ActualWeight;

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<int> _ActualWeightUnit;

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private string _WeightId;

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private string _WeightSetId;

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private string _CertificateId;

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<DateTime> _CertificateDate;

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<DateTime> _NextCalibrationDate;

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Guid> _ExternalId;

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Guid> _ModificationId;

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<int> _NominalWeightPrecision;

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<int> _ActualWeightPrecision;

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private string _DosingHeadId;

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private string _DosingHeadType;

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<bool> _IsCombinedWeight;

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<long> EntityId
        {
            get { return _EntityId; }
            internal set { _EntityId = value; }
        }

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public long OriginalId
        {
            get { return _OriginalId; }
            set { _OriginalId = value; }
        }

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public long OriginalRevision
        {
            get { return _OriginalRevision; }
            set { _OriginalRevision = value; }
        }

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public DateTime CreatedAt
        {
            get { return _CreatedAt; }
            set { _CreatedAt = value; }
        }

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public string Name
        {
            get { return _Name; }
            set
            {
                if (value != null && value.Length > 32)
                {
                    throw new ArgumentException("Max length for Name is 32");
                }
                _Name = value;
            }
        }

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int WeightClass
        {
            get { return _WeightClass; }
            set { _WeightClass = value; }
        }

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public decimal NominalWeight
        {
            get { return _NominalWeight; }
            set { _NominalWeight = value; }
        }

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int NominalWeightUnit
        {
            get { return _NominalWeightUnit; }
            set { _NominalWeightUnit = value; }
        }

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<decimal> ActualWeight
        {
            get { return _ActualWeight; }
            set { _ActualWeight = value; }
        }

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<int> ActualWeightUnit
        {
            get { return _ActualWeightUnit; }
            set { _ActualWeightUnit = value; }
        }

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public string WeightId
        {
            get { return _WeightId; }
            set
            {
                if (value != null && value.Length > 32)
                {
                    throw new ArgumentException("Max length for WeightId is 32");
                }
                _WeightId = value;
            }
        }

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public string WeightSetId
        {
            get { return _WeightSetId; }
            set
            {
                if (value != null && value.Length > 32)
                {
                    throw new ArgumentException("Max length for WeightSetId is 32");
                }
                _WeightSetId = value;
            }
        }

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public string CertificateId
        {
            get { return _CertificateId; }
            set
            {
                if (value != null && value.Length > 32)
                {
                    throw new ArgumentException("Max length for CertificateId is 32");
                }
                _CertificateId = value;
            }
        }

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<DateTime> CertificateDate
        {
            get { return _CertificateDate; }
            set { _CertificateDate = value; }
        }

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<DateTime> NextCalibrationDate
        {
            get { return _NextCalibrationDate; }
            set { _NextCalibrationDate = value; }
        }

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Guid> ExternalId
        {
            get { return _ExternalId; }
            set { _ExternalId = value; }
        }

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Guid> ModificationId
        {
            get { return _ModificationId; }
            set { _ModificationId = value; }
        }

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<int> NominalWeightPrecision
        {
            get { return _NominalWeightPrecision; }
            set { _NominalWeightPrecision = value; }
        }

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<int> ActualWeightPrecision
        {
            get { return _ActualWeightPrecision; }
            set { _ActualWeightPrecision = value; }
        }

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public string DosingHeadId
        {
            get { return _DosingHeadId; }
            set
            {
                if (value != null && value.Length > 32)
                {
                    throw new ArgumentException("Max length for DosingHeadId is 32");
                }
                _DosingHeadId = value;
            }
        }

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public string DosingHeadType
        {
            get { return _DosingHeadType; }
            set
            {
                if (value != null && value.Length > 32)
                {
                    throw new ArgumentException("Max length for DosingHeadType is 32");
                }
                _DosingHeadType = value;
            }
        }

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<bool> IsCombinedWeight
        {
            get { return _IsCombinedWeight; }
            set { _IsCombinedWeight = value; }
        }

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public object Clone()
        {
            return new TestWeightHistory
      			   {
								OriginalId = this.OriginalId,
								OriginalRevision = this.OriginalRevision,
								CreatedAt = this.CreatedAt,
								Name = this.Name,
								WeightClass = this.WeightClass,
								NominalWeight = this.NominalWeight,
								NominalWeightUnit = this.NominalWeightUnit,
								ActualWeight = this.ActualWeight,
								ActualWeightUnit = this.ActualWeightUnit,
								WeightId = this.WeightId,
								WeightSetId = this.WeightSetId,
								CertificateId = this.CertificateId,
								CertificateDate = this.CertificateDate,
								NextCalibrationDate = this.NextCalibrationDate,
								ExternalId = this.ExternalId,
								ModificationId = this.ModificationId,
								NominalWeightPrecision = this.NominalWeightPrecision,
								ActualWeightPrecision = this.ActualWeightPrecision,
								DosingHeadId = this.DosingHeadId,
								DosingHeadType = this.DosingHeadType,
								IsCombinedWeight = this.IsCombinedWeight,
							};
        }

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public bool IsNew
        {
            get
            {
                return EntityId.HasValue == false;
            }
        }

		public TestWeightHistory()
		{
			this.ExternalId = Guid.NewGuid();
			this.ModificationId = Guid.NewGuid();
		}
    }
}

#pragma warning restore 1591
