namespace PRIRONOR.Sequoia.ValueSystem
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    /// <summary>
    /// The base class for enum non-specific access to a <code>UnitCategoryDefinition</code>.
    /// </summary>
    [Serializable]
    public abstract class UnitCategoryDefinition
    {
        #region Properties

        /// <summary> Gets the unit abbreviations. </summary>
        /// <value> The unit abbreviations. </value>
        internal abstract IEnumerable<string> UnitAbbreviations
        {
            get;
        }

        #endregion Properties
    }

    /// <summary>
    /// Primary class to hold a unit category.
    /// </summary>
    /// <typeparam name="TUnitEnum">Type of unit or value category.</typeparam>
    [Serializable]
    public abstract class UnitCategoryDefinition<TUnitEnum>
    : UnitCategoryDefinition
    where TUnitEnum : struct
    {
        #region Fields

        /// <summary>String containing the abbreviation of the reference unit.</summary>
        private string referenceUnitAbbreviation;

        /// <summary> The reference unit, parsed as enumeration constant.</summary>
        private TUnitEnum? referenceUnit = null;

        #endregion Fields

        #region Properties

        /// <summary> Gets the unit definitions. </summary>
        /// <value> The unit definitions. </value>
        internal override IEnumerable<string> UnitAbbreviations
        {
            get
            {
                // The keys are the abbreviations under which definitions were added, in the
                // dictionary's own order.
                return this.unitDefinitions.Keys;
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the UnitCategoryDefinition class.
        /// </summary>
        /// <param name="referenceUnitAbbreviation">
        /// The not localized abbreviation of the reference unit of this category.
        /// </param>
        internal UnitCategoryDefinition(string referenceUnitAbbreviation)
        {
            // Only the abbreviation is stored here; it is parsed to the enum value lazily, because
            // ParseUnit is abstract and a call to it from this constructor would run an override
            // on an object that is not yet fully built.
            this.referenceUnitAbbreviation = referenceUnitAbbreviation;
        }

        #endregion Constructors

        #region Fields

        /// <summary> Collection with all unit definitions that are in this unit category definition. </summary>
        private Dictionary<string, IUnitDefinition<TUnitEnum>> unitDefinitions = new Dictionary<string, IUnitDefinition<TUnitEnum>>();

        #endregion Fields

        #region Properties

        /// <summary> Gets the reference unit abbreviation. </summary>
        /// <value> The reference unit abbreviation. </value>
        internal string ReferenceUnitAbbreviation
        {
            get
            {
                return this.referenceUnitAbbreviation;
            }
        }

        /// <summary> Gets the reference unit.  </summary>
        /// <value> The reference unit. </value>
        internal TUnitEnum ReferenceUnit
        {
            get
            {
                if (!this.referenceUnit.HasValue)
                {
                    // An abbreviation that is not recognised parses to the custom value of the
                    // category and is cached as its reference unit.
                    this.referenceUnit = this.ParseUnit(this.referenceUnitAbbreviation);
                }

                return (TUnitEnum)this.referenceUnit;
            }
        }

        #endregion Properties
        
        #region Methods
        
        /// <summary> Abbreviates a unit value into a string. </summary>
        /// <param name="unit"> Unit to be abbreviated. </param>
        /// <returns> Not localized abbreviation of the unit. </returns>
        protected internal abstract string Abbreviate(TUnitEnum unit);

        /// <summary> Gets the unit definition that corresponds to the parameterized unit abbreviation. </summary>
        /// <exception cref="PhysicalValueConversionException"> Thrown when a specified unit could not be found. </exception>
        /// <param name="unitAbbreviation"> The not localized abbreviation of the unit definition to get. </param>
        /// <returns> Unit definition with the parameterized abbreviation. </returns>
        internal IUnitDefinition<TUnitEnum> GetUnitDefinition(string unitAbbreviation)
        {
            IUnitDefinition<TUnitEnum> result = null;

            // Lookup is exact and case sensitive; a null abbreviation makes TryGetValue throw
            // ArgumentNullException.
            if (this.unitDefinitions.TryGetValue(unitAbbreviation, out result))
            {
                return result;
            }

            // A missing abbreviation is reported as a conversion error, not as a
            // KeyNotFoundException.
            throw new PhysicalValueConversionException(string.Format(CultureInfo.InvariantCulture, "The unit unit '{0}' is not defined.", unitAbbreviation));
        }

        /// <summary>
        /// Converts a not localized unit abbreviation into it's appropriate value of the enumeration
        /// parameter TUnitEnum.
        /// </summary>
        /// <param name="unitAbbreviation">
        /// The not localized unit abbreviation to resolve into a value of TUnitEnum.
        /// </param>
        /// <returns>
        /// The corresponding enumeration value of type the enumeration type parameter TUnitEnum for the
        /// parameterized not localized unit abbreviation.
        /// </returns>
        protected internal abstract TUnitEnum ParseUnit(string unitAbbreviation);

        /// <summary> Adds a unit definition to the unit definition collection this category definition holds. </summary>
        /// <param name="unitDefinition"> The unit definition to add. </param>
        internal void AddUnitDefinition(IUnitDefinition<TUnitEnum> unitDefinition)
        {
            // Adding an abbreviation twice throws ArgumentException, so each abbreviation maps to
            // exactly one definition; a null abbreviation also throws.
            this.unitDefinitions.Add(unitDefinition.UnitAbbreviation, unitDefinition);
        }

        #endregion Methods
    }

    /// <summary>
    /// Represents the <code>UnitCategoryDefintion</code> for <code>MassUnit</code>s.
    /// </summary>
    [Serializable]
    internal class MassUnitCategoryDefinition : UnitCategoryDefinition<MassUnit>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MassUnitCategoryDefinition"/> class.
        /// </summary>
        /// <param name="referenceUnitAbbreviation">The reference unit abbreviation.</param>
        internal MassUnitCategoryDefinition(string referenceUnitAbbreviation)
            : base(referenceUnitAbbreviation)
        {
        }

        /// <summary> Abbreviates a unit value into a string. </summary>
        /// <param name="unit"> Unit to be abbreviated. </param>
        /// <returns> Not localized abbreviation of the unit. </returns>
        protected internal override string Abbreviate(MassUnit unit)
        {
            return unit.Abbreviate();
        }

        /// <summary>
        /// Converts a not localized unit abbreviation into it's appropriate value of the enumeration
        /// parameter TUnitEnum.
        /// </summary>
        /// <param name="unitAbbreviation">
        /// The not localized unit abbreviation to resolve into a value of TUnitEnum.
        /// </param>
        /// <returns>
        /// The corresponding enumeration value of type the enumeration type parameter TUnitEnum for the
        /// parameterized not localized unit abbreviation.
        /// </returns>
        protected internal override MassUnit ParseUnit(string unitAbbreviation)
        {
            // Parsing is delegated to the extension class, so the mapping of abbreviations to
            // units for each category lives in one place.
            return MassUnitExtension.ParseUnit(unitAbbreviation);
        }
    }

    /// <summary>
    /// Represents the <code>UnitCategoryDefintion</code> for <code>TemperatureUnit</code>s.
    /// </summary>
    [Serializable]
    internal class TemperatureUnitCategoryDefinition : UnitCategoryDefinition<TemperatureUnit>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TemperatureUnitCategoryDefinition"/> class.
        /// </summary>
        /// <param name="referenceUnitAbbreviation">The reference unit abbreviation.</param>
        internal TemperatureUnitCategoryDefinition(string referenceUnitAbbreviation)
            : base(referenceUnitAbbreviation)
        {
        }

        /// <summary> Abbreviates a unit value into a string. </summary>
        /// <param name="unit"> Unit to be abbreviated. </param>
        /// <returns> Not localized abbreviation of the unit. </returns>
        protected internal override string Abbreviate(TemperatureUnit unit)
        {
            return unit.Abbreviate();
        }

        /// <summary>
        /// Converts a not localized unit abbreviation into it's appropriate value of the enumeration
        /// parameter TUnitEnum.
        /// </summary>
        /// <param name="unitAbbreviation">
        /// The not localized unit abbreviation to resolve into a value of TUnitEnum.
        /// </param>
        /// <returns>
        /// The corresponding enumeration value of type the enumeration type parameter TUnitEnum for the
        /// parameterized not localized unit abbreviation.
        /// </returns>
        protected internal override TemperatureUnit ParseUnit(string unitAbbreviation)
        {
            // This uses the same parser as TemperatureValue and TemperatureDelta, so an unknown
            // abbreviation becomes Custom here too.
            return TemperatureUnitExtension.ParseUnit(unitAbbreviation);
        }
    }

    /// <summary>
    /// Represents the <code>UnitCategoryDefintion</code> for <code>DensityUnit</code>s.
    /// </summary>
    [Serializable]
    internal class DensityUnitCategoryDefinition : UnitCategoryDefinition<DensityUnit>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DensityUnitCategoryDefinition"/> class.
        /// </summary>
        /// <param name="referenceUnitAbbreviation">The reference unit abbreviation.</param>
        internal DensityUnitCategoryDefinition(string referenceUnitAbbreviation)
            : base(referenceUnitAbbreviation)
        {
        }

        /// <summary> Abbreviates a unit value into a string. </summary>
        /// <param name="unit"> Unit to be abbreviated. </param>
        /// <returns> Not localized abbreviation of the unit. </returns>
        protected internal override string Abbreviate(DensityUnit unit)
        {
            return unit.Abbreviate();
        }

        /// <summary>
        /// Converts a not localized unit abbreviation into it's appropriate value of the enumeration
        /// parameter TUnitEnum.
        /// </summary>
        /// <param name="unitAbbreviation">
        /// The not localized unit abbreviation to resolve into a value of TUnitEnum.
        /// </param>
        /// <returns>
        /// The corresponding enumeration value of type the enumeration type parameter TUnitEnum for the
        /// parameterized not localized unit abbreviation.
        /// </returns>
        protected internal override DensityUnit ParseUnit(string unitAbbreviation)
        {
            return DensityUnitExtension.ParseUnit(unitAbbreviation);
        }
    }

    /// <summary>
    /// Represents the <code>UnitCategoryDefintion</code> for <code>TemperaturePerMinuteUnit</code>s.
    /// </summary>
    [Serializable]
    internal class TemperaturePerMinuteUnitCategoryDefinition : UnitCategoryDefinition<TemperaturePerMinuteUnit>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TemperaturePerMinuteUnitCategoryDefinition"/> class.
        /// </summary>
        /// <param name="referenceUnitAbbreviation">The reference unit abbreviation.</param>
        internal TemperaturePerMinuteUnitCategoryDefinition(string referenceUnitAbbreviation)
            : base(referenceUnitAbbreviation)
        {
        }

        /// <summary> Abbreviates a unit value into a string. </summary>
        /// <param name="unit"> Unit to be abbreviated. </param>
        /// <returns> Not localized abbreviation of the unit. </returns>
        protected internal override string Abbreviate(TemperaturePerMinuteUnit unit)
        {
            return unit.Abbreviate();
        }

        /// <summary>
        /// Converts a not localized unit abbreviation into it's appropriate value of the enumeration
        /// parameter TUnitEnum.
        /// </summary>
        /// <param name="unitAbbreviation">
        /// The not localized unit abbreviation to resolve into a value of TUnitEnum.
        /// </param>
        /// <returns>
        /// The corresponding enumeration value of type the enumeration type parameter TUnitEnum for the
        /// parameterized not localized unit abbreviation.
        /// </returns>
        protected internal override TemperaturePerMinuteUnit ParseUnit(string unitAbbreviation)
        {
            // Unknown rate abbreviations become CustomPerMinute.
            return TemperaturePerMinuteUnitExtension.ParseUnit(unitAbbreviation);
        }
    }

    /// <summary>
    /// Represents the <code>UnitCategoryDefintion</code> for <code>DurationUnit</code>s.
    /// </summary>
    [Serializable]
    internal class DurationUnitCategoryDefinition : UnitCategoryDefinition<Duration_Unit>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DurationUnitCategoryDefinition"/> class.
        /// </summary>
        /// <param name="referenceUnitAbbreviation">The reference unit abbreviation.</param>
        internal DurationUnitCategoryDefinition(string referenceUnitAbbreviation)
            : base(referenceUnitAbbreviation)
        {
        }

        /// <summary> Abbreviates a unit value into a string. </summary>
        /// <param name="unit"> Unit to be abbreviated. </param>
        /// <returns> Not localized abbreviation of the unit. </returns>
        protected internal override string Abbreviate(Duration_Unit unit)
        {
            return unit.Abbreviate();
        }

        /// <summary>
        /// Converts a not localized unit abbreviation into it's appropriate value of the enumeration
        /// parameter TUnitEnum.
        /// </summary>
        /// <param name="unitAbbreviation">
        /// The not localized unit abbreviation to resolve into a value of TUnitEnum.
        /// </param>
        /// <returns>
        /// The corresponding enumeration value of type the enumeration type parameter TUnitEnum for the
        /// parameterized not localized unit abbreviation.
        /// </returns>
        protected internal override Duration_Unit ParseUnit(string unitAbbreviation)
        {
            return DurationUnitExtension.ParseUnit(unitAbbreviation);
        }
    }

    /// <summary>
    /// Represents the <code>UnitCategoryDefintion</code> for <code>ConductivityUnit</code>s.
    /// </summary>
    [Serializable]
    internal class ConductivityUnitCategoryDefinition : UnitCategoryDefinition<ConductivityUnit>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConductivityUnitCategoryDefinition"/> class.
        /// </summary>
        /// <param name="referenceUnitAbbreviation">The reference unit abbreviation.</param>
        internal ConductivityUnitCategoryDefinition(string referenceUnitAbbreviation)
            : base(referenceUnitAbbreviation)
        {
        }

        /// <summary> Abbreviates a unit value into a string. </summary>
        /// <param name="unit"> Unit to be abbreviated. </param>
        /// <returns> Not localized abbreviation of the unit. </returns>
        protected internal override string Abbreviate(ConductivityUnit unit)
        {
            return unit.Abbreviate();
        }

        /// <summary>
        /// Converts a not localized unit abbreviation into it's appropriate value of the enumeration
        /// parameter TUnitEnum.
        /// </summary>
        /// <param name="unitAbbreviation">
        /// The not localized unit abbreviation to resolve into a value of TUnitEnum.
        /// </param>
        /// <returns>
        /// The corresponding enumeration value of type the enumeration type parameter TUnitEnum for the
        /// parameterized not localized unit abbreviation.
        /// </returns>
        protected internal override ConductivityUnit ParseUnit(string unitAbbreviation)
        {
            return ConductivityUnitExtension.ParseUnit(unitAbbreviation);
        }
    }

    /// <summary>
    /// Represents the <code>UnitCategoryDefintion</code> for <code>PressureUnit</code>s.
    /// </summary>
    [Serializable]
    internal class PressureUnitCategoryDefinition : UnitCategoryDefinition<PressureUnit>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PressureUnitCategoryDefinition"/> class.
        /// </summary>
        /// <param name="referenceUnitAbbreviation">The reference unit abbreviation.</param>
        internal PressureUnitCategoryDefinition(string referenceUnitAbbreviation)
            : base(referenceUnitAbbreviation)
        {
        }

        /// <summary> Abbreviates a unit value into a string. </summary>
        /// <param name="unit"> Unit to be abbreviated. </param>
        /// <returns> Not localized abbreviation of the unit. </returns>
        protected internal override string Abbreviate(PressureUnit unit)
        {
            return unit.Abbreviate();
        }

        /// <summary>
        /// Converts a not localized unit abbreviation into it's appropriate value of the enumeration
        /// parameter TUnitEnum.
        /// </summary>
        /// <param name="unitAbbreviation">
        /// The not localized unit abbreviation to resolve into a value of TUnitEnum.
        /// </param>
        /// <returns>
        /// The corresponding enumeration value of type the enumeration type parameter TUnitEnum for the
        /// parameterized not localized unit abbreviation.
        /// </returns>
        protected internal override PressureUnit ParseUnit(string unitAbbreviation)
        {
            return PressureUnitExtension.ParseUnit(unitAbbreviation);
        }
    }

    /// <summary>
    /// Represents the <code>UnitCategoryDefintion</code> for <code>VolumeUnit</code>s.
    /// </summary>
    [Serializable]
    internal class VolumeUnitCategoryDefinition : UnitCategoryDefinition<VolumeUnit>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VolumeUnitCategoryDefinition"/> class.
        /// </summary>
        /// <param name="referenceUnitAbbreviation">The reference unit abbreviation.</param>
        internal VolumeUnitCategoryDefinition(string referenceUnitAbbreviation)
            : base(referenceUnitAbbreviation)
        {
        }

        /// <summary> Abbreviates a unit value into a string. </summary>
        /// <param name="unit"> Unit to be abbreviated. </param>
        /// <returns> Not localized abbreviation of the unit. </returns>
        protected internal override string Abbreviate(VolumeUnit unit)
        {
            return unit.Abbreviate();
        }

        /// <summary>
        /// Converts a not localized unit abbreviation into it's appropriate value of the enumeration
        /// parameter TUnitEnum.
        /// </summary>
        /// <param name="unitAbbreviation">
        /// The not localized unit abbreviation to resolve into a value of TUnitEnum.
        /// </param>
        /// <returns>
        /// The corresponding enumeration value of type the enumeration type parameter TUnitEnum for the
        /// parameterized not localized unit abbreviation.
        /// </returns>
        protected internal override VolumeUnit ParseUnit(string unitAbbreviation)
        {
            return VolumeUnitExtension.ParseUnit(unitAbbreviation);
        }
    }

    /// <summary>
    /// Represents the <code>UnitCategoryDefintion</code> for <code>CustomUnit</code>s.
    /// </summary>
    [Serializable]
    internal class CustomUnitCategoryDefinition : UnitCategoryDefinition<CustomUnit>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomUnitCategoryDefinition"/> class.
        /// </summary>
        /// <param name="referenceUnitAbbreviation">The reference unit abbreviation.</param>
        internal CustomUnitCategoryDefinition(string referenceUnitAbbreviation)
            : base(referenceUnitAbbreviation)
        {
        }

        /// <summary> Abbreviates a unit value into a string. </summary>
        /// <param name="unit"> Unit to be abbreviated. </param>
        /// <returns> Not localized abbreviation of the unit. </returns>
        protected internal override string Abbreviate(CustomUnit unit)
        {
            return unit.Abbreviate();
        }

        /// <summary>
        /// Converts a not localized unit abbreviation into it's appropriate value of the enumeration
        /// parameter TUnitEnum.
        /// </summary>
        /// <param name="unitAbbreviation">
        /// The not localized unit abbreviation to resolve into a value of TUnitEnum.
        /// </param>
        /// <returns>
        /// The corresponding enumeration value of type the enumeration type parameter TUnitEnum for the
        /// parameterized not localized unit abbreviation.
        /// </returns>
        protected internal override CustomUnit ParseUnit(string unitAbbreviation)
        {
            return CustomUnitExtension.ParseUnit(unitAbbreviation);
        }
    }

    /// <summary>
    /// Represents the <code>UnitCategoryDefintion</code> for <code>UnitlessUnit</code>s.
    /// </summary>
    [Serializable]
    internal class UnitlessUnitCategoryDefinition : UnitCategoryDefinition<UnitlessUnit>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UnitlessUnitCategoryDefinition"/> class.
        /// </summary>
        /// <param name="referenceUnitAbbreviation">The reference unit abbreviation.</param>
        internal UnitlessUnitCategoryDefinition(string referenceUnitAbbreviation)
            : base(referenceUnitAbbreviation)
        {
        }

        /// <summary> Abbreviates a unit value into a string. </summary>
        /// <param name="unit"> Unit to be abbreviated. </param>
        /// <returns> Not localized abbreviation of the unit. </returns>
        protected internal override string Abbreviate(UnitlessUnit unit)
        {
            return unit.Abbreviate();
        }

        /// <summary>
        /// Converts a not localized unit abbreviation into it's appropriate value of the enumeration
        /// parameter TUnitEnum.
        /// </summary>
        /// <param name="unitAbbreviation">
        /// The not localized unit abbreviation to resolve into a value of TUnitEnum.
        /// </param>
        /// <returns>
        /// The corresponding enumeration value of type the enumeration type parameter TUnitEnum for the
        /// parameterized not localized unit abbreviation.
        /// </returns>
        protected internal override UnitlessUnit ParseUnit(string unitAbbreviation)
        {
            return UnitlessUnitExtension.ParseUnit(unitAbbreviation);
        }
    }
}
