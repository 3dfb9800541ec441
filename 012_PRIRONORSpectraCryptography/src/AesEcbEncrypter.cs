/*
 * Encrypts and decrypts byte arrays with AES in ECB mode, using a key fixed at construction, the
 * platform Rijndael provider and a CryptoStream over memory. Each call builds a fresh provider, so
 * an instance keeps only the key and can be reused. A failure inside a call is rethrown as
 * SpectraInvalidOperationException, with the cause as the inner exception.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Security.Cryptography;
using PRIRONOR.Spectra.BaseFramework.Exceptions;

namespace PRIRONOR.Spectra.Cryptography
{
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Encrypter")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Ecb")]
    public class AesEcbEncrypter
    {
        /// <summary>
        /// The caller's array is held as given, so changing it afterwards changes the key used by
        /// later calls.
        /// </summary>
        private readonly byte[] _key;

        /// <exception cref="ArgumentOutOfRangeException">key</exception>
        public AesEcbEncrypter(byte[] key)
        {
            // A null key is reported as ArgumentOutOfRangeException, not ArgumentNullException. A
            // key of the wrong size fails only when a call sets it on the provider.
            if (key == null || key.Length < 0)
            {
                throw new ArgumentOutOfRangeException("key");
            }

            _key = key;
        }

        /// <exception cref="SpectraInvalidOperationException">AES ECB Encryption failed, see inner exception for more details.</exception>
        public byte[] Encrypt(byte[] data)
        {
            try
            {
                using (var encryptedMemStream = new MemoryStream())
                {
                    using (var aesProvider = new RijndaelManaged())
                    {
                        // Configure AES.
                        aesProvider.BlockSize = 128;
                        // The key size comes from the key bytes; for example, 32 bytes give 256
                        // bits. With the provider's default PKCS7 padding, the output is the next
                        // multiple of 16 above the data length.
                        aesProvider.KeySize = _key.Length * 8;
                        aesProvider.Key = _key;
                        aesProvider.Mode = CipherMode.ECB;

                        // Encrypt data.
                        using (var aesStream =
                            new CryptoStream(encryptedMemStream, aesProvider.CreateEncryptor(),
                                             CryptoStreamMode.Write))
                        {
                            aesStream.Write(data, 0, data.Length);
                            // Closing the crypto stream writes the final padded block and also
                            // closes the memory stream. ToArray still returns the contents of a
                            // closed memory stream.
                            aesStream.Close();
                        }

                        return encryptedMemStream.ToArray();
                    }
                }
            }
            catch (Exception ex)
            {
                throw new SpectraInvalidOperationException("AES ECB Encryption failed, see inner exception for more details.", ex);
            }
        }

        /// <exception cref="SpectraInvalidOperationException">AES ECB Decryption failed, see inner exception for more details.</exception>
        internal byte[] Decrypt(byte[] data)
        {
            try
            {
                using (var decryptedMemStream = new MemoryStream())
                {
                    using (var aesProvider = new RijndaelManaged())
                    {
                        // Configure AES.
                        aesProvider.Key = _key;
                        // Block size and padding stay at the provider defaults of 128 bits and
                        // PKCS7, the same values Encrypt uses. Setting the key also sets the key
                        // size.
                        aesProvider.Mode = CipherMode.ECB;

                        using (var aesStream =
                            new CryptoStream(decryptedMemStream, aesProvider.CreateDecryptor(),
                                             CryptoStreamMode.Write))
                        {
                            aesStream.Write(data, 0, data.Length);
                            // The flush must come before ToArray so that the last block is
                            // unpadded and written. A wrong key or damaged input usually fails
                            // here.
                            aesStream.FlushFinalBlock();
                            return decryptedMemStream.ToArray();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new SpectraInvalidOperationException("AES ECB Decryption failed, see inner exception for more details.", ex);
            }
        }
    }
}
