/*
 * Represents an RSA public key, built either from a CryptoAPI public key blob or from a modulus
 * and exponent that are first assembled into such a blob. Either way, the constructor parses the
 * blob once and keeps the modulus, the exponent and the blob. The getters return copies.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Security.Cryptography;

namespace PRIRONOR.Spectra.Cryptography
{
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Rsa")]
    public class RsaPublicKey
    {
        private readonly byte[] _modulus;
        private readonly byte[] _exponent;
        private readonly byte[] _capi1Blob;

        /// <exception cref="ArgumentNullException">publicCapi1Blob</exception>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Capi")]
        public RsaPublicKey(byte[] publicCapi1Blob)
        {
            publicCapi1Blob.CheckNotNull("publicCapi1Blob");

            byte[] modulus, exponent;
            Capi1KeyConverter.Parse(publicCapi1Blob, out modulus, out exponent);
            _modulus = modulus;
            _exponent = exponent;
            // Parse fills new arrays for the modulus and exponent, but the blob itself is kept as
            // the caller's array.
            _capi1Blob = publicCapi1Blob;
        }

        /// <summary>
        /// The exponent read back is always 4 bytes long. An exponent given as 01 00 01 comes back
        /// from GetExponent as 01 00 01 00.
        /// </summary>
        public RsaPublicKey(byte[] modulus, byte[] exponent)
            : this(Capi1KeyConverter.ToCapi1PublicKeyBlob(modulus, exponent))
        {
        }

        public int KeyBitLength
        {
            get
            {
                // The key size comes from a fresh provider that imports the blob on each read, not
                // from the stored modulus length.
                var rsa = new RSACryptoServiceProvider();
                rsa.ImportCspBlob(_capi1Blob);
                return rsa.KeySize;
            }
        }

        public byte[] GetExponent()
        {
            // Avoids Code Analysis warnings about exposing our internal (byte) arrays
            return _exponent.ToArray();
        }

        public byte[] GetModulus()
        {
            // Avoids Code Analysis warnings about exposing our internal (byte) arrays
            return _modulus.ToArray();
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Capi")]
        public byte[] GetCapi1Blob()
        {
            // Avoids Code Analysis warnings about exposing our internal (byte) arrays
            return _capi1Blob.ToArray();
        }

    }
}
