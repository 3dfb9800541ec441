namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    /// <summary>
    /// The key stores of the cryptography service.
    /// </summary>
    public enum CryptoStoreType
    {
        Persistent = 0,
        Mandatory = 1,
        DeviceUpdate = 2,
        public_store = DeviceUpdate
    }

    /// <summary>
    /// The security status of a key store.
    /// </summary>
    public enum SecurityStatus
    {
        Unknown = 0,
        None,
        NotAvailable,
        NothingInstalled,
        Disabled,
        Enabled,
        Secured,
        Damaged,
        Corrupt
    }

    /// <summary>
    /// The result of a signature verification.
    /// </summary>
    public enum VerifySignatureResult
    {
        Success = 0,
        success = Success,
        FailedInvalid = 1,
        FailedMissing = 2
    }

    /// <summary>
    /// The key types a key container can hold.
    /// </summary>
    public enum KeyType
    {
        RsaPublicV1 = 0,
        RsaPrivateV1 = 1
    }
}
