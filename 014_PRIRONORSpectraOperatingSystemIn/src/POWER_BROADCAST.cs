using System;
using System.Text;
using System.Runtime.InteropServices;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    /// <summary>
    /// An encapsulation of the WindowsCE POWER_BROADCAST struct.
    /// </summary>
    /// <remarks>
    /// Implemented from PM.h (WindowsCE public header).
    /// The struct has trailing data elements that are accessed as raw bytes within the structure.
    /// </remarks>
    internal class POWER_BROADCAST
    {
        /// <summary>
        /// Contains the max bytes required to store a POWER_BROADCAST struct instance.
        /// </summary>
        /// <remarks>
        /// This is computed as follows. First, we have the value for MAX_PATH plus one, 
        /// then add in the three 32-bit values of the struct as specified in PM.h.
        /// </remarks>
        public static readonly int MaxSize =
            261 + (3 * Marshal.SizeOf(typeof(int)));

        /// <summary>
        /// The byte offsets follow the native layout: message, flags and length are 4-byte ints at
        /// 0, 4 and 8, and the UTF-16 state name starts at 12.
        /// </summary>
        private const int OffsetMessage = 0;
        private const int OffsetFlags = 4;
        private const int OffsetLength = 8;

        private const int OffsetSystemPowerState = 12;

        /// <summary>
        /// Allocates enough memory to contain a complete POWER_BROADCAST instance.
        /// </summary>
        private readonly byte[] _rawBuffer = new byte[MaxSize];

        /// <summary>
        /// Gets the power broadcast message.
        /// </summary>
        public PowerBroadcastType Message
        {
            get
            {
                byte[] data = new byte[4];
                // The four bytes are copied into a separate array before conversion; BitConverter
                // reads them in host byte order.
                Array.Copy(_rawBuffer, OffsetMessage, data, 0, data.Length);
                int value = BitConverter.ToInt32(data, 0);
                // Enum.ToObject does not validate the value, so a message code with no matching
                // enum member still comes back as an undefined value.
                return (PowerBroadcastType)Enum.ToObject(typeof(PowerBroadcastType), value);
            }
        }

        /// <summary>
        /// Gets the power broadcast flags.
        /// </summary>
        internal PowerState Flags
        {
            get
            {
                byte[] data = new byte[4];
                Array.Copy(_rawBuffer, OffsetFlags, data, 0, data.Length);
                return (PowerState)BitConverter.ToInt32(data, 0);
            }
        }

        /// <summary>
        /// Gets the system power state.
        /// </summary>
        internal string SystemPowerState
        {
            get
            {
                // The length is a byte count, not a character count, taken from the native struct.
                int length = BitConverter.ToInt32(_rawBuffer, OffsetLength);

                // (length) is supposed to contain the number of bytes starting right after the length, EXCLUDING the null.
                // However some BSP's don't set it this way and add 2 to that total for the terminating null.
                if (length >= 2 && length <= _rawBuffer.Length - OffsetSystemPowerState
                    && _rawBuffer[OffsetSystemPowerState + length - 2] == 0
                    && _rawBuffer[OffsetSystemPowerState + length - 1] == 0)
                {
                    // For example, a reported length of 10 ending in a null becomes 8 bytes, which decode to 4
                    // UTF-16 characters. A length of 0 or 1, or one without a trailing null, is left as it is.
                    length -= 2;
                }

                // This throws if length is negative or runs past the buffer. The buffer holds 273
                // bytes, so at most 261 bytes of text fit after offset 12.
                return Encoding.Unicode.GetString(_rawBuffer, OffsetSystemPowerState, length);
            }
        }

        /// <summary>
        /// Returns the entire byte[] that represents all parts of the WindowsCE POWER_BROADCAST structure.
        /// </summary>
        /// <returns>All bytes that make up the POWER_BROADCAST C-Style struct.</returns>
        public byte[] GetBuffer()
        {
            // This returns the live internal array rather than a copy, so native code can fill it
            // in place and the properties above read what it wrote.
            return _rawBuffer;
        }
    }
}
