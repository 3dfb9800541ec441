using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace PRIRONOR.DaVinci.BusinessLogic.Settings
{
    /// <summary>
    /// The password that unblocks a blocked terminal. It is stored as a salt (security setting
    /// Data1) and a hash (Data2), the keys the settings import copies; an empty hash stands for
    /// "no password", which an empty password matches.
    /// </summary>
    /// <remarks>
    /// Written from its callers (007 block/unblock dialogs, the balance settings import and
    /// report). Chosen here: the hash is PBKDF2 (HMAC-SHA1, 10000 iterations, 32 bytes) over
    /// the UTF-8 password with a random 16-byte salt. No caller issues a reset code for the block
    /// password, so no reset code is valid.
    /// </remarks>
    public static class BlockSettings
    {
        private const int SaltLength = 16;
        private const int HashLength = 32;
        private const int HashIterations = 10000;

        public static void SetBlockPassword(string password)
        {
            if (string.IsNullOrEmpty(password))
            {
                SetBlockPassword(new byte[0], new byte[0]);
                return;
            }

            var salt = new byte[SaltLength];
            using (var random = new RNGCryptoServiceProvider())
            {
                random.GetBytes(salt);
            }

            SetBlockPassword(salt, ComputeHash(password, salt));
        }

        public static void SetBlockPassword(byte[] salt, byte[] hash)
        {
            SystemSettings.Security.Data1 = salt ?? new byte[0];
            SystemSettings.Security.Data2 = hash ?? new byte[0];
        }

        public static bool ValidateBlockPassword(string password)
        {
            var hash = SystemSettings.Security.Data2;
            if (hash.Length == 0)
            {
                return string.IsNullOrEmpty(password);
            }

            return IsHashOf(password ?? string.Empty, SystemSettings.Security.Data1, hash);
        }

        public static bool ValidatePasswordResetCode(string code)
        {
            return false;
        }

        /// <summary>
        /// True when the stored pair names no password: no hash, or the hash of the empty password.
        /// </summary>
        public static bool IsEmptyPassword(byte[] salt, byte[] hash)
        {
            return hash == null || hash.Length == 0 || IsHashOf(string.Empty, salt ?? new byte[0], hash);
        }

        private static bool IsHashOf(string password, byte[] salt, byte[] hash)
        {
            var computed = ComputeHash(password, salt);
            return computed.Length == hash.Length && computed.Zip(hash, (a, b) => a ^ b).Aggregate(0, (acc, x) => acc | x) == 0;
        }

        private static byte[] ComputeHash(string password, byte[] salt)
        {
            // Rfc2898DeriveBytes needs at least 8 salt bytes; a shorter stored salt is padded with zeros.
            var saltBytes = salt.Length >= 8 ? salt : salt.Concat(new byte[8 - salt.Length]).ToArray();
            using (var pbkdf2 = new Rfc2898DeriveBytes(Encoding.UTF8.GetBytes(password), saltBytes, HashIterations))
            {
                return pbkdf2.GetBytes(HashLength);
            }
        }
    }
}
