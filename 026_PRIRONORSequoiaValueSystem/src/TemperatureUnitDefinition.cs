namespace PRIRONOR.Sequoia.ValueSystem
{
    using System;

    /// <summary>
    /// Primary class to hold the conversion details of a unit.
    /// </summary>
    [Serializable]
    internal class TemperatureUnitDefinition
        : UnitDefinition<TemperatureUnit>, ITemperatureUnitDefinition
    {
        #region Fields
        
        /// <summary> The offset from reference. </summary>
        private decimal offsetFromReference;

        #endregion Fields

        #region Properties
        
        /// <summary> Gets the offset from reference. </summary>
        /// <value> The offset from reference. </value>
        public decimal OffsetFromReference
        {
            get
            {
                // This is the value of the reference temperature expressed in this unit. A
                // conversion subtracts the offset of the source unit before scaling and adds the
                // offset of the target unit afterwards.
                return this.offsetFromReference;
            }
        }

        #endregion Properties

        #region Constructors
        
        /// <summary>
        /// Initializes a new instance of the TemperatureUnitDefinition class. 
        /// </summary>
        /// <param name="containingCategoryDefinition"> The unit category definition that contains the newly created unit definition. </param>
        /// <param name="unitAbbreviation"> The not localized unit abbreviation. </param>
        /// <param name="conversionNumeratorFromReference"> The conversion numerator from the reference. </param>
        /// <param name="conversionDenominatorFromReference"> The conversion denominator from the reference. </param>
        /// <param name="conversionFactorToReference"> The conversion factor to the reference. </param>
        /// <param name="conversionFactorFromReference"> The conversion factor from the reference. </param>
        /// <param name="precisionCorrectionFromReference"> The precision correction of the conversion from the reference. </param>
        /// <param name="roundingStepFromReference"> The rounding step from the reference. </param>
        /// <param name="offsetFromReference"> The offset from the reference. </param>
        internal TemperatureUnitDefinition(
            UnitCategoryDefinition<TemperatureUnit> containingCategoryDefinition,
            string unitAbbreviation,
            decimal? conversionNumeratorFromReference,
            decimal? conversionDenominatorFromReference,
            decimal conversionFactorToReference,
            decimal conversionFactorFromReference,
            int precisionCorrectionFromReference,
            decimal roundingStepFromReference,
            decimal offsetFromReference)
        : base(
            containingCategoryDefinition,
            unitAbbreviation,
            conversionNumeratorFromReference,
            conversionDenominatorFromReference,
            conversionFactorToReference,
            conversionFactorFromReference,
            precisionCorrectionFromReference,
            roundingStepFromReference)
        {
            // The offset matters only for absolute temperatures; a difference between two
            // temperatures has no offset.
            this.offsetFromReference = offsetFromReference; 
        }

        #endregion Constructors
    }
}
