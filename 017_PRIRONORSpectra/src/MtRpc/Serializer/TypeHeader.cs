using System;

namespace PRIRONOR.Spectra.MtRpc.Serializer
{
    /// <summary>
    ///  Type header ids which indicate the serialized type. This mechanisms affords  a wide compatibility of different  language platforms to
    /// reconstruct the serialized type. Because the deserializer knows the type id the length is such defined.
    /// </summary>
    public static class TypeHeader
    {
        /// <summary>
        /// Unsigned 64 bit type header id, this type header is followed by 8 bytes.
        /// </summary>
        public const byte UInt64 = 15;

        /// <summary>
        /// Signed 64 bit type header id, this type header is follwed by 8 bytes.
        /// </summary>
        public const byte Int64 = 14;

        /// <summary>
        /// Unsigned 32 bit type header id, this type header is followed by 4 bytes.
        /// </summary>
        public const byte UInt32 = 13;

        /// <summary>
        /// Signed 32 bit type header id, this type header is followed by 4 bytes.
        /// </summary>
        public const byte Int32 = 12;

        /// <summary>
        /// Unsigned 16 bit type header id, this type header is followed by 2 bytes.
        /// </summary>
        public const byte UInt16 = 11;

        /// <summary>
        /// Signed 16 bit type header id, this type header is follwed by 2 bytes.
        /// </summary>
        public const byte Int16 = 10;

        /// <summary>
        /// Unsigned 8 bit (byte) type header id , this type header is followed by 1 byte.
        /// </summary>
        public const byte UInt8 = 9;

        /// <summary>
        /// Signed 8 bit (sbyte) data type header id , this type header is followed by 1 byte.
        /// </summary>
        public const byte Int8 = 8;

        /// <summary>
        /// Bool type header id, this type header is followed by 1 byte. The values are interpreted as follows {1: true, other: false}.
        /// </summary>
        public const byte Bool = 7;

        /// <summary>
        /// Enum type header id, this type header is followed by 2 bytes 
        /// which present the Enum used as UInt16 (According StandardXDR rfc4506).
        /// </summary>
        public const byte Enum = 6;

        /// <summary>
        /// Floating point double type header id, , this type header is followed by 8 bytes.
        /// </summary>
        public const byte Float64 = 5;

        /// <summary>
        /// Floating point single type header id, , this type header is followed by 4 bytes.
        /// </summary>
        public const byte Float32 = 4;

        /// <summary>
        /// String type header id, this type header is followed by 3 bytes. The first byte is the length information.
        /// The length is defined in bytes for Utf8, while Unicode length is defined in double byte size. 
        /// 0x00           UTF-8, (in the default case)
        /// 0x20 0x20      Unicode UTF-16. 
        /// the following 2 bytes descibe the (unsigned) length of the string.  
        /// The range of 0 to 65534 is the maximal possible and should be enough.
        /// 
        /// If there are reasons on the table that (more than 32767) character strings need to be transmitted then 
        /// the length information shall be 4 bytes: 
        /// 0x11 00        UTF-8 (the default), 00 followed by a two byte length value.
        /// length1, length2   big endian length information.
        /// ...                following string with length1*256+length2.
        /// </summary>
        public const byte String = 3;

        /// <summary>Custom type. This type must be the only type in a package, no serializer byte are provided with it.</summary>
        public const byte CustomType = 0;
    }
}
