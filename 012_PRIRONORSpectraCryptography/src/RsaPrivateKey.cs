/*
 * Holds an RSA private key as a CryptoAPI blob and hands out copies of it. GenerateNewKey creates
 * a key pair through RSACryptoServiceProvider and exports it with its private parameters.
 * PublicKey imports the blob again and exports only the public part, which RsaPublicKey then
 * parses.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Security.Cryptography;
using PRIRONOR.Spectra.BaseFramework.Exceptions;

namespace PRIRONOR.Spectra.Cryptography
{
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Rsa")]
    public class RsaPrivateKey
    {
        private readonly byte[] _capi1Blob;

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Capi")]
        public RsaPrivateKey(byte[] privateKeyCapi1Blob)
        {
            // The blob is stored as given, with no null or format check. A bad blob therefore
            // shows up only when PublicKey or RsaAlgorithm.Decrypt imports it.
            _capi1Blob = privateKeyCapi1Blob;
        }

        /// <exception cref="InvalidOperationException">RSA public key conversion failed, see inner exception for more details.</exception>
        public RsaPublicKey PublicKey
        {
            get
            {
                try
                {
                    var rsa = new RSACryptoServiceProvider();
                    rsa.ImportCspBlob(GetCapi1Blob());
                    // Exporting with false drops the private parameters, so the blob carries the
                    // public magic value that Capi1KeyConverter.Parse accepts.
                    var publicKey = rsa.ExportCspBlob(false);
                    return new RsaPublicKey(publicKey);
                }
                catch (Exception ex)
                {
                    // Unlike the other failure wrappers here, this one throws a plain
                    // InvalidOperationException.
                    throw new InvalidOperationException("RSA public key conversion failed, see inner exception for more details.", ex);
                }
            }
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Capi")]
        public byte[] GetCapi1Blob()
        {
            return _capi1Blob.ToArray();
        }

        /// <summary>Generates a new RSA private key.</summary>
        /// <exception cref="SpectraInvalidOperationException">RSA key generation failed, see inner exception for more details.</exception>
        public static RsaPrivateKey GenerateNewKey(uint keyBitSize)
        {
            try
            {
                // The key size is given in bits. A size the provider does not support raises a
                // CryptographicException, which arrives wrapped.
                var csp = new RSACryptoServiceProvider((int)keyBitSize);
                var privateCapi1Blob = csp.ExportCspBlob(true);
                return new RsaPrivateKey(privateCapi1Blob);
            }
            catch (Exception ex)
            {
                throw new SpectraInvalidOperationException("RSA key generation failed, see inner exception for more details.", ex);
            }
        }
    }
}
