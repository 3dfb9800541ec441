namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// State of the certificate import
    /// </summary>
    public enum ImportCertificateState
    {
        /// <summary>State none, no certificate import currently ongoing</summary>
        None,

        /// <summary>State where the certificate file service options are shown</summary>
        CertificateFileServiceOptions,

        /// <summary>State where back was clicked in the certificate file service options</summary>
        CertificateFileServiceOptionsBack,

        /// <summary>State where the certificate file access is shown</summary>
        CertificateFileAccess,

        /// <summary>State where back was clicked in the certificate file access</summary>
        CertificateFileAccessBack,

        /// <summary>State where the certificate file selection is shown</summary>
        CertificateFileSelection,

        /// <summary>State where retry was clicked in the certificate file selection</summary>
        CertificateFileSelectionRetry,

        /// <summary>State where the login is shown to access the certificate file</summary>
        ImportFileAccessLogin,

        /// <summary>State where back was clicked in the login is shown to access the certificate file</summary>
        ImportFileAccessLoginBack
    }
}
