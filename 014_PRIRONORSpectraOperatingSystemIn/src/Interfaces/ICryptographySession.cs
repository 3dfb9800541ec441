namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;

    /// <summary>
    /// A session on the cryptography store.
    /// </summary>
    public interface ICryptographySession : IDisposable
    {
        bool AssignDefaultPublicKey();
        bool AssignPublicKey(IKey key);
        IKeyPair CreateKeyPair();
        IKey ImportKey(string path);
        bool ExportKey(IKey key, string path);
        bool WriteSignature(IKey key, string dataFilePath, string signatureFilePath);
        VerifySignatureResult VerifySignature(string filePath);
    }
}
