namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    /// <summary>
    /// The connection state of a wireless LAN adapter.
    /// </summary>
    public enum WirelessAdapterState
    {
        Unknown = 0,
        NotReady,
        Connected,
        AdHoc,
        Disconnecting,
        Disconnected,
        Associating,
        Discovering,
        Authenticating
    }

    /// <summary>
    /// The radio state of a wireless LAN adapter.
    /// </summary>
    public enum WirelessRadioState
    {
        Unknown = 0,
        On,
        Off
    }

    /// <summary>
    /// The signal quality of a wireless network, ordered from none to best.
    /// </summary>
    public enum SignalQuality
    {
        NotFound = 0,
        Poor,
        Low,
        Medium,
        Strong,
        Excellent
    }

    /// <summary>
    /// The encryption of a wireless network.
    /// </summary>
    public enum EncryptionMode
    {
        None = 0,
        WEP,
        TKIP,
        AES,
        Other
    }

    /// <summary>
    /// The reason a wireless operation failed.
    /// </summary>
    public enum ErrorReason
    {
        NoError = 0,
        Success = NoError,
        NotSupported,
        NetworkNotAvailable,
        ProfileError,
        ConnectionTimeout,
        InvalidPassphrase,
        ConnectionFailed,
        DriverError,
        OtherError
    }
}
