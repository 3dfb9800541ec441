using System.Security.Cryptography;

namespace PRIRONOR.Spectra.Cryptography
{
    public static class Hasher
    {
        /// <summary>Creates a cryptographically random set of bytes of the specified length.</summary>
        public static byte[] CreateRandomBytes(uint length)
        {
            var bytes = new byte[length];
            var keyGenerator = new RNGCryptoServiceProvider();
            keyGenerator.GetBytes(bytes);
            return bytes;
        }


        /// <summary>Hashes the content of the data given by using the SHA1-algorithm.</summary>
        public static byte[] CalculateHash(byte[] data)
        {
            var crypt = new SHA1Managed();
            return crypt.ComputeHash(data);
        }
    }
}
