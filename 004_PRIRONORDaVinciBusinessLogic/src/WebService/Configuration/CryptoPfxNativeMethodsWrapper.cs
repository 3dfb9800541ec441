// Stand-in for the OS's native pfx checks (crypt32 PFXIsPFXBlob / PFXVerifyPassword): the same
// checks done in managed code with BouncyCastle's PKCS#12 reader.
using System;
using System.IO;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Pkcs;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Configuration
{
    /// <summary>
    /// Checks raw pfx (PKCS#12) bytes: whether they hold a pfx structure, and whether a password
    /// opens it (the pfx MAC matches).
    /// </summary>
    public class CryptoPfxNativeMethodsWrapper : ICryptoPfxNativeMethodsWrapper
    {
        public bool ValidatePfx(byte[] rawPfxData)
        {
            if (rawPfxData == null || rawPfxData.Length == 0)
            {
                return false;
            }

            try
            {
                return Pfx.GetInstance(Asn1Object.FromByteArray(rawPfxData)) != null;
            }
            catch (Exception ex) when (ex is IOException || ex is ArgumentException || ex is InvalidCastException)
            {
                return false;
            }
        }

        public CertificatePasswordValidation ValidatePfxPassword(byte[] rawPfxData, string password)
        {
            if (!ValidatePfx(rawPfxData))
            {
                return CertificatePasswordValidation.InvalidPfxFormat;
            }

            try
            {
                var store = new Pkcs12StoreBuilder().Build();
                using (var stream = new MemoryStream(rawPfxData))
                {
                    store.Load(stream, (password ?? string.Empty).ToCharArray());
                }

                return CertificatePasswordValidation.Success;
            }
            catch (IOException)
            {
                // The reader reports a MAC that does not match the password as an IOException.
                return CertificatePasswordValidation.InvalidPassword;
            }
            catch (Exception ex) when (ex is ArgumentException || ex is InvalidOperationException || ex is Org.BouncyCastle.Security.GeneralSecurityException || ex is Org.BouncyCastle.Crypto.CryptoException)
            {
                return CertificatePasswordValidation.Error;
            }
        }
    }
}
