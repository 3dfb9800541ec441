/*
 * Declares checks for custom unit input: the string-returning members validate a factor or
 * readability given as text, while the others compute readability bounds and precision from a
 * formula and a numeric factor.
 */
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.Loadcell;

namespace PRIRONOR.DaVinci.Devices.Helpers
{
    public interface ICustomUnitValidator
    {
        string ValidateCustomUnitFactor(CustomUnitFormula formula, string customUnitFactor);

        string ValidateCustomUnitReadability(CustomUnitFormula formula, decimal factor, string readability);

        decimal CalculateMinimumCustomUnitReadability(CustomUnitFormula formula, decimal factor);

        decimal CalculateMaximumCustomUnitReadability(CustomUnitFormula formula, decimal factor);

        int CalculateCustomUnitReadabilityPrecision(CustomUnitFormula formula, decimal factor);

        /// <summary>
        /// Unlike the other validators, this one takes a decimal rather than text, with explicit
        /// bounds and a decimal-place limit.
        /// </summary>
        string ValidateRangeAndPrecision(decimal value, decimal minValue, decimal maxValue, int allowedDecimalPlaces);
    }
}
