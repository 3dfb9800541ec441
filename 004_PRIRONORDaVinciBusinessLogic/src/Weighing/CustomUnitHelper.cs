/*
 * Builds a piece-counting custom unit named PCS from an average piece weight. Its factor is the
 * reciprocal of that weight, rounded and turned into text. The validator it attaches delegates
 * every check and range calculation to ValidationHelper.
 */
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;

namespace PRIRONOR.DaVinci.BusinessLogic.Weighing
{
    /// <summary>
    /// Stateless helper used when a piece weight must become a display custom unit.
    /// </summary>
    public static class CustomUnitHelper
    {
        /// <summary>
        /// With an average piece weight of 0.25 the factor is 1 / 0.25 = 4, and the multiplicative
        /// formula turns a weight of 1 into 4 PCS. A weight of zero throws DivideByZeroException.
        /// </summary>
        public static CustomUnitDefinition CreatePieceCountingCustomUnitDefinition(decimal averageWeightOfOnePiece)
        {
            decimal factor = 1 / averageWeightOfOnePiece;

            // Calculate the displayed factor
            decimal rounded = NumberHelper.RoundUpAndAddUnwantedTrailingZeros(factor, 9);

            // CustomUnitDefinition receives the factor as text, so the rounded decimal is
            // converted with NumberHelper rather than ToString.
            string customUnitFactor = NumberHelper.ToString(rounded);
            // Readability is fixed at 1 regardless of the piece weight.
            string readability = "1";
            
            // The validator instance travels with the definition, so later edits of factor or
            // readability go through the ValidationHelper rules.
            CustomUnitDefinition customUnitDefinition = new CustomUnitDefinition(
                "PCS", CustomUnitFormula.Multiplicative, customUnitFactor, readability, new CustomUnitValidator());
            return customUnitDefinition;
        }
    }

    /// <summary>
    /// Holds no state; each member forwards its arguments unchanged to the ValidationHelper method
    /// of the same name and returns its result.
    /// </summary>
    public class CustomUnitValidator : ICustomUnitValidator
    {
        public string ValidateCustomUnitFactor(CustomUnitFormula formula, string customUnitFactor)
        {
            string error = ValidationHelper.ValidateCustomUnitFactor(formula, customUnitFactor);
            return error;
        }

        /// <summary>
        /// The factor is passed as a decimal here, while ValidateCustomUnitFactor receives it as
        /// text.
        /// </summary>
        public string ValidateCustomUnitReadability(
            CustomUnitFormula formula, 
            decimal factor,
            string readability)
        {
            return ValidationHelper.ValidateCustomUnitReadability(formula, factor, readability);
        }

        public decimal CalculateMinimumCustomUnitReadability(
            CustomUnitFormula formula, 
            decimal factor)
        {
            return ValidationHelper.CalculateMinimumCustomUnitReadability(formula, factor);
        }

        public decimal CalculateMaximumCustomUnitReadability(
            CustomUnitFormula formula, 
            decimal factor)
        {
            return ValidationHelper.CalculateMaximumCustomUnitReadability(formula, factor);
        }

        public int CalculateCustomUnitReadabilityPrecision(CustomUnitFormula formula, decimal factor)
        {
            return ValidationHelper.CalculateCustomUnitReadabilityPrecision(formula, factor);
        }

        public string ValidateRangeAndPrecision(decimal value, decimal minValue, decimal maxValue, int allowedDecimalPlaces)
        {
            return ValidationHelper.ValidateRangeAndPrecision(value, minValue, maxValue, allowedDecimalPlaces);
        }
    }
}
