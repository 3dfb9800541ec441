/*
 * Converts density values between gram per cubic centimeter, kilogram per cubic meter and gram per
 * liter. The value is scaled by the ratio of the two units' factors against kilogram per cubic
 * meter, and a correction derived from that ratio is added to its precision.
 */
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Devices.Utilities;
using System;
using System.Linq;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination
{
	public static class DensityUnitExtensions
	{
		/// <summary>
		/// Converts a density value from the source unit to the target unit.
		/// </summary>
		public static ValueWithPrecision ConvertTo(this DensityUnit sourceUnit, DensityUnit targetUnit, decimal? value)
		{
			var sourceValue = ValueWithPrecision.Create(value);
			return ConvertTo(sourceUnit, targetUnit, sourceValue);
		}

		public static ValueWithPrecision ConvertTo(this DensityUnit sourceUnit, DensityUnit targetUnit, ValueWithPrecision value)
		{
			if (value == null)
			{
				return null;
			}
			// Equal units return the input instance itself, with value and precision untouched.
			if (sourceUnit == targetUnit)
			{
				return value;
			}
			var multiplicationFactor = GetMultiplicationFactor(sourceUnit, targetUnit);
			var precisionCorrection = GetPrecisionCorrection(multiplicationFactor);
			var convertedValue = value.Value * multiplicationFactor;
			// The checked context makes an int overflow of the summed precision throw
			// OverflowException instead of wrapping.
			var resultPrecision = checked(value.Precision + precisionCorrection);
			var result = ValueWithPrecision.Create(convertedValue, resultPrecision);
			return result;
		}

		private static decimal GetMultiplicationFactor(DensityUnit sourceUnit, DensityUnit targetUnit)
		{
			var sourceUnitsPerKilogramPerCubicMeter = GetMultiplicationFactorAgainstKilogramPerCubicMeter(sourceUnit);
			var targetUnitsPerKilogramPerCubicMeter = GetMultiplicationFactorAgainstKilogramPerCubicMeter(targetUnit);
			// Example: GramPerCubicCentimeter to KilogramPerCubicMeter gives 1 / 0.001 = 1000; the
			// reverse gives 0.001.
			var result = targetUnitsPerKilogramPerCubicMeter / sourceUnitsPerKilogramPerCubicMeter;
			return result;
		}

		private static decimal GetMultiplicationFactorAgainstKilogramPerCubicMeter(DensityUnit unit)
		{
			switch (unit)
			{
				case DensityUnit.GramPerCubicCentimeter:
					return 0.001m;

				case DensityUnit.KilogramPerCubicMeter:
					return 1m;

				// Gram per liter equals kilogram per cubic meter numerically.
				case DensityUnit.GramPerLiter:
					return 1m;

				default:
					throw new ArgumentOutOfRangeException($"Unknown density unit: {unit}");
			}
		}

		private static int GetPrecisionCorrection(decimal multiplicationFactor)
		{
			// Factors of 10 or more subtract their reciprocal's precision, so 1000 subtracts the
			// precision of 0.001; smaller factors add their own.
			var result =
				multiplicationFactor >= 10 ?
				-NumberHelper.GetPrecision(1 / multiplicationFactor) :
				NumberHelper.GetPrecision(multiplicationFactor);
			return result;
		}
	}
}
