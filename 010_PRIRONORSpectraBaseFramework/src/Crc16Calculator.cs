using System;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.Spectra.BaseFramework {
    
    /// <summary>
    /// A CRC16 calculator.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Crc", Justification = "Design")]
    public class Crc16Calculator {
        /// <summary>
        /// The generator polynomial.
        /// </summary>
        private const ushort Polynomial = 0x1021;

        /// <summary>
        /// Initializes a new instance of the <see cref="Crc16Calculator"/> class.
        /// </summary>
        public Crc16Calculator() {
            // Entry n is the register value after shifting byte n, most significant bit first,
            // into a zero register. Entry 0 is 0 and entry 1 is 0x1021.
            for (var divident = 0; divident < _table.Length; ++divident) {
                ushort value = 0;
                var temp = (ushort)(divident << 8);

                for (var j = 0; j < 8; j++) {
                    // Tests the top bit of the register XORed with the current data bit.
                    if (((value ^ temp) & 0x8000) != 0) {
                        value = (ushort)((value << 1) ^ Polynomial);
                    }
                    else {
                        value <<= 1;
                    }

                    temp <<= 1;
                }

                _table[divident] = value;
            }
        }

        /// <summary>
        /// Computes the checksum value for the given data.
        /// </summary>
        /// <param name="buffer">The data.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="length">The length.</param>
        /// <returns>The computed CRC16 value.</returns>
        public ushort ComputeChecksum(byte[] buffer, int offset, int length) {
            // The register starts at 0xFFFF and no final XOR is applied, so a zero length returns
            // 0xFFFF.
            ushort value = 0xFFFF;

            for (var i = 0; i < length; ++i) {
                // The high byte XORed with the next data byte selects the table entry. If offset
                // plus length runs past the buffer, this throws IndexOutOfRangeException.
                value = (ushort)((value << 8) ^ _table[((value >> 8) ^ (0xFF & buffer[i + offset]))]);
            }

            return value;
        }

        /// <summary>
        /// Computes the checksum value for the given data and returns it as a byte array.
        /// </summary>
        /// <param name="buffer">The data.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="length">The length.</param>
        /// <returns>The CRC16 value as a byte array.</returns>
        public byte[] ComputeChecksumBytes(byte[] buffer, int offset, int length) {
            ushort checksum = ComputeChecksum(buffer, offset, length);

            // The bytes come in the machine's byte order, which is low byte first on little-endian
            // hardware.
            return BitConverter.GetBytes(checksum);
        }

        /// <summary>
        /// Lookup table for the checksum computation.
        /// </summary>
        private readonly ushort[] _table = new ushort[256];
    }
}
