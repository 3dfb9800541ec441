using System;
using System.Linq;
using PRIRONOR.Sequoia.Validation;
using System.Runtime.Serialization;


namespace PRIRONOR.Sequoia.ValueSystem
{
    /// <summary>
    /// PhysicalValue for <see cref="PressureUnit"/>
    /// </summary>
    [DataContract]
    public class PressureValue : PhysicalValue<PressureUnit>
    {
        #region Properties
        /// <summary>
        /// Gets the maximum precision.
        /// </summary>
        public static new int MaximumPrecision
        {
            // Pressures allow one more decimal place than the common limit, that is 15 instead of
            // 14.
            get { return PhysicalValue.MAX_PRECISION + 1; }
        }

        /// <summary>
        /// Gets the maximum precision.
        /// </summary>
        protected override int MaxPrecision
        {
            // The base class reads this virtual property, so it must stay equal to the static
            // MaximumPrecision above.
            get { return PressureValue.MaximumPrecision; }
        }

        #endregion
        #region Constructors


        /// <summary>
        /// Initializes a new instance of the <see cref="PressureValue"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="unit">The unit.</param>
        /// <param name="precision">The precision.</param>
        public PressureValue(decimal value, PressureUnit unit, int precision)
            : base(value, unit, precision)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PressureValue"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="unitAbbreviation">The unit abbreviation.</param>
        /// <param name="precision">The precision.</param>
        public PressureValue(decimal value, string unitAbbreviation, int precision)
            : base(value, unitAbbreviation, precision)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PressureValue"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="unitAbbreviation">The unit abbreviation.</param>
        /// <param name="precision">The precision.</param>
        /// <param name="readability">The readability.</param>
        public PressureValue(decimal value, string unitAbbreviation, int precision, decimal? readability)
            : base(value, unitAbbreviation, precision, readability)
        {
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="PressureValue"/> class from  being created. Needed for Json.Net.
        /// </summary>
        private PressureValue()
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// Query whether this <see cref="PressureValue"/> can be converted to another unit of
        /// this <see cref="PressureUnit"/>.
        /// </summary>
        /// <param name="targetUnit">Unit to convert to.</param>
        /// <returns></returns>
        public override bool CanConvert(PressureUnit targetUnit)
        {
            // Neither the source nor the target may be Custom, because Custom has no conversion
            // factor.
            return this.IsPredefinedUnit() && (targetUnit != PressureUnit.Custom);
        }

        /// <summary>
        /// Query whether this <c>PhysicalValue</c> can be converted to <paramref name="targetUnitAbbreviation"/>.
        /// </summary>
        /// <param name="targetUnitAbbreviation">Target unit abbreviation.</param>
        /// <returns> 
        /// <c>True</c> if value can be converted, <c>false</c> if not.
        /// </returns>
        public override bool CanConvert(string targetUnitAbbreviation)
        {
            // An unknown target symbol parses to Custom and makes this return false rather than
            // throw.
            return
                this.IsPredefinedUnit()
                && this.UnitCategoryDefinition.ParseUnit(targetUnitAbbreviation) != PressureUnit.Custom;

        }

        /// <summary>
        /// Single enumeration values are blending out their unit specification. Thus some
        /// operations like converting are not defined anymore.
        /// </summary>
        /// <returns>Returns <see langword="false"/>, if the <see cref="Enum"/> value is a single value, like 'Kilogram'</returns>
        public override bool IsPredefinedUnit()
        {
            return this.Unit != PressureUnit.Custom;
        }

        internal override UnitCategoryDefinition<PressureUnit> LoadUnitCategoryDefinition()
        {
            // The cast requires the factory to return the PressureUnit definition for
            // UnitCategory.Pressure.
            return (UnitCategoryDefinition<PressureUnit>)UnitCategoryFactory.GetUnitCategoryDefinition(UnitCategory.Pressure);
        }

        public override IPhysicalValue NewConcreteInstance(decimal value, string unitAbbreviation, int precision, decimal? readability)
        {
            // The symbol is parsed again, so an unknown symbol becomes Custom.
            return new PressureValue(value, unitAbbreviation, precision, readability);
        }
        #endregion
    }
}
