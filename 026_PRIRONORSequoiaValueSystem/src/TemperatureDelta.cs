namespace PRIRONOR.Sequoia.ValueSystem
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a temperature difference.
    /// </summary>
    [DataContract]
    [Serializable]
    public class TemperatureDelta : PhysicalValue<TemperatureUnit>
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
                // Fourteen decimal places keeps a converted value within the roughly 28
                // significant digits a decimal can hold, leaving room for the integer part and for
                // the factors used in conversion.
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
                // Each concrete class returns its own static limit here, so the base class sees
                // the limit of the runtime type rather than the value it would get through the
                // hidden static member.
                return MaximumPrecision;
            }
        }

        #endregion Properties

        #region Contructors

        /// <summary>
        /// Initializes a new instance of the TemperatureDelta class.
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
        public TemperatureDelta(decimal value, TemperatureUnit unit, int precision)
            : base(value, unit, precision)
        {
        }

        /// <summary>
        /// Initializes a new instance of the TemperatureDelta class.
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
        public TemperatureDelta(decimal value, string unitAbbreviation, int precision)
            : base(value, unitAbbreviation, precision)
        {
        }

        /// <summary>
        /// Initializes a new instance of the TemperatureDelta class.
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
        public TemperatureDelta(decimal value, TemperatureUnit unit, int precision, decimal? readability)
            : base(value, unit, precision, readability)
        {
        }

        /// <summary>
        /// Initializes a new instance of the TemperatureDelta class.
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
        public TemperatureDelta(decimal value, string unitAbbreviation, int precision, decimal? readability)
            : base(value, unitAbbreviation, precision, readability)
        {
        }

        /// <summary>
        /// Initializes a new instance of the TemperatureDelta class.
        /// </summary>
        private TemperatureDelta()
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
        /// True if this temperature delta value's unit can be converted to a temperature delta
        /// value's target unit, False if not.
        /// </returns>
        public override bool CanConvert(TemperatureUnit targetUnit)
        {
            // Only the source unit and the target unit being custom block a conversion; a
            // predefined source can convert to any predefined target, including its own unit.
            return IsPredefinedUnit() && !(targetUnit == TemperatureUnit.Custom);
        }

        /// <summary>
        /// Gets a value indicating whether a temperature delta value can be converted to a temperature
        /// delta value's target unit.
        /// </summary>
        /// <remarks>
        /// This method also determines whether the target unit is meaBurementably.
        /// </remarks>
        /// <returns>
        /// True if a temperature delta value can be converted to a temperature delta value's target unit.
        /// False if not.
        /// </returns>
        public override bool CanConvert(string targetUnitAbbreviation)
        {
            // The abbreviation goes through the same parser used for stored units, so any unknown
            // string parses to Custom and is rejected instead of raising an error here.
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
            // Custom stands for any unit without a conversion definition, so a value in a custom
            // unit can be held but never converted.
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
            // The factory result is cast to the temperature category; a delta shares its unit
            // definitions with absolute temperatures, so the same abbreviations are recognised for
            // both.
            return (UnitCategoryDefinition<TemperatureUnit>)UnitCategoryFactory.GetUnitCategoryDefinition(UnitCategory.Temperature);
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
            // The new instance keeps the concrete type, so a converted or rounded delta stays a
            // TemperatureDelta and is not mistaken for an absolute temperature.
            return new TemperatureDelta(value, unitAbbreviation, precision, readability);
        }

        #endregion Methods
    }
}
