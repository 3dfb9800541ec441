using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX
{
    /// <summary>
    /// This interface groups the method which manages the encryption key sent by LabX client.
    /// It's used by <see cref="LabXBasicModule"/> and MtRpc requests on the server side.
    /// </summary>
    public interface ILabXEncryptionKeyManager
    {
        /// <summary>
        /// Add new LabX public key, or update existing one.
        /// </summary>
        /// <param name="exponent">The exponent of the key data.</param>
        /// <param name="modulus">The modulus of the key data.</param>
        void AddKey(byte[] exponent, byte[] modulus);

        /// <summary>
        /// Deletes the LabX public key.
        /// </summary>
        void DeleteKey();

        /// <summary>
        /// Gets the exponent of the LabX public key, or empty array.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        byte[] Exponent { get; }

        /// <summary>
        /// Gets the modulus of the LabX public key or empty array.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        byte[] Modulus { get; }
    }
}
