using System;
using System.Globalization;

namespace PRIRONOR.DaVinci.Base.Helpers
{
    /// <summary>
    /// Parses, rounds and formats decimal numbers culture-independently; the number of decimal
    /// places a value carries (its scale) is its precision.
    /// </summary>
    public static class NumberHelper
    {
        /// <summary>
        /// Parses a number written with '.' or ',' as decimal separator; null when the text is no
        /// number.
        /// </summary>
        public static decimal? ParseDecimalNormalized(string value)
        {
            decimal result;
            if (value == null
                || !decimal.TryParse(value.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out result))
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// Rounds half away from zero to the given number of decimal places and keeps that many
        /// places, adding trailing zeros where needed (12.3 with precision 3 gives 12.300).
        /// </summary>
        public static decimal RoundAndAddUnwantedTrailingZeros(decimal value, int precision)
        {
            var rounded = Math.Round(value, precision, MidpointRounding.AwayFromZero);
            return decimal.Parse(rounded.ToString("F" + precision, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The number of decimal places the value carries, trailing zeros included.
        /// </summary>
        public static int GetPrecision(decimal value)
        {
            return (decimal.GetBits(value)[3] >> 16) & 0xFF;
        }

        public static string ToString(decimal value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The number of places the value must be shifted to the left so that its first significant
        /// digit stands in front of the decimal point: 0.05 gives 2, 11.12 gives -1; 0 for zero.
        /// </summary>
        public static int FirstSignificantIndex(decimal value)
        {
            value = Math.Abs(value);
            if (value == 0)
            {
                return 0;
            }

            var index = 0;
            while (value >= 10)
            {
                value /= 10;
                index--;
            }

            while (value < 1)
            {
                value *= 10;
                index++;
            }

            return index;
        }

        /// <summary>
        /// Multiplies the value by 10 to the power of digits (divides for negative digits).
        /// </summary>
        public static decimal RightShiftDigits(decimal value, int digits)
        {
            for (; digits > 0; digits--)
            {
                value *= 10;
            }

            for (; digits < 0; digits++)
            {
                value /= 10;
            }

            return value;
        }
    }
}
