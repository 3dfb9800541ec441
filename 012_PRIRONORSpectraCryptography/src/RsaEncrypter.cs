/*
 * Holds an RSA public key built from a raw exponent and modulus and encrypts byte arrays with it,
 * rethrowing any failure from key import or encryption as SpectraInvalidOperationException with
 * the original exception kept as the inner one; disposing clears the underlying provider.
 */
using System;
using System.Security.Cryptography;

using PRIRONOR.Spectra.BaseFramework.Exceptions;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.Spectra.Cryptography
{
    [Obsolete("Use RsaAlgorithm class instead.")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Encrypter")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Rsa")]
    public class RsaEncrypter : IDisposable
    {                
        private readonly RSACryptoServiceProvider _rsaProvider;
        private bool _disposed = false;

        public RsaEncrypter(byte[] exponent, byte[] modulus)
        {                                    
            // An exponent longer than four bytes is rejected here, before the try block, so it
            // surfaces as ArgumentOutOfRangeException rather than being wrapped.
            if (exponent.Length > 4)
                throw new ArgumentOutOfRangeException("exponent");

            try
            {
                var rsaKeyInfo = new RSAParameters
                {
                    Exponent = exponent,
                    Modulus = modulus,
                };

                _rsaProvider = new RSACryptoServiceProvider();
                _rsaProvider.ImportParameters(rsaKeyInfo);
            }
            catch(Exception exc)
            {
                throw new SpectraInvalidOperationException("The exponent or modulus seem to be in a bad format. Error: " + exc.Message, exc);
            }
        }        

        public byte[] Encrypt(byte[] data)
        {
            try
            {
                // Passing false selects PKCS#1 v1.5 padding instead of OAEP, which costs 11 bytes,
                // so a 128-byte modulus accepts at most 117 bytes of data.
                return _rsaProvider.Encrypt(data, false);
            }
            catch(Exception exc)
            {
                throw new SpectraInvalidOperationException("Error during encryption: " + exc.Message, exc);
            }
        }        

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_rsaProvider", Justification = "Clear() calls Dispose() internally.")]
        private void Dispose(bool disposing)
        {
            // Repeated Dispose calls return here without clearing again.
            if (_disposed)
                return;
            if (disposing && _rsaProvider != null)
            {
                _rsaProvider.Clear();
            }
            _disposed = true;
        }
    }
}
