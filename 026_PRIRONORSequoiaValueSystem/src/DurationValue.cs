using System;
using System.Linq;
using PRIRONOR.Sequoia.Validation;
using System.Runtime.Serialization;

namespace PRIRONOR.Sequoia.ValueSystem
{
    /// <summary>
    /// PhysicalValue for <see cref="Duration_Unit"/>
    /// </summary>
    [DataContract]
    [Serializable]
    public class DurationValue : PhysicalValue<Duration_Unit>
    {
        #region Properties
        /// <summary>
        /// Gets the maximum precision.
        /// </summary>
        public static new int MaximumPrecision
        {
            // Durations allow one more decimal place than the common limit, that is 15 instead of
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
            get { return DurationValue.MaximumPrecision; }
        }

        #endregion
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DurationValue"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="unit">The unit.</param>
        /// <param name="precision">The precision.</param>
        public DurationValue(decimal value, Duration_Unit unit, int precision)
            : base(value, unit, precision)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DurationValue"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="unitAbbreviation">The unit abbreviation.</param>
        /// <param name="precision">The precision.</param>
        public DurationValue(decimal value, string unitAbbreviation, int precision)
            : base(value, unitAbbreviation, precision)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DurationValue"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="unitAbbreviation">The unit abbreviation.</param>
        /// <param name="precision">The precision.</param>
        /// <param name="readability">The readability.</param>
        public DurationValue(decimal value, string unitAbbreviation, int precision, decimal? readability)
            : base(value, unitAbbreviation, precision, readability)
        {
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="DurationValue"/> class from  being created. Needed for Json.Net.
        /// </summary>
        private DurationValue()
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// Query whether this <see cref="DurationValue"/> can be converted to another unit of
        /// this <see cref="Duration_Unit"/>.
        /// </summary>
        /// <param name="targetUnit">The target unit.</param>
        /// <returns></returns>
        public override bool CanConvert(Duration_Unit targetUnit)
        {
            // Conversion needs factors on both sides, so neither the source nor the target may be
            // Custom.
            return this.IsPredefinedUnit() && (targetUnit != Duration_Unit.Custom);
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
            // An unrecognized target symbol parses to Custom and therefore reports false rather
            // than throwing.
            return this.IsPredefinedUnit() && this.UnitCategoryDefinition.ParseUnit(targetUnitAbbreviation) != Duration_Unit.Custom;
        }

        /// <summary>
        /// Single enumeration values are blending out their unit specification. Thus some
        /// operations like converting are not defined anymore.
        /// </summary>
        /// <returns>Returns <see langword="false"/>, if the <see cref="Enum"/> value is a single value, like 'Kilogram'</returns>
        public override bool IsPredefinedUnit()
        {
            return this.Unit != Duration_Unit.Custom;
        }

        internal override UnitCategoryDefinition<Duration_Unit> LoadUnitCategoryDefinition()
        {
            // The cast requires the factory to return the Duration_Unit definition for
            // UnitCategory.Duration.
            return (UnitCategoryDefinition<Duration_Unit>)UnitCategoryFactory.GetUnitCategoryDefinition(UnitCategory.Duration);
        }

        /// <summary>
        /// <see cref="IPhysicalValue.NewConcreteInstance"/>.
        /// </summary>
        public override IPhysicalValue NewConcreteInstance(decimal value, string unitAbbreviation, int precision, decimal? readability)
        {
            return new DurationValue(value, unitAbbreviation, precision, readability);
        }

        /// <summary>
        /// Converts the specified value and applies the <see cref="DurationValue.Precision" />.
        /// </summary>
        /// <param name="targetUnitDefinition">The target unit definition.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentException">Thrown if the value can not be converted to <paramref name="targetUnitDefinition"/>.</exception>
        protected override decimal ConvertValue(IUnitDefinition<Duration_Unit> targetUnitDefinition)
        {
            // This validation runs first so that Custom on either side fails here, before the
            // nullable factors below are read.
            this.ValidateCanConvert(targetUnitDefinition.UnitAbbreviation);

            IUnitDefinition<Duration_Unit> unitDefinition = this.UnitDefinition;

            decimal result;
            if (unitDefinition.Unit.Equals(targetUnitDefinition.Unit))
            {
                // Converting to the same unit skips the arithmetic, so no rounding from
                // multiplying and dividing is added.
                result = this.Value;
            }
            else
            {
                // The value is first multiplied into the reference unit. For example, 2 min with a
                // factor of 60 gives 120 in the reference unit, assuming seconds is the reference.
                decimal valueInReference = decimal.Multiply(this.Value, unitDefinition.ConversionFactorToReference);

                // Multiplying before dividing keeps exact ratios such as 1/60 from being rounded
                // early. Null factors throw InvalidOperationException from .Value, a zero
                // denominator throws DivideByZeroException, and a very large product throws
                // OverflowException.
                result = decimal.Divide(
                    decimal.Multiply(
                        valueInReference,
                        // Have value in reference unit
                        targetUnitDefinition.ConversionNumeratorFromReference.Value),
                    // convert from reference unit to requested unit
                    targetUnitDefinition.ConversionDenominatorFromReference.Value);

            }
            // The result is not rounded here; it keeps the full decimal scale produced by the
            // division.
            return result;
        }

        #endregion
    }
}
