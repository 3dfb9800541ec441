/*
 * AES in ECB mode: encrypts or decrypts byte data with a given key.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Session
{
    public interface ISpectraAesAlgorithmWrapper
    {
        byte[] DecryptEcb(byte[] key, byte[] data);

        byte[] EncryptEcb(byte[] key, byte[] data);
    }
}
