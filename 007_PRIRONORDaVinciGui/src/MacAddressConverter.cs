using System;
using System.Globalization;
using System.Linq;
using System.Text;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The mac address converter.
    /// </summary>
    /// <remarks>
    /// The first bit is always the least significant bit.
    /// Logic is: Take the incoming ulong and transform it into a hex string.
    /// Then reverse it and add ':' after each 2 chars
    /// </remarks>
    internal class MacAddressConverter
    {
        #region Public Methods and Operators

        /// <summary>
        /// The convert ulong to mac address.
        /// </summary>
        /// <param name="value"> The value. </param>
        /// <returns> The converted address. </returns>
        public static string ConvertUlongToMacAddress(ulong value)
        {
            // Only the lower 48 bits, that is 12 hex digits, can be represented. Larger values
            // throw.
            if (value > 0xffffffffffff)
            {
                throw new ArgumentOutOfRangeException(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "The value representing the MAC address is larger than the maximum: {0}. The maximum is {1}",
                        value,
                        0xffffffffffff));
            }

            // The digits are reversed so that padding with zeros and grouping both work from the
            // least significant digit.
            var reverseHex = value.ToString("X", CultureInfo.InvariantCulture).Reverse().ToArray();
            var sb = new StringBuilder();

            // Always exactly 12 digits in 6 pairs. Zero gives "00:00:00:00:00:00".
            for (int i = 0; i < 12; i++)
            {
                if (i % 2 == 0 && i != 0)
                {
                    sb.Append(":");
                }

                // Positions past the real digits are filled with "0", which becomes leading zeros
                // after the final reverse.
                if (i <= reverseHex.Length - 1)
                {
                    sb.Append(reverseHex[i]);
                }
                else
                {
                    sb.Append("0");
                }
            }

            // Reversing again restores digit order, and the colons stay between pairs. For
            // example, 0x1A2B3C becomes "C3:B2:A1:00:00:00" and then "00:00:00:1A:2B:3C".
            return new string(sb.ToString().Reverse().ToArray());
        }

        #endregion
    }
}
