namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;

    /// <summary>
    /// Service giving access to the cryptography store of the terminal.
    /// </summary>
    public interface ICryptographyService : IDisposable
    {
        ICryptographySession OpenSession(CryptoStoreType storeType);
        SecurityStatus AnalyzeSecurityStatus(CryptoStoreType storeType);
        bool VerifyKeyContainer(string keyFilePath, KeyType expectedKeyType);
    }
}
