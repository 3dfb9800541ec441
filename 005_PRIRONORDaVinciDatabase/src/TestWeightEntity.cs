using System;

namespace PRIRONOR.DaVinci.Database
{
    /// <summary>
    /// Row of the "TestWeightEntity" table.
    /// </summary>
    public class TestWeightEntity : ICloneable
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public long? EntityId { get; internal set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public long SortOrder { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public DateTime CreatedAt { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public string Name { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int WeightClass { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public decimal NominalWeight { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int NominalWeightUnit { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public decimal? ActualWeight { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int? ActualWeightUnit { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public string WeightId { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public string WeightSetId { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public string CertificateId { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public DateTime? CertificateDate { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public DateTime? NextCalibrationDate { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int Revision { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Guid? ExternalId { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Guid? ModificationId { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int? NominalWeightPrecision { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int? ActualWeightPrecision { get; set; }

        /// <summary>
        ///  Returns true if business object has a null EntityId
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public bool IsNew { get { return this.EntityId == null; } }

        /// <summary>
        /// Copy without EntityId, so saving it adds a new record.
        /// </summary>
        public object Clone()
        {
            return new TestWeightEntity()
            {
                SortOrder = SortOrder,
                CreatedAt = CreatedAt,
                Name = Name,
                WeightClass = WeightClass,
                NominalWeight = NominalWeight,
                NominalWeightUnit = NominalWeightUnit,
                ActualWeight = ActualWeight,
                ActualWeightUnit = ActualWeightUnit,
                WeightId = WeightId,
                WeightSetId = WeightSetId,
                CertificateId = CertificateId,
                CertificateDate = CertificateDate,
                NextCalibrationDate = NextCalibrationDate,
                Revision = Revision,
                ExternalId = ExternalId,
                ModificationId = ModificationId,
                NominalWeightPrecision = NominalWeightPrecision,
                ActualWeightPrecision = ActualWeightPrecision,
            };
        }
    }
}
