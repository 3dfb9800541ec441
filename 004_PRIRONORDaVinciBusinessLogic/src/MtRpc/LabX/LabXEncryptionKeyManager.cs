namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX
{
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using log4net;
    using PRIRONOR.DaVinci.Base.FileSystem;
    using PRIRONOR.Spectra.BaseFramework;

    /// <summary>
    /// This class manages the key of the LabX for encrypt the messages to the LabX.
    /// </summary>
    public class LabXEncryptionKeyManager : ILabXEncryptionKeyManager
    {
        /// <summary>
        /// The member to access the file system.
        /// </summary>
        private readonly IFileSystem _fileSystem;

        /// <summary>
        /// File path where exponent is stored.
        /// </summary>
        private readonly string _exponentFilePath;

        /// <summary>
        /// File path where modulus is stored.
        /// </summary>
        private readonly string _modulusFilePath;

        private static readonly ILog Logger = LogManager.GetLogger(typeof(LabXEncryptionKeyManager));

        /// <summary>
        /// The exponent.
        /// </summary>
        private byte[] _exponent;

        /// <summary>
        /// The modulus.
        /// </summary>
        private byte[] _modulus;

        /// <summary>
        /// Initializes a new instance of the <see cref="LabXEncryptionKeyManager"/> class.
        /// </summary>
        /// <param name="fileSystem">The member to access the file system.</param>
        public LabXEncryptionKeyManager(IFileSystem fileSystem)
        {
            _fileSystem = ParameterHelper.ThrowIfNull(fileSystem, "fileSystem");

            // Both key parts live in the persistency folder on the internal memory card, so a
            // stored key is read back from there after a restart.
            _exponentFilePath = Path.Combine(_fileSystem.Catalog.InternalSdCardRoot, @"CurrentPersistency\LabXKeyExponent.dat");
            _modulusFilePath = Path.Combine(_fileSystem.Catalog.InternalSdCardRoot, @"CurrentPersistency\LabXKeyModulus.dat");
        }

        /// <summary>
        /// Adds the key.
        /// </summary>
        /// <param name="exponent">The exponent.</param>
        /// <param name="modulus">The modulus.</param>
        public void AddKey(byte[] exponent, byte[] modulus)
        {
            // A null part leaves its file as it is on the card while the cached field below still
            // becomes null, so the next read of that part loads it from the card again.
            if (exponent != null)
            {
                // Create replaces any file already there, so a new key overwrites the old one
                // rather than adding to it.
                using (var stream = _fileSystem.File.Create(_exponentFilePath))
                {
                    stream.Write(exponent, 0, exponent.Length);
                    stream.Flush();
                }
            }

            if (modulus != null)
            {
                using (var stream = _fileSystem.File.Create(_modulusFilePath))
                {
                    stream.Write(modulus, 0, modulus.Length);
                    stream.Flush();
                }
            }

            // The cache is only updated after both writes; if a write throws, the previously
            // cached values stay in place.
            _exponent = exponent;
            _modulus = modulus;
        }

        /// <summary>
        /// Deletes the key.
        /// </summary>
        public void DeleteKey()
        {
            // Both files are deleted before the cache is cleared, so if a delete throws, the
            // cached key remains in use.
            _fileSystem.File.Delete(_exponentFilePath);
            _fileSystem.File.Delete(_modulusFilePath);
            _exponent = null;
            _modulus = null;
        }

        /// <summary>
        /// Gets the exponent.
        /// </summary>
        public byte[] Exponent
        {
            get
            {
                // A null field means no cached value, so each read while no key file exists tries
                // the card again.
                if (this._exponent == null)
                {
                    this.RetrieveKey();
                }

                return this._exponent;
            }
        }

        /// <summary>
        /// Gets the modulus.
        /// </summary>
        public byte[] Modulus
        {
            get
            {
                if (this._modulus == null)
                {
                    this.RetrieveKey();
                }

                return this._modulus;
            }
        }

        /// <summary>
        /// Retrieves the key.
        /// </summary>
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification = "Is not hungarian notation.")]
        private void RetrieveKey()
        {
            try
            {
                // The modulus and exponent are loaded separately, so a missing file leaves only
                // its own part null.
                if (_fileSystem.File.Exists(_modulusFilePath))
                {
                    using (var stream = _fileSystem.File.Open(_modulusFilePath, FileMode.Open))
                    {
                        _modulus = new byte[stream.Length];
                        // A single Read call fills the buffer sized from the stream length; the
                        // count it returns is not checked.
                        stream.Read(_modulus, 0, _modulus.Length);
                    }
                }

                if (_fileSystem.File.Exists(_exponentFilePath))
                {
                    using (var stream = _fileSystem.File.Open(_exponentFilePath, FileMode.Open))
                    {
                        _exponent = new byte[stream.Length];
                        stream.Read(_exponent, 0, _exponent.Length);
                    }
                }
            }
            catch (IOException ex)
            {
                Logger.Debug(ex.Message, ex);
            }
        }
    }
}
