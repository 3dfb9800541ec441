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
        public static decimal? ParseDecimalNormalized(this string value)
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
        public static decimal RoundAndAddUnwantedTrailingZeros(this decimal value, int digitsAfterTheDecimalPoint)
        {
            var rounded = Math.Round(value, digitsAfterTheDecimalPoint, MidpointRounding.AwayFromZero);
            return decimal.Parse(rounded.ToString("F" + digitsAfterTheDecimalPoint, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The number of decimal places the value carries, trailing zeros included.
        /// </summary>
        public static int GetPrecision(this decimal value)
        {
            return (decimal.GetBits(value)[3] >> 16) & 0xFF;
        }

        public static int? GetPrecision(this decimal? value)
        {
            return value == null ? (int?)null : GetPrecision(value.Value);
        }

        public static string ToString(decimal value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The invariant text of the value; null without a value.
        /// </summary>
        public static string ToString(decimal? value)
        {
            return value == null ? null : ToString(value.Value);
        }

        public static string ToString(int value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        public static string ToString(int? value)
        {
            return value == null ? null : ToString(value.Value);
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
        public static int? ParseInt(this string value)
        {
            int result;
            return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : (int?)null;
        }

        public static uint? ParseUInt(this string value)
        {
            uint result;
            return uint.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : (uint?)null;
        }

        public static short? ParseShort(this string value)
        {
            short result;
            return short.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : (short?)null;
        }

        public static ushort? ParseUShort(this string value)
        {
            ushort result;
            return ushort.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : (ushort?)null;
        }

        public static byte? ParseByte(this string value)
        {
            byte result;
            return byte.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : (byte?)null;
        }

        public static long? ParseLong(this string value)
        {
            long result;
            return long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : (long?)null;
        }

        public static ulong? ParseULong(this string value)
        {
            ulong result;
            return ulong.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : (ulong?)null;
        }

        /// <summary>
        /// Parses an invariant number ('.' as decimal separator); null when the text is no number.
        /// The decimal keeps the places written, so "1.50" gives 1.50.
        /// </summary>
        public static decimal? ParseDecimal(this string value)
        {
            decimal result;
            return decimal.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : (decimal?)null;
        }

        public static double? ParseDouble(this string value)
        {
            double result;
            return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : (double?)null;
        }

        public static float? ParseFloat(this string value)
        {
            float result;
            return float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : (float?)null;
        }

        /// <summary>
        /// The number of decimal places the number text carries ("1.500" gives 3); null when the
        /// text is no number.
        /// </summary>
        public static int? GetPrecision(this string value)
        {
            var number = ParseDecimal(value);
            return number == null ? (int?)null : GetPrecision(number.Value);
        }

        /// <summary>
        /// The number of digits behind the decimal separator ('.' or ',') of a number text; 0 when
        /// it has none: "12.345" gives 3.
        /// </summary>
        public static int GetPositionOfDecimalPoint(string value)
        {
            var index = value.Trim().LastIndexOfAny(new[] { '.', ',' });
            return index < 0 ? 0 : value.Trim().Length - index - 1;
        }

        /// <summary>
        /// The number of digits in front of the decimal point: 123.45 gives 3, 0.5 gives 1.
        /// </summary>
        public static int GetWholeNumberDigits(decimal value)
        {
            return Math.Truncate(Math.Abs(value)).ToString(CultureInfo.InvariantCulture).Length;
        }

        /// <summary>
        /// Brings the value to exactly the given number of decimal places (rounding half away from
        /// zero or adding trailing zeros); without a precision the value stays as it is.
        /// </summary>
        public static decimal EnsurePrecision(this decimal value, int? precision)
        {
            return precision == null ? value : RoundAndAddUnwantedTrailingZeros(value, precision.Value);
        }

        public static decimal? EnsurePrecision(this decimal? value, int? precision)
        {
            return value == null ? (decimal?)null : EnsurePrecision(value.Value, precision);
        }

        /// <summary>
        /// True when both values are equal and carry the same number of decimal places, so 1.5 and
        /// 1.50 differ (unlike ==).
        /// </summary>
        public static bool IsSame(this decimal value, decimal other)
        {
            return value == other && GetPrecision(value) == GetPrecision(other);
        }

        public static bool IsSame(this decimal? value, decimal? other)
        {
            return value == null || other == null ? value == other : IsSame(value.Value, other.Value);
        }

        /// <summary>
        /// Rounds towards positive infinity to the given number of decimal places and keeps that
        /// many places: 0.0034 with 3 places gives 0.004, -1.25 with 1 place gives -1.2.
        /// </summary>
        public static decimal RoundUpAndAddUnwantedTrailingZeros(decimal value, int precision)
        {
            return RoundToPlaces(value, precision, Math.Ceiling);
        }

        /// <summary>
        /// Rounds towards negative infinity to the given number of decimal places and keeps that
        /// many places: 220.37 / 0.05 with 0 places gives 4407.
        /// </summary>
        public static decimal RoundDownAndAddUnwantedTrailingZeros(decimal value, int precision)
        {
            return RoundToPlaces(value, precision, Math.Floor);
        }

        /// <summary>
        /// Rounds towards positive infinity to the given number of significant digits:
        /// -123456 with 3 digits gives -123000.
        /// </summary>
        public static decimal RoundUpSignificantAndAddUnwantedTrailingZeros(decimal value, int significantDigits)
        {
            return RoundToPlaces(value, significantDigits - 1 + FirstSignificantIndex(value), Math.Ceiling);
        }

        /// <summary>
        /// Rounds towards negative infinity to the given number of significant digits:
        /// 0.012345 with 3 digits gives 0.0123.
        /// </summary>
        public static decimal RoundDownSignificantAndAddUnwantedTrailingZeros(decimal value, int significantDigits)
        {
            return RoundToPlaces(value, significantDigits - 1 + FirstSignificantIndex(value), Math.Floor);
        }

        /// <summary>
        /// Rounds half away from zero to the given number of significant digits: 1/0.997 with 5
        /// digits gives 1.0030.
        /// </summary>
        public static decimal RoundHalfUpSignificant(decimal value, int significantDigits)
        {
            return RoundToPlaces(value, significantDigits - 1 + FirstSignificantIndex(value), x => Math.Round(x, MidpointRounding.AwayFromZero));
        }

        /// <summary>
        /// Rounds the value to a whole number of units of the given decimal place (tens for -1) with
        /// the given rounding and keeps that many places (none for places of 0 or less).
        /// </summary>
        private static decimal RoundToPlaces(decimal value, int places, Func<decimal, decimal> round)
        {
            var rounded = RightShiftDigits(round(RightShiftDigits(value, places)), -places);
            return RoundAndAddUnwantedTrailingZeros(rounded, Math.Max(places, 0));
        }
    }
}
