/*
 * Reinterprets integers between signed and unsigned or narrower types with plain casts. Unless the
 * build enables checked arithmetic, out-of-range values wrap by keeping the low-order bits instead
 * of throwing. Each method is the single cast between one pair of types.
 */
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.Base.Helpers
{
    public static class CastExtensions
    {
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", 
            MessageId = "short",
            Justification = "Method is for data type 'byte'")]
        public static byte CastToByte(this int number)
        {
            // Keeps the low 8 bits: 300 becomes 44, and -1 becomes 255.
            return (byte)number;
        }

        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", 
            MessageId = "short",
            Justification = "Method is for data type 'short'")]
        public static short CastToShort(this ushort number)
        {
            // Values above 32767 go negative: 40000 becomes 40000 - 65536 = -25536.
            return (short)number;
        }

        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", 
            MessageId = "ushort",
            Justification = "Method is for data type 'ushort'")]
        public static ushort CastToUShort(this short number)
        {
            // Negative values wrap upward: -1 becomes 65535.
            return (ushort)number;
        }

        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", 
            MessageId = "int",
            Justification = "Method is for data type 'int'")]
        public static int CastToInt(this uint number)
        {
            // Values above int.MaxValue go negative: 3000000000 becomes 3000000000 - 4294967296 =
            // -1294967296.
            return (int)number;
        }

        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", 
            MessageId = "uint",
            Justification = "Method is for data type 'uint'")]
        public static uint CastToUInt(this int number)
        {
            // -1 becomes 4294967295; non-negative values are unchanged.
            return (uint)number;
        }

        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", 
            MessageId = "long",
            Justification = "Method is for data type 'long'")]
        public static long CastToLong(this ulong number)
        {
            // ulong.MaxValue becomes -1; values up to long.MaxValue are unchanged.
            return (long)number;
        }

        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", 
            MessageId = "ulong",
            Justification = "Method is for data type 'ulong'")]
        public static ulong CastToULong(this long number)
        {
            // -1 becomes 18446744073709551615.
            return (ulong)number;
        }
    }
}
