/*
 * Exposes AES encryption and decryption in ECB mode through ISpectraAesAlgorithmWrapper,
 * forwarding each key and data array unchanged to the static AesAlgorithm.
 */
using PRIRONOR.Spectra.Cryptography;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Session
{
    public class SpectraAesAlgorithmWrapper : ISpectraAesAlgorithmWrapper
    {
        public byte[] DecryptEcb(byte[] key, byte[] data)
        {
            return AesAlgorithm.DecryptEcb(key, data);
        }

        public byte[] EncryptEcb(byte[] key, byte[] data)
        {
            return AesAlgorithm.EncryptEcb(key, data);
        }
    }
}
