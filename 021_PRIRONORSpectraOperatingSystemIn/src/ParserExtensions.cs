using GoldParser;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    /// <summary>
    /// Provides extension methods on the registry parsers to create new objects.
    /// </summary>
    internal static class ParserExtensions
    {
        /// <summary>
        /// Returns the data of the reduced parser instance.
        /// </summary>
        /// <typeparam name="T">Type of the resulting data.</typeparam>
        /// <param name="r">Reduction instance.</param>
        /// <param name="index">Index of the reduced data.</param>
        /// <returns>The reduced data object.</returns>
        public static T GetData<T>(this Reduction r, int index)
        {
            // Direct cast: throws InvalidCastException if the child holds another type, and
            // unboxing a null child into a value type throws as well.
            return (T)r[index].Data;
        }

        /// <summary>
        /// Returns the unquoted data of the reduced parser instance.
        /// </summary>
        /// <param name="r">Reduction instance.</param>
        /// <param name="index">Index of the reduced data.</param>
        /// <returns>The unquoted string value.</returns>
        public static string GetUnquotedString(this Reduction r, int index)
        {
            // Removes a single leading and a single trailing quote, so a value ending in an escaped
            // quote keeps it.
            var value = r[index].Data as string;
            int start = value.TrimStart(Constants.Quotes).Length < value.Length ? 1 : 0;
            int end = value.TrimEnd(Constants.Quotes).Length < value.Length ? 1 : 0;
            return value.Substring(start, Math.Max(0, value.Length - start - end));
        }

        /// <summary>
        /// Converts a reduced hex-string to an integer.
        /// </summary>
        /// <param name="r">Reduction instance.</param>
        /// <param name="index">Index of the reduced data.</param>
        /// <returns>The integer value.</returns>
        public static int GetInteger(this Reduction r, int index)
        {
            var strValue = GetData<string>(r, index);
            try
            {
                // AllowHexSpecifier takes digits without a "0x" prefix; "ffffffff" parses to -1,
                // while nine or more significant digits overflow.
                return Int32.Parse(strValue, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
            }
            catch (OverflowException ex)
            {
                // The child token's position is reported, which points at the literal itself
                // rather than wherever the parser stopped.
                var pos = r[index].Position;
                throw new RegistryFileSyntaxException(
                    string.Format(
                            CultureInfo.InvariantCulture,
                            "Syntax Error near line {0}, column {1}: DWORD value out of range",
                            pos.Line,
                            pos.Column),
                    ex);
            }
        }

        /// <summary>
        /// Converts a reduced hex-string to a byte.
        /// </summary>
        /// <param name="r">Reduction instance.</param>
        /// <param name="index">Index of the reduced data.</param>
        /// <returns>The byte value.</returns>
        public static byte GetByte(this Reduction r, int index)
        {
            var strValue = GetData<string>(r, index);
            try
            {
                // Accepts at most two significant hex digits; "100" overflows and is reported as a
                // syntax error.
                return Byte.Parse(strValue, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
            }
            catch (OverflowException ex)
            {
                var pos = r[index].Position;
                throw new RegistryFileSyntaxException(
                    string.Format(
                            CultureInfo.InvariantCulture,
                            "Syntax Error near line {0}, column {1}: BYTE value out of range",
                            pos.Line,
                            pos.Column),
                    ex);
            }
        }

        /// <summary>
        /// Returns the data of the reduced parser instance.
        /// </summary>
        /// <param name="r">Reduction instance.</param>
        /// <param name="index">Index of the reduced data.</param>
        /// <returns>The reduced data object.</returns>
        public static object GetData(this Reduction r, int index)
        {
            return r[index].Data;
        }

        /// <summary>
        /// Adds a value entry to the given registry key entry in a nullable manner.
        /// </summary>
        /// <param name="entry">Registry key entry to add the value to</param>
        /// <param name="value">Value to add</param>
        public static void AddValueNullable(this RegistryKeyEntry entry, RegistryValueEntry value)
        {
            // Optional productions reduce to null when absent, so null values are skipped instead
            // of stored.
            if (value != null)
            {
                entry.AddValue(value);
            }
        }

        /// <summary>
        /// Adds a set of value entries to the given registry key entry in a nullable manner.
        /// </summary>
        /// <param name="entry">Registry key entry to add the value to</param>
        /// <param name="value">Value to add</param>
        public static void AddValueRangeNullable(this RegistryKeyEntry entry, IEnumerable<RegistryValueEntry> value)
        {
            if (value != null)
            {
                entry.AddValueRange(value);
            }
        }
    }
}
