/*
 * Encrypts and decrypts short byte arrays with RSA using PKCS#1 v1.5 padding, which is selected by
 * passing false for OAEP. Each call imports the key's Capi1 blob into a new
 * RSACryptoServiceProvider. Provider failures are rethrown as SpectraInvalidOperationException,
 * while the data checks run before the try and throw directly.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;
using PRIRONOR.Spectra.BaseFramework.Exceptions;

namespace PRIRONOR.Spectra.Cryptography
{
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Rsa")]
    public static class RsaAlgorithm
    {
        /// <summary>
        /// PKCS#1 v1.5 padding takes at least 11 bytes of the modulus-sized block, which limits the
        /// plaintext length.
        /// </summary>
        private const int MinimumPaddingSize = 11;

        /// <exception cref="SpectraInvalidOperationException">RSA encryption failed, see inner exception for more details.</exception>
        /// <exception cref="ArgumentOutOfRangeException">data</exception>
        public static byte[] Encrypt(RsaPublicKey publicKey, byte[] data)
        {
            if (data.Length == 0)
            {
                throw new ArgumentOutOfRangeException("data");
            }

            // Plaintext may be at most the key size in bytes minus 11. For example, a 2048-bit key
            // allows 256 - 11 = 245 bytes, so 246 bytes are rejected here before any provider
            // work.
            if ((publicKey.KeyBitLength / 8) - data.Length < MinimumPaddingSize)
            {
                throw new ArgumentOutOfRangeException("data");
            }

            try
            {
                var rsa = new RSACryptoServiceProvider();
                rsa.ImportCspBlob(publicKey.GetCapi1Blob());
                return rsa.Encrypt(data, false);
            }
            catch (Exception ex)
            {
                throw new SpectraInvalidOperationException("RSA encryption failed, see inner exception for more details.", ex);
            }
        }

        /// <exception cref="SpectraInvalidOperationException">RSA decryption failed, see inner exception for more details.</exception>
        /// <exception cref="ArgumentOutOfRangeException">data</exception>
        /// <exception cref="ArgumentNullException">privateKey</exception>
        public static byte[] Decrypt(RsaPrivateKey privateKey, byte[] data)
        {
            // Empty data is checked before the key, so empty data with a null key is reported as
            // data.
            if (data.Length == 0)
            {
                throw new ArgumentOutOfRangeException("data");
            }

            if (privateKey == null)
            {
                throw new ArgumentNullException("privateKey");
            }

            try
            {
                var rsa = new RSACryptoServiceProvider();
                rsa.ImportCspBlob(privateKey.GetCapi1Blob());
                return rsa.Decrypt(data, false);
            }
            catch (Exception ex)
            {
                throw new SpectraInvalidOperationException("RSA decryption failed, see inner exception for more details.", ex);
            }
        }
    }
}
