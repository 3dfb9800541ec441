using System;

namespace PRIRONOR.DaVinci.Base.Helpers
{
    /// <summary>
    /// Converts between <see cref="decimal"/> and the IEEE 754-2008 decimal32 / decimal64 formats
    /// (binary integer decimal encoding, bytes in little-endian order like the rest of the RFID tag
    /// data): value = coefficient * 10^(exponent - bias). NaN and infinity read as null.
    /// </summary>
    public static class DecimalNumber
    {
        private const int Decimal64Bias = 398;
        private const int Decimal32Bias = 101;
        private const ulong Decimal64MaxCoefficient = 9999999999999999;
        private const ulong Decimal32MaxCoefficient = 9999999;

        public static decimal? ConvertDecimal64ToDecimal(byte[] data, int offset)
        {
            var bits = BitConverter.ToUInt64(data, offset);
            var negative = (bits >> 63) != 0;
            if (((bits >> 61) & 0x3) != 0x3)
            {
                return ToDecimal(negative, bits & ((1UL << 53) - 1), (int)((bits >> 53) & 0x3FF) - Decimal64Bias);
            }

            if (((bits >> 59) & 0x3) == 0x3)
            {
                // Infinity or NaN.
                return null;
            }

            return ToDecimal(negative, (0x4UL << 51) | (bits & ((1UL << 51) - 1)), (int)((bits >> 51) & 0x3FF) - Decimal64Bias);
        }

        public static decimal? ConvertDecimal32ToDecimal(byte[] data, int offset)
        {
            var bits = BitConverter.ToUInt32(data, offset);
            var negative = (bits >> 31) != 0;
            if (((bits >> 29) & 0x3) != 0x3)
            {
                return ToDecimal(negative, bits & ((1U << 23) - 1), (int)((bits >> 23) & 0xFF) - Decimal32Bias);
            }

            if (((bits >> 27) & 0x3) == 0x3)
            {
                // Infinity or NaN.
                return null;
            }

            return ToDecimal(negative, (0x4U << 21) | (bits & ((1U << 21) - 1)), (int)((bits >> 21) & 0xFF) - Decimal32Bias);
        }

        public static byte[] ConvertDecimalToDecimal64(decimal value)
        {
            int exponent;
            var coefficient = GetCoefficient(value, Decimal64MaxCoefficient, out exponent);
            ulong bits = value < 0 ? 1UL << 63 : 0;
            var biasedExponent = (ulong)(exponent + Decimal64Bias);
            bits |= coefficient < (1UL << 53)
                ? (biasedExponent << 53) | coefficient
                : (0x3UL << 61) | (biasedExponent << 51) | (coefficient & ((1UL << 51) - 1));
            return BitConverter.GetBytes(bits);
        }

        public static byte[] ConvertDecimalToDecimal32(decimal value)
        {
            int exponent;
            var coefficient = (uint)GetCoefficient(value, Decimal32MaxCoefficient, out exponent);
            uint bits = value < 0 ? 1U << 31 : 0;
            var biasedExponent = (uint)(exponent + Decimal32Bias);
            bits |= coefficient < (1U << 23)
                ? (biasedExponent << 23) | coefficient
                : (0x3U << 29) | (biasedExponent << 21) | (coefficient & ((1U << 21) - 1));
            return BitConverter.GetBytes(bits);
        }

        /// <summary>
        /// The decimal digits of the value as an integer with its power of ten, rounded half to
        /// even until the coefficient fits.
        /// </summary>
        private static ulong GetCoefficient(decimal value, ulong maxCoefficient, out int exponent)
        {
            var parts = decimal.GetBits(value);
            exponent = -((parts[3] >> 16) & 0xFF);
            var coefficient = new decimal(parts[0], parts[1], parts[2], false, 0);
            while (coefficient > maxCoefficient)
            {
                coefficient = Math.Round(coefficient / 10, MidpointRounding.ToEven);
                exponent++;
            }

            return (ulong)coefficient;
        }

        private static decimal ToDecimal(bool negative, ulong coefficient, int exponent)
        {
            decimal result = coefficient;
            for (; exponent > 0; exponent--)
            {
                result *= 10;
            }

            if (exponent < 0 && exponent >= -28)
            {
                var parts = decimal.GetBits(result);
                result = new decimal(parts[0], parts[1], parts[2], false, (byte)-exponent);
            }
            else
            {
                for (; exponent < 0; exponent++)
                {
                    result /= 10;
                }
            }

            return negative ? -result : result;
        }
    }
}
