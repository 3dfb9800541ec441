/*
 * Encrypts and decrypts byte arrays with AES in CBC and ECB modes, using the platform Rijndael
 * provider at its 128-bit block size. CBC output carries its own IV: encryption puts the 16-byte
 * IV in front of the PKCS7-padded ciphertext, and decryption splits it off again, so both sides
 * need only the key. The EncryptCbc overload without an IV draws a random IV and passes it to the
 * three-argument overload. ECB calls go through AesEcbEncrypter. Each public method runs
 * CheckArguments outside any try block, so argument exceptions reach the caller directly. Failures
 * during the cipher work are wrapped in SpectraInvalidOperationException.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using PRIRONOR.Spectra.BaseFramework.Exceptions;

namespace PRIRONOR.Spectra.Cryptography
{
    public static class AesAlgorithm
    {
        /// <summary>
        /// This is also the AES block size. The CBC format stores exactly this many leading IV
        /// bytes, and CheckArguments rejects an IV of any other length.
        /// </summary>
        public const int IVSizeInBytes = 16;


        /// <exception cref="SpectraInvalidOperationException">AES CBC Encryption failed, see inner exception for more details.</exception>
        /// <exception cref="ArgumentNullException">key</exception>
        /// <exception cref="ArgumentNullException">data</exception>
        /// <exception cref="ArgumentNullException">initializationVector</exception>
        /// <exception cref="ArgumentOutOfRangeException">key</exception>
        /// <exception cref="ArgumentOutOfRangeException">data</exception>
        /// <exception cref="ArgumentOutOfRangeException">initializationVector</exception>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cbc")]
        public static byte[] EncryptCbc(byte[] key, byte[] data, byte[] initializationVector)
        {
            CheckArguments(key, data, initializationVector);

            try
            {
                using (var rijndael = new RijndaelManaged())
                {
                    rijndael.Mode = CipherMode.CBC;
                    rijndael.IV = initializationVector;
                    rijndael.Key = key;
                    // PKCS7 always adds 1 to 16 bytes, so the ciphertext is the next multiple of
                    // 16 above the data length. For example, 20 bytes of data give 32 bytes, and
                    // 16 bytes also give 32 because a full padding block is added.
                    rijndael.Padding = PaddingMode.PKCS7;
                    using (var stream = new MemoryStream())
                    {
                        using (var cryptoStream = new CryptoStream(stream, rijndael.CreateEncryptor(), CryptoStreamMode.Write))
                        {
                            cryptoStream.Write(data, 0, data.Length);
                            // FlushFinalBlock writes the padded last block into the memory stream,
                            // so reading the stream before this call would miss that block.
                            cryptoStream.FlushFinalBlock();

                            var encryptedBlock = stream.ToArray();
                            // The result is the IV followed by the ciphertext; for 20 bytes of
                            // data that is 16 + 32 = 48 bytes. DecryptCbc reads the same layout.
                            var encryptedBlockWithIv = new byte[IVSizeInBytes + encryptedBlock.Length];
                            rijndael.IV.CopyTo(encryptedBlockWithIv, 0);
                            encryptedBlock.CopyTo(encryptedBlockWithIv, IVSizeInBytes);
                            return encryptedBlockWithIv;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure from the provider or the streams surfaces only as the inner
                // exception of this one.
                throw new SpectraInvalidOperationException("AES CBC Encryption failed, see inner exception for more details.", ex);
            }
        }

        /// <exception cref="SpectraInvalidOperationException">AES CBC Encryption failed, see inner exception for more details.</exception>
        /// <exception cref="ArgumentNullException">key</exception>
        /// <exception cref="ArgumentNullException">data</exception>
        /// <exception cref="ArgumentOutOfRangeException">key</exception>
        /// <exception cref="ArgumentOutOfRangeException">data</exception>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cbc")]
        public static byte[] EncryptCbc(byte[] key, byte[] data)
        {
            CheckArguments(key, data);

            try
            {
                byte[] initialisationVector;
                using (var rijndael = new RijndaelManaged { Mode = CipherMode.CBC })
                {
                    // GenerateIV fills the IV with random bytes sized to the default 128-bit
                    // block, so the value always passes the 16-byte check in the overload called
                    // below. The provider is disposed at once, and only the IV bytes are kept.
                    rijndael.GenerateIV();
                    initialisationVector = rijndael.IV;
                }


                // A failure in this call is already a SpectraInvalidOperationException, and the
                // catch below wraps it once more, so the cause sits two levels down.
                return AesAlgorithm.EncryptCbc(key, data, initialisationVector);
            }
            catch (Exception ex)
            {
                throw new SpectraInvalidOperationException("AES CBC Encryption failed, see inner exception for more details.", ex);
            }
        }

        /// <exception cref="SpectraInvalidOperationException">AES CBC Decryption failed, see inner exception for more details.</exception>
        /// <exception cref="ArgumentNullException">key</exception>
        /// <exception cref="ArgumentNullException">data</exception>
        /// <exception cref="ArgumentOutOfRangeException">key</exception>
        /// <exception cref="ArgumentOutOfRangeException">data</exception>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cbc")]
        public static byte[] DecryptCbc(byte[] key, byte[] data)
        {
            CheckArguments(key, data);

            try
            {
                using (var rijndael = new RijndaelManaged())
                {
                    // The first 16 bytes are taken as the IV and the rest as the ciphertext,
                    // matching the layout EncryptCbc writes. Data shorter than 16 bytes gives a
                    // short IV, which the provider rejects, so that error arrives wrapped.
                    var initializationVector = data.Take(IVSizeInBytes).ToArray();
                    var encryptedData = data.Skip(IVSizeInBytes).ToArray();

                    rijndael.Mode = CipherMode.CBC;
                    rijndael.IV = initializationVector;
                    rijndael.Key = key;
                    rijndael.Padding = PaddingMode.PKCS7;
                    using (var stream = new MemoryStream())
                    {
                        using (var cryptoStream = new CryptoStream(stream, rijndael.CreateDecryptor(), CryptoStreamMode.Write))
                        {
                            cryptoStream.Write(encryptedData, 0, encryptedData.Length);
                            // A ciphertext length that is not a multiple of 16 fails at this
                            // flush. A wrong key or damaged data usually fails here too, on the
                            // PKCS7 padding check.
                            cryptoStream.FlushFinalBlock();

                            return stream.ToArray();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new SpectraInvalidOperationException("AES CBC Decryption failed, see inner exception for more details.", ex);
            }
        }

        /// <exception cref="SpectraInvalidOperationException">AES ECB Encryption failed, see inner exception for more details.</exception>
        public static byte[] EncryptEcb(byte[] key, byte[] data)
        {
            CheckArguments(key, data);
            // A new encrypter is built for each call, so no state carries over between calls. The
            // encrypter wraps its own failures.
            return new AesEcbEncrypter(key).Encrypt(data);
        }

        /// <exception cref="SpectraInvalidOperationException">AES ECB Decryption failed, see inner exception for more details.</exception>
        public static byte[] DecryptEcb(byte[] key, byte[] data)
        {
            CheckArguments(key, data);
            return new AesEcbEncrypter(key).Decrypt(data);
        }

        /// <exception cref="ArgumentNullException">key</exception>
        /// <exception cref="ArgumentNullException">data</exception>
        /// <exception cref="ArgumentOutOfRangeException">key</exception>
        /// <exception cref="ArgumentOutOfRangeException">data</exception>
        private static void CheckArguments(byte[] key, byte[] data)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            // The key length in bits must be an AES size, so only keys of 16, 24 or 32 bytes pass.
            // A 20-byte key gives 160 bits and is rejected as key.
            switch (key.Length * 8)
            {
                case 128:
                case 192:
                case 256:
                    // Empty data is checked only after the key length is accepted, so a bad key
                    // together with empty data is reported as key.
                    if (data.Length == 0)
                    {
                        throw new ArgumentOutOfRangeException("data");
                    }

                    break;
                default:
                    throw new ArgumentOutOfRangeException("key");
            }
        }

        /// <exception cref="ArgumentNullException">key</exception>
        /// <exception cref="ArgumentNullException">data</exception>
        /// <exception cref="ArgumentNullException">initializationVector</exception>
        /// <exception cref="ArgumentOutOfRangeException">key</exception>
        /// <exception cref="ArgumentOutOfRangeException">data</exception>
        /// <exception cref="ArgumentOutOfRangeException">initializationVector</exception>
        private static void CheckArguments(byte[] key, byte[] data, byte[] initializationVector)
        {
            // The shared key and data checks run first, so a null key is reported before a null
            // IV.
            CheckArguments(key, data);

            if (initializationVector == null)
            {
                throw new ArgumentNullException("initializationVector");
            }

            if (initializationVector.Length != IVSizeInBytes)
            {
                throw new ArgumentOutOfRangeException("initializationVector");
            }
        }
    }
}
