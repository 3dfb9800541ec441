using System;
using System.Linq;
using PRIRONOR.Sequoia.Validation;
using System.Runtime.Serialization;


namespace PRIRONOR.Sequoia.ValueSystem
{
    /// <summary>
    /// PhysicalValue for <see cref="DensityUnit"/>
    /// </summary>
    [DataContract]
    public class DensityValue : PhysicalValue<DensityUnit>
    {
        #region Properties
        /// <summary>
        /// Gets the maximum precision.
        /// </summary>
        public static new int MaximumPrecision
        {
            // Density values share the common precision limit of 14 decimal places.
            get { return PhysicalValue.MAX_PRECISION; }
        }

        /// <summary>
        /// Gets the maximum precision.
        /// </summary>
        protected override int MaxPrecision
        {
            get { return DensityValue.MaximumPrecision; }
        }

        #endregion
        #region Constructors


        /// <summary>
        /// Initializes a new instance of the <see cref="DensityValue"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="unit">the unit.</param>
        /// <param name="precision">The precision.</param>
        public DensityValue(decimal value, DensityUnit unit, int precision)
            : base(value, unit, precision)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DensityValue"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="unitAbbreviation">The unit abbreviation.</param>
        /// <param name="precision">The precision.</param>
        public DensityValue(decimal value, string unitAbbreviation, int precision)
            : base(value, unitAbbreviation, precision)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DensityValue"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="unitAbbreviation">The unit abbreviation.</param>
        /// <param name="precision">The precision.</param>
        /// <param name="readability">The readability.</param>
        public DensityValue(decimal value, string unitAbbreviation, int precision, decimal? readability)
            : base(value, unitAbbreviation, precision, readability)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DensityValue"/> class.
        /// </summary>
        /// <param name="currentValue">The current value.</param>
        /// <param name="unit">Unit to convert to.</param>
        /// <param name="precision">The precision.</param>
        /// <param name="readability">The readability.</param>
        public DensityValue(decimal currentValue, DensityUnit unit, int precision, decimal? readability)
            : base(currentValue, unit, precision, readability)
        {
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="DensityValue"/> class from  being created. Needed for Json.Net.
        /// </summary>
        private DensityValue()
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// Query whether this <see cref="DensityValue"/> can be converted to another unit of
        /// this <see cref="DensityUnit"/>.
        /// </summary>
        /// <param name="targetUnit">Unit to convert to.</param>
        /// <returns></returns>
        public override bool CanConvert(DensityUnit targetUnit)
        {
            // Both ends must be predefined, because Custom has no conversion factor to or from the
            // reference unit.
            return this.IsPredefinedUnit() && (targetUnit != DensityUnit.Custom);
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
            // The target symbol is parsed through the category definition; unknown symbols parse
            // to Custom, which makes them not convertible instead of raising an error.
            return
                this.IsPredefinedUnit()
                && this.UnitCategoryDefinition.ParseUnit(targetUnitAbbreviation) != DensityUnit.Custom;

        }

        /// <summary>
        /// Single enumeration values are blending out their unit specification. Thus some
        /// operations like converting are not defined anymore.
        /// </summary>
        /// <returns>Returns <see langword="false"/>, if the <see cref="Enum"/> value is a single value, like 'Kilogram'</returns>
        public override bool IsPredefinedUnit()
        {
            // Custom is the only unit without a known conversion.
            return this.Unit != DensityUnit.Custom;
        }

        internal override UnitCategoryDefinition<DensityUnit> LoadUnitCategoryDefinition()
        {
            // The cast requires the factory to return the DensityUnit definition for
            // UnitCategory.Density.
            return (UnitCategoryDefinition<DensityUnit>)UnitCategoryFactory.GetUnitCategoryDefinition(UnitCategory.Density);
        }

        public override IPhysicalValue NewConcreteInstance(decimal value, string unitAbbreviation, int precision, decimal? readability)
        {
            // The new instance uses the symbol constructor, so the symbol is parsed again and an
            // unknown symbol becomes Custom.
            return new DensityValue(value, unitAbbreviation, precision, readability);
        }
        #endregion
    }
}
