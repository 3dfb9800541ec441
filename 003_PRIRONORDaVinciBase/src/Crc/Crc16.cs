using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Base.Crc
{
    /// <summary>
    /// Provides methods for the Crc16 calculation.
    /// </summary>
    public static class Crc16
    {
        /// <summary>
        /// The standard crc-16 polynomial used in the RS232 protocol.
        /// </summary>
        private const ushort Polynomial = 0x1021;

        /// <summary>
        /// The table with pre-calculated values.
        /// </summary>
        private static readonly ushort[] Table = new ushort[256];

        /// <summary>
        /// Static constructor to calculate the pre-defined values for the crc-16 bits.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
        static Crc16()
        {
            // Each table entry is the CRC state after shifting one byte value through eight
            // polynomial steps, so the runtime loop handles a byte per lookup.
            ushort wCrc;

            // Calculate a fast lookup table
            for (ushort wTableCounter = 0; wTableCounter < Table.Length; wTableCounter = checked((ushort)(wTableCounter + 1)))
            {
                // Initialize for this table counter
                wCrc = wTableCounter;
                // The byte is placed in the high half because this CRC is MSB-first; values up to
                // 255 shifted by 8 fit in 16 bits.
                wCrc = checked((ushort)(wCrc << 8));

                // Loop 8 times to create the lookup table for this entry
                for (byte bCounter = 0; bCounter < 8; bCounter = checked((byte)(bCounter + 1u)))
                {
                    // Check if the high bit is set to 1
                    if ((wCrc & 0x8000) != 0)
                    {
                        // Unchecked on purpose: the shift overflows 16 bits when the high bit is
                        // set and the cast drops that bit before the XOR.
                        wCrc = (ushort)((wCrc << 1) ^ Polynomial);
                    }
                    else
                    {
                        wCrc = checked((ushort)(wCrc << 1));
                    }
                }

                // Store the value for this entry
                Table[wTableCounter] = wCrc;
            }
        }

        /// <summary>
        /// Computes the crc-16 checksum for the specified data.
        /// </summary>
        /// <remarks>
        /// NOTE: This method uses the standard 16bit crc algorithm based on 0x1021
        /// polynomial. This may differ from the actual standard implementation of 16 bit crcspecified in MIL-STD-188, RS-232 or other 16-bit crc standards.
        /// </remarks>
        /// <param name="data">The data to compute the checksum for.</param>
        /// <returns>The crc16 for the specified data.</returns>
        public static ushort ComputeChecksum(byte[] data)
        {
            // Starting value is 0 with no final XOR; an empty array returns 0.
            ushort wCrc = 0;

            // Calculate the checksum
            for (int i = 0; i < data.Length; i = checked(i + 1))
            {
                // Calculate the lookup
                byte bLookup = checked((byte)(((wCrc >> 8) ^ data[i]) & 0xff));

                // Update the crc value using the lookup table entry
                wCrc = checked((ushort)((wCrc << 8) & 0xffff ^ Table[bLookup]));
            }

            return wCrc;
        }
    }
}
