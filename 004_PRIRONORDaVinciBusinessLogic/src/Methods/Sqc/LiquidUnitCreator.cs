using System;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Sequoia.ValueSystem;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc
{
    /// <summary>
    /// Builds custom unit definitions that turn a weighed mass into a liquid volume via a density
    /// in grams per millilitre.
    /// </summary>
    public static class LiquidUnitCreator
    {
        /// <summary>
        /// The reciprocal is rounded to this many significant digits before it becomes the factor.
        /// </summary>
        private const int MaximumAllowedSignificantFactorDigits = 19;

        private const decimal MilliliterToLiterFactor = 0.001m;

        /// <summary>
        /// This method creates a <see cref="CustomUnitDefinition"/> object for a given density and liquid unit.
        /// This <see cref="CustomUnitDefinition"/> object can be used to convert the weighing result 
        /// into masses as well as back into volumes.
        /// </summary>
        /// <param name="liquidDensity">Liquid density value, the conversion will be made using gram/millilitre</param>
        /// <param name="liquidUnit">Liquid unit</param>
        /// <returns>The custom unit definition</returns>
        public static CustomUnitDefinition CreateSqcLiquidCustomUnitDefinition(ValueWithPrecision liquidDensity,
            LiquidUnit liquidUnit)
        {
            decimal reciprocal;
            switch (liquidUnit)
            {
                case LiquidUnit.Liter: // I * 1000 ml / l * d = m -> I = m / d
                    // Example: density 1.25 g/ml gives 0.001 / 1.25 = 0.0008 l per gram.
                    reciprocal = MilliliterToLiterFactor / liquidDensity.Value;
                    break;
                case LiquidUnit.Milliliter: // I = 1 * m / d
                    // Example: density 0.8 g/ml gives 1 / 0.8 = 1.25 ml per gram.
                    reciprocal = 1 / liquidDensity.Value;
                    break;
                case LiquidUnit.Fluidounce:
                    // The density value is first brought into grams through MassUnit conversion
                    // before taking the reciprocal.
                    PhysicalValue<MassUnit> value = new MassValue(liquidDensity.Value, MassUnit.Fluidounce)
                        .Convert(MassUnit.Gram);
                    // A zero density value fails here and in the other branches with a division by
                    // zero.
                    reciprocal = 1 / value.Value;
                    break;
                default:
                    string message = StringHelper.Format(
                        "Liquid unit '{0}' is not supported by CreateSqcLiquidCustomUnitDefinition method",
                        liquidUnit);
                    // Any other unit, including None, is rejected so no definition is built
                    // without a factor.
                    throw new ArgumentOutOfRangeException("liquidUnit", message);
            }

            // Rounding half up keeps the factor a finite decimal that fits the number format
            // string below.
            decimal factor = NumberHelper.RoundHalfUpSignificant(reciprocal, MaximumAllowedSignificantFactorDigits);
            CustomUnitValidator customUnitValidator = new CustomUnitValidator();

            // Because we convert the packaging tare in the grams there is no rounding by customunit validator at all
            decimal calculateMinimumCustomUnitReadability =
                customUnitValidator.CalculateMinimumCustomUnitReadability(CustomUnitFormula.Multiplicative, factor);

            // Readability and factor are stored as strings in the definition, so both are
            // formatted through NumberHelper.
            string minimumReadability = NumberHelper.ToString(calculateMinimumCustomUnitReadability);
            string numberFormat = NumberHelper.ToString(factor);

            // The unit name comes from LiquidUnitStringMapper, so every unit handled in the switch
            // needs a mapping there too.
            CustomUnitDefinition customUnitDefinition = new CustomUnitDefinition(
                LiquidUnitStringMapper.GetStringValue(liquidUnit), CustomUnitFormula.Multiplicative,
                numberFormat, "0", minimumReadability,
                CustomUnitRounding.RoundDecimals, customUnitValidator);
            return customUnitDefinition;
        }        
    }
}
