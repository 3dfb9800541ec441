using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using log4net;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.Cryptography;

namespace PRIRONOR.DaVinci.Base.Encryption
{
    /// <summary>
    /// Symmetric encryption using the AES-256 encryption algorithm.
    /// </summary>
    public class Aes256EncryptionService : IEncryptionService
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(Aes256EncryptionService));

        private const int InitalizationVectorLength = 16;

        // No member is allowed to access the file system via this delegate directly;
        // use the FileSystem property instead.
        private readonly Func<IFileSystem> _funcGetFileSystem;

        private readonly string _secretKeyFilePath;
        private readonly string _secretKeyDirectory;
        private byte[] _iv = new Guid("06950f07-c21f-42b4-912f-c75289203390").ToByteArray();

        private readonly object _lockObject = new object();

        private IFileSystem FileSystem => _funcGetFileSystem();

        /// <summary>
        /// Create a new secret key file on the file system.
        /// </summary>
        /// <param name="fileSystem">The file system.</param>
        /// <param name="keyFilePath">The location of the new key file.</param>
        /// <param name="overwrite">Overwrite an existing file.</param>
        public static void CreateKeyFile(IFileSystem fileSystem, string keyFilePath, bool overwrite)
        {
            fileSystem.ThrowIfNull(nameof(fileSystem));
            keyFilePath.ThrowIfNullOrEmpty(nameof(keyFilePath));

            if (fileSystem.File.Exists(keyFilePath))
            {
                if (!overwrite)
                    return;

                fileSystem.File.Delete(keyFilePath);
            }

            var keyFileDirectory = Path.GetDirectoryName(keyFilePath);
            if (!fileSystem.Directory.Exists(keyFileDirectory))
                fileSystem.Directory.CreateDirectory(keyFileDirectory);

            var secretKeyToken = CreateSecretKey();

            using (var stream = fileSystem.File.Create(keyFilePath))
                stream.Write(secretKeyToken, 0, secretKeyToken.Length);
        }

        /// <summary>
        /// Initializes a new Advanced Encryption Standard (AES) encryption service instance.
        /// </summary>
        /// <param name="fileSystem">The file system.</param>
        /// <param name="keyFilePath">The location of the key file.</param>
        public Aes256EncryptionService(IFileSystem fileSystem, string keyFilePath)
        {
            fileSystem.ThrowIfNull(nameof(fileSystem));
            keyFilePath.ThrowIfNullOrEmpty(nameof(keyFilePath));

            _funcGetFileSystem = () => fileSystem;
            _secretKeyDirectory = Path.GetDirectoryName(keyFilePath);
            _secretKeyFilePath = keyFilePath;
        }

        /// <summary>
        /// Initializes a new Advanced Encryption Standard (AES) encryption service instance.
        /// </summary>
        /// <remarks>
        /// When this constructor is used, the IFileSystem implementation is resolved from the service locator and the key file
        /// is kept in the Encryption folder of the system data directory.
        /// </remarks>
        public Aes256EncryptionService()
        {
            _funcGetFileSystem = () => ServiceLocator.Default.GetInstance<IFileSystem>();
            _secretKeyDirectory = Path.Combine(FileSystem.Catalog.SystemDataDirectory, "Encryption");
            _secretKeyFilePath = Path.Combine(_secretKeyDirectory, "skstore.dat");
        }

        /// <summary>
        /// Encrypt the message and return a base64 string.
        /// </summary>
        /// <param name="plainMessage">The message to encrypt.</param>
        /// <returns>The encrypted message.</returns>
        public virtual string EncryptToBase64String(string plainMessage)
        {
            if (string.IsNullOrEmpty(plainMessage))
                return plainMessage;

            var valueBytes = Encoding.UTF8.GetBytes(plainMessage);
            var encryptedBytes = EncryptBytes(valueBytes);
            if (encryptedBytes == null)
                return null;

            return ByteArrayToString(encryptedBytes);
        }

        /// <summary>
        /// Decrypt the string back to the original.
        /// </summary>
        /// <param name="cipherMessage">The encrypted message.</param>
        /// <returns>The original plain form.</returns>
        public virtual string DecryptFromBase64String(string cipherMessage)
        {
            if (string.IsNullOrEmpty(cipherMessage))
                return cipherMessage;

            var invalue = StringToByteArray(cipherMessage);

            var bytes = DecryptBytes(invalue);
            if (bytes == null)
                return null;

            var value = Encoding.UTF8.GetString(bytes, 0, bytes.Length);

            return value;
        }

        /// <summary>
        /// Encrypt the message bytes.
        /// </summary>
        /// <param name="plainMessageValue">The message to encrypt.</param>
        /// <returns>The encrypted message.</returns>
        public virtual byte[] EncryptBytes(byte[] plainMessageValue)
        {
            var secretKeyToken = LoadSecretKeyToken();
            var message = EncryptAesCbc(plainMessageValue, secretKeyToken);
            return message;
        }

        /// <summary>
        /// Decrypt the byte array.
        /// </summary>
        /// <param name="encryptedMessageValue">The cipher bytes.</param>
        /// <returns>An array of decrypted byte data.</returns>
        public virtual byte[] DecryptBytes(byte[] encryptedMessageValue)
        {
            return DecryptAesCbc(encryptedMessageValue, LoadSecretKeyToken());
        }

        /// <summary>
        /// Loads the secret key token.
        /// </summary>
        /// <returns>A token.</returns>
        protected virtual byte[] LoadSecretKeyToken()
        {
            byte[] secretKeyToken;

            // lock for the case that two threads are allowed to access the
            // file system directly, e.g. the main thread while showing
            // a splashscreen.
            lock (_lockObject)
            {
                if (!KeyFileExists())
                {
                    secretKeyToken = CreateSecretKey();
                    StoreSecretKey(secretKeyToken);
                }
                else
                {
                    secretKeyToken = ReadSecretKey();
                }
            }

            return secretKeyToken;
        }
        /// <summary>
        /// Sets the initialization vector.
        /// </summary>
        /// <param name="value">The initialization vector value.</param>
        protected void SetInitializationVector(byte[] value)
        {
            _iv = value;
        }

        /// <summary>
        /// Gets the initialization vector.
        /// </summary>
        /// <returns>The initialization vector.</returns>
        protected byte[] GetInitializationVector()
        {
            return _iv;
        }

        private byte[] EncryptAesCbc(byte[] input, byte[] keyToken)
        {
            var message = AesAlgorithm.EncryptCbc(keyToken, input, _iv);

            var fullArray = new byte[message.Length - InitalizationVectorLength];
            Array.Copy(message, InitalizationVectorLength, fullArray, 0, fullArray.Length);

            return fullArray;
        }

        private byte[] DecryptAesCbc(byte[] input, byte[] keyToken)
        {
            var inputWithIv = new byte[input.Length + InitalizationVectorLength];
            Array.Copy(_iv, 0, inputWithIv, 0, _iv.Length);
            Array.Copy(input, 0, inputWithIv, InitalizationVectorLength, input.Length);

            var decryptedArray = AesAlgorithm.DecryptCbc(keyToken, inputWithIv);

            return decryptedArray;
        }

        private bool KeyFileExists()
        {
            return FileSystem.Directory.Exists(_secretKeyDirectory) && FileSystem.File.Exists(_secretKeyFilePath);
        }

        /// <summary>
        /// Creates the secret key.
        /// </summary>
        /// <returns>The new secret key.</returns>
        private static byte[] CreateSecretKey()
        {
            using (var rijn = new RijndaelManaged())
            {
                rijn.KeySize = 256;
                rijn.GenerateKey();
                return rijn.Key;
            }
        }

        private void StoreSecretKey(byte[] token)
        {
            if (!FileSystem.Directory.Exists(_secretKeyDirectory))
                FileSystem.Directory.CreateDirectory(_secretKeyDirectory);

            using (var stream = FileSystem.File.Create(_secretKeyFilePath))
                stream.Write(token, 0, token.Length);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes")]
        private byte[] ReadSecretKey()
        {
            if (FileSystem.File.Exists(_secretKeyFilePath))
            {
                try
                {
                    using (var stream = FileSystem.File.Open(_secretKeyFilePath, FileMode.Open))
                    {
                        var secretKeyToken = new byte[stream.Length];
                        stream.Read(secretKeyToken, 0, secretKeyToken.Length);
                        return secretKeyToken;
                    }
                }
                catch (Exception ex)
                {
                    const string message = "Cannot load secret key.";
                    Log.Error(message, ex);
                }
            }
            return null;
        }

        private static byte[] StringToByteArray(string message)
        {
            var bytes = Convert.FromBase64String(message);
            return bytes;
        }

        private static string ByteArrayToString(byte[] bytes)
        {
            var message = Convert.ToBase64String(bytes);
            return message;
        }
    }
}
