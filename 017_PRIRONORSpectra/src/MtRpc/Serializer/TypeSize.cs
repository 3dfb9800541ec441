using System;

namespace PRIRONOR.Spectra.MtRpc.Serializer
{
    /// <summary>
    /// Size of primitive type, or the low endian length part string. 
    /// </summary>
    public static class TypeSize
    {
        /// <summary>The size of a primitive UInt64 type.</summary>
        public const byte UInt64 = 8;

        /// <summary>The size of a primitive SInt64 type.</summary>
        public const byte Int64 = 8;

        /// <summary>The size of a primitive UInt32 type.</summary>
        public const byte UInt32 = 4;

        /// <summary>The size of a primitive SInt32 type.</summary>
        public const byte Int32 = 4;

        /// <summary>The size of a primitive UInt16 type.</summary>
        public const byte UInt16 = 2;

        /// <summary>The size of a primitive SInt16 type.</summary>
        public const byte Int16 = 2;

        /// <summary>The size of a primitive UInt8 type.</summary>
        public const byte UInt8 = 1;

        /// <summary>The size of a primitive SInt8 (SByte) type.</summary>
        public const byte Int8 = 1;

        /// <summary>The size of a primitive Bool type.</summary>
        public const byte Bool = 1;

        /// <summary>The size of a primitive Enum type.</summary>
        public const byte Enum = 2;

        /// <summary>The size of a primitive Float64 (double) type.</summary>
        public const byte Float64 = 8;

        /// <summary>The size of a primitive Float32 (single) type.</summary>
        public const byte Float32 = 4;
    }
}
