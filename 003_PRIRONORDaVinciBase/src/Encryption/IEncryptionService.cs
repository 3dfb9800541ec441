/*
 * Offers encryption and decryption in two forms: strings carried as Base64 text, and raw byte
 * arrays.
 */
namespace PRIRONOR.DaVinci.Base.Encryption
{
   public interface IEncryptionService
   {
      string EncryptToBase64String(string plainMessage);

      string DecryptFromBase64String(string cipherMessage);

      byte[] EncryptBytes(byte[] plainMessageValue);

      byte[] DecryptBytes(byte[] encryptedMessageValue);
   }
}
