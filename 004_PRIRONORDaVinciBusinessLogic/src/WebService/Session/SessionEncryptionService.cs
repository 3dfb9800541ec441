/*
 * Encrypts a plain-text session id with a key derived from a password and salt using PKCS#5 v2,
 * then returns it as Base64. It also reverses this: Base64 to bytes, the same key derivation, then
 * ECB decryption through the AES wrapper. Encryption and decryption must use the same password and
 * salt to get the same key. It also decrypts the stored web service password from the
 * communication settings and creates the random salt used for new sessions.
 */
using PRIRONOR.DaVinci.Base.Encryption;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.Spectra.BaseFramework;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Parameters;
using System;
using System.Security.Cryptography;
using System.Text;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Session
{
    /// <summary>
    /// Exposes one interface to encrypt and decrypt session ids to a password using a salt as an extra difficulty for attackers.
    /// </summary>
    public class SessionEncryptionService : ISessionEncryptionService
    {
        #region Fields

        /// <summary>
        /// Number of PKCS#5 v2 iterations used in key derivation. Changing it changes every derived
        /// key, so ids encrypted before the change no longer decrypt.
        /// </summary>
        private const int KeyIterations = 1000;
        /// <summary>
        /// Length in bytes of every generated salt.
        /// </summary>
        private const int SaltLengthLimit = 32;

        private readonly IEncryptionService _encryptionService;      
        private readonly ISpectraAesAlgorithmWrapper _spectraAesAlgorithmWrapper;

        #endregion

        #region Constructor

        public SessionEncryptionService(IEncryptionService encryptionService, ISpectraAesAlgorithmWrapper spectraAesAlgorithmWrapper)
        {
            _encryptionService = encryptionService;
            _spectraAesAlgorithmWrapper = spectraAesAlgorithmWrapper;
        }

        #endregion

        #region ISessionEncryptionService members

        /// <summary>
        /// Validates all three inputs, throwing on null or empty. It encodes the text as UTF-8 and
        /// hands off to the byte overload, which may return null if the wrapper returns no data.
        /// </summary>
        public string EncryptAndEncodeToBase64(string plainData, string password, byte[] salt)
        {
            ParameterHelper.ThrowIfNullOrEmpty(plainData, "plainData");
            ParameterHelper.ThrowIfNullOrEmpty(password, "password");
            salt.ThrowIfNullOrEmpty("salt");

            byte[] plainDataBytes = Encoding.UTF8.GetBytes(plainData);

            return EncryptAndEncodeToBase64(plainDataBytes, password, salt);
        }

        /// <summary>
        /// Empty or null cipher text returns an empty string at once, before the password and salt
        /// are checked.
        /// </summary>
        public string DecodeFromBase64AndDecrypt(string cipherData, string password, byte[] salt)
        {
            if (string.IsNullOrEmpty(cipherData))
            {
                return string.Empty;
            }
            else
            {
                ParameterHelper.ThrowIfNullOrEmpty(password, "password");
                salt.ThrowIfNullOrEmpty("salt");

                byte[] encryptionDataBytes;
                // Text that is not valid Base64 is reported as ArgumentOutOfRangeException on
                // cipherData, not as a FormatException.
                if (!TryConvertFromBase64String(cipherData, out encryptionDataBytes))
                {
                    throw new ArgumentOutOfRangeException("cipherData");
                }

                byte[] encryptionKey = GetEncryptionKeyFromPassword(password, salt);
                byte[] plainDataBytes = _spectraAesAlgorithmWrapper.DecryptEcb(encryptionKey, encryptionDataBytes);
                // A null result from the wrapper is passed on as null rather than as an empty
                // string.
                if (plainDataBytes == null)
                {
                    return null;
                }

                string plainData = Encoding.UTF8.GetString(plainDataBytes, 0, plainDataBytes.Length);

                return plainData;
            }
        }

        /// <summary>
        /// Decrypts the configured client password using the general encryption service. Its result
        /// is the password that OpenSession passes into EncryptAndEncodeToBase64.
        /// </summary>
        public string DecryptWebServicePassword()
        {
            string decryptedWebServicePassword = _encryptionService.DecryptFromBase64String(SystemSettings.Communication.WebServiceSessionClientPassword);
            return decryptedWebServicePassword;
        }

        #endregion

        #region Private helper methods

        private string EncryptAndEncodeToBase64(byte[] plainData, string password, byte[] salt)
        {
            byte[] encryptionKey = GetEncryptionKeyFromPassword(password, salt);
            byte[] encryptionData = _spectraAesAlgorithmWrapper.EncryptEcb(encryptionKey, plainData);
            if (encryptionData == null)
            {
                return null;
            }

            string cipherData = Convert.ToBase64String(encryptionData);

            return cipherData;
        }

        /// <summary>
        /// The password is encoded as UTF-8 before derivation, so a given string always yields the
        /// same key bytes for the same salt.
        /// </summary>
        private static byte[] GetEncryptionKeyFromPassword(string password, byte[] salt)
        {
            byte[] passwordBytes = Encoding.UTF8.GetBytes(password);
            byte[] encryptionKey = GetEncryptionKeyFromPassword(passwordBytes, salt);

            return encryptionKey;
        }

        private static byte[] GetEncryptionKeyFromPassword(byte[] password, byte[] salt)
        {
            Pkcs5S2ParametersGenerator key = new Pkcs5S2ParametersGenerator();
            key.Init(password, salt, KeyIterations);
            // Asks for a 256-bit key, so GetKey returns 32 bytes.
            KeyParameter keyParameter = (KeyParameter)key.GenerateDerivedParameters("aes256", 256);

            byte[] encryptionKey = keyParameter.GetKey();

            return encryptionKey;
        }

        #endregion

        #region Public helper methods

        /// <summary>
        /// Public and static, so SessionService calls it directly to create a fresh salt for each
        /// opened session.
        /// </summary>
        public static byte[] CreateRandomSalt()
        {
            return CreateRandomSalt(SaltLengthLimit);
        }

        private static byte[] CreateRandomSalt(int maximumSaltLength)
        {
            byte[] salt = new byte[maximumSaltLength];
            RandomNumberGenerator rng = RandomNumberGenerator.Create();
            // Fills all 32 bytes from a cryptographic random source. GetNonZeroBytes leaves no
            // zero byte in the salt.
            rng.GetNonZeroBytes(salt);

            return salt;
        }

        /// <summary>
        /// Only null input and malformed Base64 are turned into false; any other exception still
        /// propagates.
        /// </summary>
        private static bool TryConvertFromBase64String(string data, out byte[] output)
        {
            try
            {
                output = Convert.FromBase64String(data);
                return true;
            }
            catch (ArgumentNullException)
            {
            }
            catch (FormatException)
            {
            }

            output = null;
            return false;
        }

        #endregion
    }

    /// <summary>
    /// Byte-array counterpart of the string null-or-empty checks used above. Null throws through
    /// ParameterHelper, and a zero-length array throws ArgumentOutOfRangeException.
    /// </summary>
    internal static class EncryptionExtensions
    {
        internal static void ThrowIfNullOrEmpty(this byte[] byteArray, string parameterName)
        {
            ParameterHelper.ThrowIfNull(byteArray, parameterName);
            if (byteArray.Length <= 0)
            {
                throw new ArgumentOutOfRangeException(parameterName);
            }
        }
    }
}
