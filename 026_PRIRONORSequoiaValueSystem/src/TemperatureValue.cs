namespace PRIRONOR.Sequoia.ValueSystem
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using PRIRONOR.Sequoia.Validation;

    /// <summary>
    /// Represents a temperature value.
    /// </summary>
    [DataContract]
    [Serializable]
    public class TemperatureValue : PhysicalValue<TemperatureUnit>
    {
        #region Properties

        /// <summary>
        /// The maximum precision along all unit categories.
        /// </summary>
        /// <value>
        /// An unspecified amount of decimal places.
        /// This means more than 12 but something below 20 decimal places.
        /// </value>
        [Browsable(false)]
        public static new int MaximumPrecision
        {
            get
            {
                // Fourteen decimal places are chosen to stay within the digits a decimal can hold
                // after a temperature is scaled and shifted by an offset.
                return 14;
            }
        }

        /// <summary>
        /// Gets a value indicating the maximum precision that a physical value instance may have
        /// with respect to its appropriate unit.
        /// </summary>
        /// <value> The maximum precision. </value>
        [Browsable(false)]
        protected override int MaxPrecision
        {
            get
            {
                // This returns the limit for the runtime type, which the base class uses.
                return MaximumPrecision;
            }
        }

        #endregion Properties

        #region Contructors

        /// <summary>
        /// Initializes a new instance of the TemperatureValue class.
        /// </summary>
        /// <param name="value">
        /// The value of the physical value.
        /// </param>
        /// <param name="unit">
        /// The unit of the physical value.
        /// </param>
        /// <param name="precision">
        /// The precision in number of digits behind the decimal separator.
        /// </param>
        public TemperatureValue(decimal value, TemperatureUnit unit, int precision)
            : base(value, unit, precision)
        {
        }

        /// <summary>
        /// Initializes a new instance of the TemperatureValue class.
        /// </summary>
        /// <param name="value">
        /// The value of the physical value.
        /// </param>
        /// <param name="unitAbbreviation">
        /// The abbreviation of the unit of the physical value.
        /// </param>
        /// <param name="precision">
        /// The precision in number of digits behind the decimal separator.
        /// </param>
        public TemperatureValue(decimal value, string unitAbbreviation, int precision)
            : base(value, unitAbbreviation, precision)
        {
        }

        /// <summary>
        /// Initializes a new instance of the TemperatureValue class.
        /// </summary>
        /// <param name="value">
        /// The value of the physical value.
        /// </param>
        /// <param name="unit">
        /// The unit of the physical value.
        /// </param>
        /// <param name="precision">
        /// The precision in number of digits behind the decimal separator.
        /// </param>
        /// <param name="readability">
        /// The readability in decimal places.
        /// </param>
        public TemperatureValue(decimal value, TemperatureUnit unit, int precision, decimal? readability)
            : base(value, unit, precision, readability)
        {
        }

        /// <summary>
        /// Initializes a new instance of the TemperatureValue class.
        /// </summary>
        /// <param name="value">
        /// The value of the physical value.
        /// </param>
        /// <param name="unitAbbreviation">
        /// The abbreviation of the unit of the physical value.
        /// </param>
        /// <param name="precision">
        /// The precision in number of digits behind the decimal separator.
        /// </param>
        /// <param name="readability">
        /// The readability in decimal places.
        /// </param>
        public TemperatureValue(decimal value, string unitAbbreviation, int precision, decimal? readability)
            : base(value, unitAbbreviation, precision, readability)
        {
        }

        /// <summary>
        /// Initializes a new instance of the TemperatureValue class.
        /// </summary>
        private TemperatureValue()
        {
        }

        #endregion Contructors

        #region Methods

        /// <summary>
        /// Gets a value indicating whether this physical value instance's unit can be converted to 
        /// a target unit or not.
        /// </summary>
        /// <remarks>
        /// This method also determines whether the target unit is meaBurementably.
        /// </remarks>
        /// <returns>
        /// True if this temperature value's unit can be converted to a temperature value's
        /// target unit, False if not.
        /// </returns>
        public override bool CanConvert(TemperatureUnit targetUnit)
        {
            // Both the unit of this value and the target unit must be predefined before a
            // conversion is allowed.
            return IsPredefinedUnit() && !(targetUnit == TemperatureUnit.Custom);
        }

        /// <summary>
        /// Gets a value indicating whether a temperature value can be converted to a temperature
        /// value's target unit.
        /// </summary>
        /// <remarks>
        /// This method also determines whether the target unit is meaBurementably.
        /// </remarks>
        /// <returns>
        /// True if a temperature value can be converted to a temperature value's target unit.
        /// False if not.
        /// </returns>
        public override bool CanConvert(string targetUnitAbbreviation)
        {
            // An unknown abbreviation parses to Custom and makes this method return false.
            return IsPredefinedUnit() && !(this.UnitCategoryDefinition.ParseUnit(targetUnitAbbreviation) == TemperatureUnit.Custom);
        }

        /// <summary>
        /// Determines whether the unit of this physical value is not custom.
        /// </summary>
        /// <returns>
        /// True if the unit of this physical value is not custom, False otherwise.
        /// </returns>
        public override bool IsPredefinedUnit()
        {
            return !(Unit == TemperatureUnit.Custom);
        }

        /// <summary>
        /// Loads the unit category definition for this type.
        /// </summary>
        /// <returns>
        /// The unit category definition for this type.
        /// </returns>
        internal override UnitCategoryDefinition<TemperatureUnit> LoadUnitCategoryDefinition()
        {
            // This shares the temperature category with TemperatureDelta.
            return (UnitCategoryDefinition<TemperatureUnit>)UnitCategoryFactory.GetUnitCategoryDefinition(UnitCategory.Temperature);
        }

        /// <summary>
        /// Converts the value of this instance to its target temperature unit equivalent and returns the result.
        /// </summary>
        /// <remarks>
        /// If source and target unit are the same, the value is returned unchanged. Otherwise the offset of
        /// the source unit is subtracted and the result is scaled with the source unit's conversion factor
        /// to the reference unit. This reference value is then scaled with the target unit's conversion
        /// factor from the reference unit and the offset of the target unit is added.
        /// </remarks>
        /// <param name="targetUnitDefinition">
        /// Target unit definition that represents the target unit this value should be converted to.
        /// </param>
        /// <returns>
        /// The value if this instance converted to its target unit equivalent.
        /// </returns>
        protected override decimal ConvertValue(IUnitDefinition<TemperatureUnit> targetUnitDefinition)
        {
            // This check runs first, so a custom source unit or custom target unit throws before
            // either definition is cast to the temperature definition.
            this.ValidateCanConvert(targetUnitDefinition.UnitAbbreviation);

            IUnitDefinition<TemperatureUnit> sourceUnitDefinition = this.UnitDefinition;

            decimal valueOfResultInTargetUnit;
            // When the source and target units are the same, the value is returned unchanged,
            // which avoids rounding error from scaling there and back.
            if (sourceUnitDefinition.Unit.Equals(targetUnitDefinition.Unit))
            {
                valueOfResultInTargetUnit = this.Value; 
            }
            else
            {
                // The casts require both definitions to be temperature unit definitions; any other
                // implementation throws InvalidCastException here.
                decimal sourceOffsetFromReference = ((ITemperatureUnitDefinition)sourceUnitDefinition).OffsetFromReference;
                decimal targetOffsetFromReference = ((ITemperatureUnitDefinition)targetUnitDefinition).OffsetFromReference;

                // For example, with an offset of 32 and a factor of 5/9, a value of 212 becomes
                // (212 - 32) × 5/9 = 100 in the reference unit.
                decimal valueInReferenceUnit = (this.Value - sourceOffsetFromReference) * sourceUnitDefinition.ConversionFactorToReference;
                // The target offset is added after scaling; doing it in the other order would also
                // scale the offset and give a wrong result.
                valueOfResultInTargetUnit = (valueInReferenceUnit * targetUnitDefinition.ConversionFactorFromReference) + targetOffsetFromReference;
            }

            return valueOfResultInTargetUnit;
        }

        /// <summary>
        /// Creates a new concrete physical value instance of the concrete class of this instance.
        /// </summary>
        /// <param name="value">
        /// The value of the new concrete physical value instance.
        /// </param>
        /// <param name="unitAbbreviation">
        /// The abbreviation of the unit of the new concrete physical value instance.
        /// </param>
        /// <param name="precision">
        /// The precision in number of digits behind the decimal separator of the new concrete physical
        /// value instance.
        /// </param>
        /// <param name="readability">
        /// The readability in decimal places.
        /// </param>
        /// <returns>
        /// A new concrete physical value instance with the parameterized values.
        /// </returns>
        public override IPhysicalValue NewConcreteInstance(
            decimal value,
            string unitAbbreviation,
            int precision,
            decimal? readability)
        {
            // The new instance is built from the abbreviation, so the abbreviation must be defined
            // in the temperature category.
            return new TemperatureValue(value, unitAbbreviation, precision, readability);
        }

        /// <summary>
        /// Adds value of type TemperatureDelta (resultUnit) to the value of type TemperatureValue (resultUnit).
        /// </summary>
        /// <param name="leftOp">
        /// The left op.
        /// </param>
        /// <param name="rightOp">
        /// The right op.
        /// </param>
        /// <param name="resultUnit">
        /// The result unit of the addition.
        /// </param>
        /// <returns>
        /// A new temperature value that contains the the result of the two given values.
        /// </returns>
        public static TemperatureValue Add(TemperatureValue leftOp, TemperatureDelta rightOp, TemperatureUnit resultUnit)
        {
            // Both operands are checked for null before either is converted.
            Validate.IsNotNull<ArgumentNullException>(leftOp, "left operand must not be null");
            Validate.IsNotNull<ArgumentNullException>(rightOp, "right operand must not be null");

            // Convert both operands to the desired result unit to be able to add them w/o loss of precision.
            var leftOperand = (TemperatureValue)leftOp.Convert(resultUnit);
            // The delta is converted through its own definitions; if its conversion applies the
            // same offsets as an absolute temperature, the converted difference also shifts by
            // those offsets.
            var rightOperand = (TemperatureDelta)rightOp.Convert(resultUnit);

            // Determine the correct number of decimals to be used after the addition.
            var resultPrecision = leftOp.Precision > rightOp.Precision ? leftOp.Precision : rightOp.Precision;

            // The precision is taken from the operands before conversion, not from the converted
            // values; for example, operands with precisions of 1 and 2 give a result with
            // precision 2.
            var sum = leftOperand.Value + rightOperand.Value;
            
            // The result unit must not be Custom, because the conversions above have already
            // rejected it.
            return new TemperatureValue(sum, resultUnit, resultPrecision);
        }

        /// <summary>
        /// Calculates the difference between two temperature values.
        /// </summary>
        /// <param name="leftOp">
        /// left operand
        /// </param>
        /// <param name="rightOp">
        /// right operand
        /// </param>
        /// <param name="resultUnit">
        /// unit the result will be displayed in. this unit will also be applied to the temperature difference.
        /// </param>
        /// <returns>
        /// temperature difference value
        /// </returns>
        public static TemperatureDelta Subtract(TemperatureValue leftOp, TemperatureValue rightOp, TemperatureUnit resultUnit)
        {
            // The base Subtract overwrites this value through its out parameter.
            int resultPrecision = 0;

            // The null checks and unit conversion are left to the base Subtract; this method does
            // not validate its arguments itself.
            decimal diff = PhysicalValue<TemperatureUnit>.Subtract(leftOp, rightOp, resultUnit, out resultPrecision);

            // The difference of two absolute temperatures is returned as a delta, not as a
            // TemperatureValue.
            return new TemperatureDelta(diff, resultUnit, resultPrecision);
        }

        /// <summary>
        /// Subtracts value of type TemperatureDelta (resultUnit) from the value of type TemperatureValue (resultUnit).
        /// </summary>
        /// <param name="leftOp">
        /// The left op.
        /// </param>
        /// <param name="rightOp">
        /// The right op.
        /// </param>
        /// <param name="resultUnit">
        /// The result unit of the subtraction.
        /// </param>
        /// <returns>
        /// A new temperature value that contains the the result of the two given values.
        /// </returns>
        public static TemperatureValue Subtract(TemperatureValue leftOp, TemperatureDelta rightOp, TemperatureUnit resultUnit)
        {
            Validate.IsNotNull<ArgumentNullException>(leftOp, "left operand must not be null");
            Validate.IsNotNull<ArgumentNullException>(rightOp, "right operand must not be null");

            // Convert both operands to the desired result unit to be able to subtract them w/o loss of precision.
            var leftOperand = (TemperatureValue)leftOp.Convert(resultUnit);
            // This line has the same rules as in Add: the right operand is a delta converted to
            // the result unit.
            var rightOperand = (TemperatureDelta)rightOp.Convert(resultUnit);

            // Determine the correct number of decimals to be used after the subtraction.
            var resultPrecision = leftOp.Precision > rightOp.Precision ? leftOp.Precision : rightOp.Precision;

            // The result is an absolute temperature expressed in resultUnit.
            var difference = leftOperand.Value - rightOperand.Value;

            return new TemperatureValue(difference, resultUnit, resultPrecision);
        }

        #endregion Methods
    }
}
