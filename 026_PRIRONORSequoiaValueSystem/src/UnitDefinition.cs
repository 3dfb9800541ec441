namespace PRIRONOR.Sequoia.ValueSystem
{
    using System;

    /// <summary>
    /// Primary class to hold the conversion details of a unit.
    /// </summary>
    /// <typeparam name="TUnitEnum"> Type of enumeration that contains the unit definitions. </typeparam>
    [Serializable]
    internal class UnitDefinition<TUnitEnum> : IUnitDefinition<TUnitEnum>
        where TUnitEnum : struct
    {
        #region Fields
        
        /// <summary>The unit category definition that contains this unit definition.</summary>
        private UnitCategoryDefinition<TUnitEnum> containingCategoryDefinition;

        /// <summary> The conversion denominator. </summary>
        private decimal? conversionDenominatorFromReference;

        /// <summary>The conversion factor going from the reference to this unit.</summary>
        private decimal conversionFactorFromReference;

        /// <summary>The conversion factor going to the reference from this unit.</summary>
        private decimal conversionFactorToReference;

        /// <summary> The conversion numerator. </summary>
        private decimal? conversionNumeratorFromReference;

        /// <summary>The precision correction going from reference unit to this unit.</summary>
        private int precisionCorrectionFromReference;

        /// <summary>The rounding step going from reference unit to this unit.</summary>
        private decimal roundingStepFromReference;

        /// <summary> Backing field. This is the unit in the form of its enumeration type. </summary>
        private TUnitEnum? unit = null;

        /// <summary>String containing this unit definition's abbreviation.</summary>
        private string unitAbbreviation;

        #endregion Fields

        #region Properties
        
        /// <summary> Gets the conversion denominator. </summary>
        /// <value> The conversion denominator. </value>
        public decimal? ConversionDenominatorFromReference
        {
            get
            {
                // This is null when no fraction is defined; the consumer of this value is not part
                // of this class.
                return this.conversionDenominatorFromReference;
            }
        }

        /// <summary> Gets the conversion factor going from the reference to this unit. </summary>
        /// <value> The conversion factor from reference. </value>
        public decimal ConversionFactorFromReference
        {
            get
            {
                return this.conversionFactorFromReference;
            }
        }

        /// <summary> Gets the conversion factor going to the reference from this unit. </summary>
        /// <value> The conversion factor to reference. </value>
        public decimal ConversionFactorToReference
        {
            get
            {
                return this.conversionFactorToReference;
            }
        }

        /// <summary> Gets the conversion numerator. </summary>
        /// <value> The conversion numerator. </value>
        public decimal? ConversionNumeratorFromReference
        {
            get
            {
                return this.conversionNumeratorFromReference;
            }
        }

        /// <summary> Gets the precision correction going from reference unit to this unit. </summary>
        /// <value> The precision correction from reference. </value>
        public int PrecisionCorrectionFromReference
        {
            get
            {
                return this.precisionCorrectionFromReference;
            }
        }

        /// <summary> Gets the reference unit.  </summary>
        /// <value> The reference unit. </value>
        public TUnitEnum ReferenceUnit
        {
            get
            {
                // The reference unit is read from the containing category on each call, so every
                // unit in a category shares the same reference.
                return this.containingCategoryDefinition.ReferenceUnit;
            }
        }

        /// <summary> Gets the reference unit abbreviation. </summary>
        /// <value> The reference unit abbreviation. </value>
        public string ReferenceUnitAbbreviation
        {
            get
            {
                return this.containingCategoryDefinition.ReferenceUnitAbbreviation;
            }
        }

        /// <summary> Gets the rounding step going from reference unit to this unit. </summary>
        /// <value> The rounding step from reference. </value>
        public decimal RoundingStepFromReference
        {
            get
            {
                return this.roundingStepFromReference;
            }
        }

        /// <summary>
        /// Gets the unit as enumeration value.
        /// </summary>
        /// <value> The unit. </value>
        public TUnitEnum Unit
        {
            get
            {
                // The parsed enum value is cached on first access; the check relies on the
                // nullable field, so a parse result is stored only once.
                if (!unit.HasValue)
                {
                    // Parsing waits until the first access, which ensures the containing category
                    // can parse the abbreviation; a null category causes an exception here.
                    unit = containingCategoryDefinition.ParseUnit(this.unitAbbreviation);
                }

                // The cast cannot fail, because the block above has just assigned a value.
                return (TUnitEnum)this.unit;
            }
        }

        /// <summary> Gets the unit abbreviation. </summary>
        /// <value> The unit abbreviation. </value>
        public string UnitAbbreviation
        {
            get
            {
                return this.unitAbbreviation;
            }
        }

        #endregion Properties

        #region Constructors
        
        /// <summary>
        /// Initializes a new instance of the UnitDefinition class. 
        /// </summary>
        /// <param name="containingCategoryDefinition"> The unit category definition that contains the newly created unit definition. </param>
        /// <param name="unitAbbreviation"> The not localized unit abbreviation. </param>
        /// <param name="conversionNumeratorFromReference"> The conversion numerator from the reference. </param>
        /// <param name="conversionDenominatorFromReference"> The conversion denominator from the reference. </param>
        /// <param name="conversionFactorToReference"> The conversion factor to the reference. </param>
        /// <param name="conversionFactorFromReference"> The conversion factor from the reference. </param>
        /// <param name="precisionCorrectionFromReference"> The precision correction of the conversion from the reference. </param>
        /// <param name="roundingStepFromReference"> The rounding step from the reference. </param>
        internal UnitDefinition(
            UnitCategoryDefinition<TUnitEnum> containingCategoryDefinition,
            string unitAbbreviation,
            decimal? conversionNumeratorFromReference,
            decimal? conversionDenominatorFromReference,
            decimal conversionFactorToReference,
            decimal conversionFactorFromReference,
            int precisionCorrectionFromReference,
            decimal roundingStepFromReference)
        {
            // The containing category is stored without a null check; only Unit, ReferenceUnit and
            // ReferenceUnitAbbreviation depend on it, and they fail when it is missing.
            this.containingCategoryDefinition = containingCategoryDefinition;
            this.unitAbbreviation = unitAbbreviation;
            this.conversionNumeratorFromReference = conversionNumeratorFromReference;
            this.conversionDenominatorFromReference = conversionDenominatorFromReference;
            this.conversionFactorToReference = conversionFactorToReference;
            this.conversionFactorFromReference = conversionFactorFromReference;
            this.precisionCorrectionFromReference = precisionCorrectionFromReference;
            // The factors are stored as given; nothing checks that the factor to the reference and
            // the factor from the reference are reciprocals of each other.
            this.roundingStepFromReference = roundingStepFromReference;
        }
        #endregion Constructors
    }
}
