namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings
{
    /// <summary>
    ///   Constants needed for the report.
    /// </summary>
    public static class ReportConstants
    {
        #region Constants

        /// <summary>
        ///   Replacement string for the LabX header line.
        /// </summary>
        public const string StripPrintoutLabXHeader = "{StripPrintoutLabXHeader}";

        /// <summary>
        ///   Replacement string for the LabX mode.
        /// </summary>
        public const string StripPrintoutLabXMode = "{StripPrintoutLabXMode}";

        /// <summary>
        ///   Replacement string for the LabX port.
        /// </summary>
        public const string StripPrintoutLabXPort = "{StripPrintoutLabXPort}";

        /// <summary>
        ///   Replacement string for the PRIRONOR-SICS header line.
        /// </summary>
        public const string StripPrintoutMtSicsHeader = "{StripPrintoutMtSicsHeader}";

        /// <summary>
        ///   Replacement string for the PRIRONOR-SICS mode.
        /// </summary>
        public const string StripPrintoutMtSicsMode = "{StripPrintoutMtSicsMode}";

        /// <summary>
        ///   Replacement string for the PRIRONOR-SICS port.
        /// </summary>
        public const string StripPrintoutMtSicsPort = "{StripPrintoutMtSicsPort}";

        /// <summary>
        ///   Replacement string for the WebServices header line.
        /// </summary>
        public const string StripPrintoutWebServiceHeader = "{StripPrintoutWebServiceHeader}";

        /// <summary>
        ///   Replacement string for the WebServices mode.
        /// </summary>
        public const string StripPrintoutWebServiceMode = "{StripPrintoutWebServiceMode}";

        /// <summary>
        /// Replacement string for the WebServices configuration header line.
        /// </summary>
        public const string StripPrintoutWebServiceConfigurationHeader = "{StripPrintoutWebServiceConfigurationHeader}";

        /// <summary>
        ///   Replacement string for the WebServices port.
        /// </summary>
        public const string StripPrintoutWebServicePort = "{StripPrintoutWebServicePort}";

        /// <summary>
        /// Replacement string for the WebServices HTTPS port.
        /// </summary>
        public const string StripPrintoutWebServiceHttpsPort = "{StripPrintoutWebServiceHttpsPort}";

        /// <summary>
        /// Replacement string for the WebServices session timeout
        /// </summary>
        public const string StripWebServiceSessionTimeoutInMinutes = "{StripWebServiceSessionTimeoutInMinutes}";

        /// <summary>
        /// Replacement string for the WebServices certificate installed
        /// </summary>
        public const string StripWebServiceCertificateInstalled = "{StripWebServiceCertificateInstalled}";

        /// <summary>
        ///   Replacement string for the file server state
        /// </summary>
        public const string StripPrintoutFileServerEnabled = "{StripPrintoutFileServerEnabled}";

        /// <summary>
        ///   Replacement string for the file server header line
        /// </summary>
        public const string StripPrintoutFileServerHeader = "{StripPrintoutFileServerHeader}";

        /// <summary>
        /// Replacement string for the file server configuration header line
        /// </summary>
        public const string StripPrintoutFileServerConfigurationHeader = "{StripPrintoutFileServerConfigurationHeader}";

        /// <summary>
        ///   Replacement string for the file server server address
        /// </summary>
        public const string StripPrintoutFileServerServerAddress = "{StripPrintoutFileServerServerAddress}";

        /// <summary>
        ///   Replacement string for the file server credential domain name
        /// </summary>
        public const string StripPrintoutFileServerCredentialDomainName = "{StripPrintoutFileServerCredentialDomainName}";

        /// <summary>
        ///   Replacement string for the file server credential user id
        /// </summary>
        public const string StripPrintoutFileServerCredentialUserId = "{StripPrintoutFileServerCredentialUserId}";

        /// <summary>
        ///   Replacement string for the file server share name
        /// </summary>
        public const string StripPrintoutFileServerShareName = "{StripPrintoutFileServerShareName}";

        /// <summary>
        ///   Replacement string for the file server import path
        /// </summary>
        public const string StripPrintoutFileServerImportPath = "{StripPrintoutFileServerImportPath}";

        /// <summary>
        ///   Replacement string for the file server export path
        /// </summary>
        public const string StripPrintoutFileServerExportPath = "{StripPrintoutFileServerExportPath}";

        #endregion
    }
}
