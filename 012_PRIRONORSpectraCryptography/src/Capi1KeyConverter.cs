/*
 * Builds and parses CryptoAPI RSA key blobs. A blob is an 8-byte BLOBHEADER, then a 12-byte
 * RSAPUBKEY holding the magic, the modulus bit length and a 4-byte exponent, then the modulus
 * bytes. ToCapi1PublicKeyBlob joins the two headers and the modulus, and Parse reads the exponent
 * and modulus back from the fixed offsets declared below. Parse accepts both the public and the
 * private magic value, so a private blob gives up its modulus and exponent in the same way.
 * Modulus bytes are copied as given in both directions, with no change of byte order.
 */
using System;

namespace PRIRONOR.Spectra.Cryptography
{
    internal static class Capi1KeyConverter
    {
        private const byte PublicKeyStuctPublicKeyValue = 0x06;
        private const UInt32 RsapubkeyPublicKeyMagicValue = 0x31415352;
        private const UInt32 RsapubkeyPrivateKeyMagicValue = 0x32415352;
        /// <summary>
        /// Offsets count from the start of the blob. The 8-byte BLOBHEADER comes first, so the
        /// magic is at 8, the bit length at 12, the exponent at 16 and the modulus from 20.
        /// </summary>
        private const int MagicValueOffset = 8;
        private const int ModulusBitLengthOffset = 12;
        private const int PublicExponentOffset = 16;
        private const int ModulusOffset = 20;

        private static byte[] GetPublicKeyStructBytes()
        {
            // BLOBHEADER structure (8 bytes)
            var publicKeyStructTypeBlobBytes = new[] { PublicKeyStuctPublicKeyValue }; // bType (1) : PUBLICKEYBLOB (0x06)
            var publicKeyStructVersionBlobBytes = new byte[] { 2 }; //bVersion (1): CUR_BLOB_VERSION (2)
            var publicKeyStructReservedBlobBytes = new byte[] { 0x00, 0x00 }; // wReserved (2) : Must be zero
            // BitConverter writes the algorithm id in the machine's byte order, which on
            // little-endian hosts is the order the blob uses.
            var publicKeyStructAlgIdBlobBytes = BitConverter.GetBytes(41984); // aiKeyAlg (4) : CALG_RSA_KEYX (RSA Encryption) (0x0000A400)

            var publicKeyStructArray = new byte[8];
            Buffer.BlockCopy(publicKeyStructTypeBlobBytes, 0, publicKeyStructArray, 0, 1);
            Buffer.BlockCopy(publicKeyStructVersionBlobBytes, 0, publicKeyStructArray, 1, 1);
            Buffer.BlockCopy(publicKeyStructReservedBlobBytes, 0, publicKeyStructArray, 2, 2);
            Buffer.BlockCopy(publicKeyStructAlgIdBlobBytes, 0, publicKeyStructArray, 4, 4);
            return publicKeyStructArray;
        }

        private static byte[] GetRsaPubkeyStructBytes(byte[] modulus, byte[] publicKeyExponent)
        {
            // RsaPubKey Structure (12 Bytes)
            var bytesMagic = BitConverter.GetBytes(RsapubkeyPublicKeyMagicValue); // magic (4) : RSA1 (PUBLICKEYBLOB) RSA2 (PRIVATEKEYBLOB)
            // The bit length comes from the modulus byte count; for example, 256 bytes give 2048.
            var modulusBitLength = BitConverter.GetBytes(modulus.Length * 8);        // bitlen (4)

            var headerSize = bytesMagic.Length; // 4
            var modLength = modulusBitLength.Length; // 4
            var expLength = 4; // 4 Byte for exponent
            var headerArray = new byte[headerSize + modLength + expLength];

            Buffer.BlockCopy(bytesMagic, 0, headerArray, 0, headerSize);
            Buffer.BlockCopy(modulusBitLength, 0, headerArray, headerSize, modLength); // modulus lenght
            // The exponent goes into the last 4-byte slot as given. A shorter exponent leaves the
            // upper bytes zero, and an exponent longer than 4 bytes makes BlockCopy throw.
            Buffer.BlockCopy(publicKeyExponent, 0, headerArray, (headerSize + modLength), publicKeyExponent.Length);
            return headerArray;
        }

        internal static byte[] ToCapi1PublicKeyBlob(byte[] modulus, byte[] exponent)
        {
            var bytesPublicKeyStruct = GetPublicKeyStructBytes();
            var bytesRsaPubkey = GetRsaPubkeyStructBytes(modulus, exponent);

            // The total size is 8 + 12 + the modulus length, for example 276 bytes for a 256-byte
            // modulus.
            var bytesCapi1KeyBlob = new byte[bytesPublicKeyStruct.Length + bytesRsaPubkey.Length + modulus.Length];
            Buffer.BlockCopy(bytesPublicKeyStruct, 0, bytesCapi1KeyBlob, 0, bytesPublicKeyStruct.Length);
            Buffer.BlockCopy(bytesRsaPubkey, 0, bytesCapi1KeyBlob, bytesPublicKeyStruct.Length, bytesRsaPubkey.Length);
            Buffer.BlockCopy(modulus, 0, bytesCapi1KeyBlob, bytesPublicKeyStruct.Length + bytesRsaPubkey.Length, modulus.Length);

            return bytesCapi1KeyBlob;
        }

        /// <exception cref="ArgumentNullException">capi1Blob</exception>
        internal static void Parse(byte[] capi1Blob, out byte[] modulus, out byte[] exponent)
        {
            capi1Blob.CheckNotNull("capi1Blob");
            if (!IsCapi1Blob(capi1Blob))
            {
                throw new ArgumentException("The blob must represent a public or private key in Capi1 format.", "capi1Blob");
            }

            // Parse Public Exponent
            const int fourBytes = 4;
            exponent = new byte[fourBytes];
            Buffer.BlockCopy(capi1Blob, PublicExponentOffset, exponent, 0, fourBytes);

            // Calculate ModulusBitLength (4 bytes) into ModulusSize ( / 8)
            var modulusSize = BitConverter.ToInt32(capi1Blob, ModulusBitLengthOffset) / 8;
            modulus = new byte[modulusSize];
            Buffer.BlockCopy(capi1Blob, ModulusOffset, modulus, 0, modulusSize);
        }

        private static bool IsCapi1Blob(byte[] blob)
        {
            const int fourBytes = 4;
            // At least 12 bytes are needed to read the 4-byte magic at offset 8, so shorter blobs
            // count as not being Capi1 blobs.
            if (blob.Length < MagicValueOffset + fourBytes)
            {
                return false;
            }

            var magicValue = BitConverter.ToUInt32(blob, MagicValueOffset);
            return magicValue == RsapubkeyPublicKeyMagicValue || magicValue == RsapubkeyPrivateKeyMagicValue;
        }
    }
}
