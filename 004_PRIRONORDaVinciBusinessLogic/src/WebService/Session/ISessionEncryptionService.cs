/*
 * Password-and-salt string encryption with Base64 output and its inverse, plus decryption of the
 * web service password.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Session
{
    public interface ISessionEncryptionService
    {
        string EncryptAndEncodeToBase64(string plainData, string password, byte[] salt);

        string DecodeFromBase64AndDecrypt(string cipherData, string password, byte[] salt);

        string DecryptWebServicePassword();
    }
}
