namespace PRIRONOR.Sequoia.ValueSystem
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a temperature per minute value.
    /// </summary>
    [DataContract]
    [Serializable]
    public class TemperaturePerMinuteValue : PhysicalValue<TemperaturePerMinuteUnit>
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
                // This limit repeats the one on the temperature classes, so rates and temperatures
                // round to the same number of decimal places.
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
                // This member returns the limit of the concrete type, which the base class reads
                // when it checks or rounds precision.
                return MaximumPrecision;
            }
        }

        #endregion Properties

        #region Contructors

        /// <summary>
        /// Initializes a new instance of the TemperaturePerMinuteValue class.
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
        public TemperaturePerMinuteValue(decimal value, TemperaturePerMinuteUnit unit, int precision)
            : base(value, unit, precision)
        {
        }

        /// <summary>
        /// Initializes a new instance of the TemperaturePerMinuteValue class.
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
        public TemperaturePerMinuteValue(decimal value, string unitAbbreviation, int precision)
            : base(value, unitAbbreviation, precision)
        {
        }

        /// <summary>
        /// Initializes a new instance of the TemperaturePerMinuteValue class.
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
        public TemperaturePerMinuteValue(decimal value, TemperaturePerMinuteUnit unit, int precision, decimal? readability)
            : base(value, unit, precision, readability)
        {
        }

        /// <summary>
        /// Initializes a new instance of the TemperaturePerMinuteValue class.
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
        public TemperaturePerMinuteValue(decimal value, string unitAbbreviation, int precision, decimal? readability)
            : base(value, unitAbbreviation, precision, readability)
        {
        }

        /// <summary>
        /// Initializes a new instance of the TemperaturePerMinuteValue class.
        /// </summary>
        private TemperaturePerMinuteValue()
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
        /// True if this temperature per minute value's unit can be converted to a temperature per minute value's
        /// target unit, False if not.
        /// </returns>
        public override bool CanConvert(TemperaturePerMinuteUnit targetUnit)
        {
            // A conversion is allowed only when neither the source unit nor the target unit is
            // CustomPerMinute.
            return IsPredefinedUnit() && !(targetUnit == TemperaturePerMinuteUnit.CustomPerMinute);
        }

        /// <summary>
        /// Gets a value indicating whether a temperature per minute value can be converted to a temperature
        /// per minute value's target unit.
        /// </summary>
        /// <remarks>
        /// This method also determines whether the target unit is meaBurementably.
        /// </remarks>
        /// <returns>
        /// True if a temperature per minute value can be converted to a temperature per minute value's target unit.
        /// False if not.
        /// </returns>
        public override bool CanConvert(string targetUnitAbbreviation)
        {
            // An unknown target abbreviation parses to CustomPerMinute and so reports false
            // instead of throwing.
            return IsPredefinedUnit() && !(this.UnitCategoryDefinition.ParseUnit(targetUnitAbbreviation) == TemperaturePerMinuteUnit.CustomPerMinute);
        }

        /// <summary>
        /// Determines whether the unit of this physical value is not custom.
        /// </summary>
        /// <returns>
        /// True if the unit of this physical value is not custom, False otherwise.
        /// </returns>
        public override bool IsPredefinedUnit()
        {
            // CustomPerMinute marks a unit with no conversion data; comparing against it is the
            // only test of whether a unit is predefined.
            return !(Unit == TemperaturePerMinuteUnit.CustomPerMinute);
        }

        /// <summary>
        /// Loads the unit category definition for this type.
        /// </summary>
        /// <returns>
        /// The unit category definition for this type.
        /// </returns>
        internal override UnitCategoryDefinition<TemperaturePerMinuteUnit> LoadUnitCategoryDefinition()
        {
            // The rate category has its own definition table, separate from the temperature table,
            // so the abbreviations of the two do not collide.
            return (UnitCategoryDefinition<TemperaturePerMinuteUnit>)UnitCategoryFactory.GetUnitCategoryDefinition(UnitCategory.TemperaturePerMinute);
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
            // The instance is rebuilt from its abbreviation, so the abbreviation must be one that
            // the rate category defines.
            return new TemperaturePerMinuteValue(value, unitAbbreviation, precision, readability);
        }

        /// <summary>
        /// Creates a new temperature per minute value going with the temperature value provided.
        /// </summary>
        /// <param name="value">The value of the temperature per minute.</param>
        /// <param name="temperatureUnit">The unit of the temperature.</param>
        /// <param name="precision">The precision of the temperature per minute.</param>
        /// <param name="readability">The readability of the temperature per minute.</param>
        /// <returns>A parameterized temperature per minute value.</returns>
        public static TemperaturePerMinuteValue CreateNewInstance(decimal value, TemperatureUnit temperatureUnit, int precision, decimal? readability)
        {
            // A temperature unit is mapped to its per-minute counterpart so that a rate can be
            // built directly from the unit of a temperature reading.
            var unit = TemperaturePerMinuteValue.MapTemperaturePerMinuteUnitFromTemperatureUnit(temperatureUnit);

            // A custom temperature unit gives a CustomPerMinute rate, which can be created but not
            // converted.
            return new TemperaturePerMinuteValue(value, unit, precision, readability);
        }

        /// <summary>
        /// Maps the <code>TemperaturePerMinuteUnit</code> from the given <code>TemperatureUnit</code>.
        /// </summary>
        /// <param name="temperatureUnit">The temperature unit.</param>
        /// <returns>The corresponding <code>TemperaturePerMinuteUnit</code> of the <code>TemperatureUnit</code>.</returns>
        /// <exception cref="ArgumentException"> if the temperature unit is not supported. </exception>
        public static TemperaturePerMinuteUnit MapTemperaturePerMinuteUnitFromTemperatureUnit(TemperatureUnit temperatureUnit)
        {
            // Each temperature unit must have a per-minute case here; a member added to
            // TemperatureUnit without one reaches the default branch and throws.
            switch (temperatureUnit)
            {
                case TemperatureUnit.Celsius:
                        return TemperaturePerMinuteUnit.CelsiusPerMinute;
                case TemperatureUnit.Fahrenheit:
                        return TemperaturePerMinuteUnit.FahrenheitPerMinute;
                case TemperatureUnit.Kelvin:
                        return TemperaturePerMinuteUnit.KelvinPerMinute;
                case TemperatureUnit.Custom:
                        return TemperaturePerMinuteUnit.CustomPerMinute;
                default:
                        // An undefined value, such as an integer cast to TemperatureUnit, reaches
                        // this branch and throws instead of returning a custom rate.
                        throw new ArgumentException(
                            string.Format(CultureInfo.CurrentCulture, "Temperature unit '{0}' not found.", temperatureUnit));
            }
        }

        #endregion Methods
    }
}
