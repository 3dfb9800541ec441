using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings
{
    /// <summary>
    /// Data adapter class for the communication settings entries to be printed.
    /// </summary>
    public class CommunicationSettingsReportDataAdapter : ReportDataAdapter
    {
        /// <summary>
        /// Settings are captured once at construction; later changes to the global object reference
        /// are not picked up by this instance.
        /// </summary>
        public CommunicationSettingsReportDataAdapter()
        {
            CommunicationSettings = DaVinci.BusinessLogic.Settings.SystemSettings.Communication;
        }

        private ICommunicationSettings CommunicationSettings { get; set; }

        /// <summary>
        /// Gets the PRIRONOR-SICS mode.
        /// </summary>
        public string MtSicsMode
        {
            get
            {
                return ValueTranslator.TranslateEnum(CommunicationSettings.MtSicsMode);
            }
        }

        /// <summary>
        /// Gets the PRIRONOR-SICS network mode flag.
        /// </summary>
        public bool IsMtSicsModeNetwork
        {
            get
            {
                // Drives whether the port line is printed; any mode other than Network hides it.
                return CommunicationSettings.MtSicsMode == Base.MtSicsMode.Network;
            }
        }

        /// <summary>
        /// Gets the PRIRONOR-SICS port.
        /// </summary>
        public string MtSicsPort
        {
            get
            {
                // Invariant culture keeps the port free of group separators, e.g. 8001 rather than
                // 8,001 in some cultures.
                return CommunicationSettings.MtSicsPort.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Gets the Web server mode.
        /// </summary>
        public string WebServiceMode
        {
            get
            {
                return ValueTranslator.TranslateEnum(CommunicationSettings.WebServiceMode);
            }
        }

        /// <summary>
        /// Gets the flag whether the web service access is active.
        /// </summary>
        public bool IsWebServiceActive
        {
            get
            {
                // Only the Public and MCLink modes count as active; every other mode hides the
                // whole configuration block, including port, timeout and certificate.
                return CommunicationSettings.WebServiceMode == DaVinci.BusinessLogic.Settings.WebServiceMode.Public || CommunicationSettings.WebServiceMode == DaVinci.BusinessLogic.Settings.WebServiceMode.MCLink;
            }
        }

        /// <summary>
        /// Gets the flag whether the web service connection type is https.
        /// </summary>
        public bool IsWebServiceHttpsEnabled
        {
            get
            {
                // Any connection type other than Https is treated as plain HTTP by the report,
                // which then prints WebServicePort.
                return CommunicationSettings.WebServiceConnectionType == DaVinci.BusinessLogic.Settings.WebServiceConnectionType.Https;
            }
        }

        /// <summary>
        /// Gets the Web service port when using http connection type.
        /// </summary>
        public string WebServicePort
        {
            get
            {
                return CommunicationSettings.WebServicePort.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Gets the Web service port when using https connection type.
        /// </summary>
        public string WebServiceHttpsPort
        {
            get
            {
                return CommunicationSettings.WebServiceHttpsPort.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Gets the Web service connection type.
        /// </summary>
        public string WebServiceConnectionType
        {
            get
            {
                // Not printed by the communication report body shown.
                return ValueTranslator.TranslateEnum(CommunicationSettings.WebServiceConnectionType);
            }
        }

        /// <summary>
        /// Gets the LabX mode.
        /// </summary>
        public string LabXMode
        {
            get
            {
                return ValueTranslator.TranslateEnum(CommunicationSettings.LabXMode);
            }
        }

        /// <summary>
        /// Gets the LabX network mode flag.
        /// </summary>
        public bool IsLabXModeNetwork
        {
            get
            {
                // Drives whether the LabX port line is printed; any other mode hides it.
                return CommunicationSettings.LabXMode == Base.LabXMode.Network;
            }
        }

        /// <summary>
        /// Gets the LabX service port.
        /// </summary>
        public string LabXServicePort
        {
            get
            {
                return CommunicationSettings.LabXServicePort.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Gets the client password.
        /// </summary>
        public string WebServiceSessionClientPassword
        {
            get
            {
                // Not printed by the communication report body shown.
                return GlobalStrings.GetNotAvailableCheckedString(CommunicationSettings.WebServiceSessionClientPassword);
            }
        }

        /// <summary>
        /// Gets the Web service session timeout in minutes.
        /// </summary>
        public string WebServiceSessionTimeoutInMinutes
        {
            get
            {
                // Printed as a plain invariant number, in minutes as the string key states.
                return CommunicationSettings.WebServiceSessionTimeout.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Gets the X-509 Web server certificate installation status.
        /// </summary>
        public string WebServiceCertificateInstalled
        {
            get
            {
                return ValueTranslator.TranslateInstalledNotInstalled(CommunicationSettings.WebServiceCertificateInstalled);
            }
        }

        /// <summary>
        /// Gets whether a file server is supported.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public bool IsFileServerSupported
        {
            get
            {
                // XSR terminals never show the file server section, regardless of the enabled
                // setting.
                return ! TypeDataSettings.IsXsrTerminal;
            }
        }

        /// <summary>
        /// Gets whether a file server is enabled.
        /// </summary>
        public bool IsFileServerEnabled
        {
            get
            {
                return CommunicationSettings.FileServerEnabled;
            }
        }

        /// <summary>
        /// Gets whether a file server is enabled.
        /// </summary>
        public string FileServerEnabled
        {
            get
            {
                // String form of the same setting as IsFileServerEnabled; one drives the printed
                // value, the other the visibility of the configuration.
                return ValueTranslator.Translate(CommunicationSettings.FileServerEnabled);
            }
        }

        /// <summary>
        /// Gets whether a file server configuration exists.
        /// </summary>
        public bool HasFileServerConfiguration
        {
            get
            {
                // Only the address decides whether a configuration exists; share, credentials and
                // paths may still be empty and then print as not available.
                return ! string.IsNullOrEmpty(CommunicationSettings.FileServerAddress);
            }
        }

        /// <summary>
        /// Gets the file server address.
        /// </summary>
        public string FileServerAddress
        {
            get
            {
                return GlobalStrings.GetNotAvailableCheckedString(CommunicationSettings.FileServerAddress);
            }
        }

        /// <summary>
        /// Gets the file server share name.
        /// </summary>
        public string FileServerShareName
        {
            get
            {
                return GlobalStrings.GetNotAvailableCheckedString(CommunicationSettings.FileServerShareName);
            }
        }

        /// <summary>
        /// Gets the file server credentials domain name.
        /// </summary>
        public string FileServerCredentialDomainName
        {
            get
            {
                return GlobalStrings.GetNotAvailableCheckedString(CommunicationSettings.FileServerCredentialDomainName);
            }
        }

        /// <summary>
        /// Gets the file server import path.
        /// </summary>
        public string FileServerImportPath
        {
            get
            {
                return GlobalStrings.GetNotAvailableCheckedString(CommunicationSettings.FileServerImportPath);
            }
        }

        /// <summary>
        /// Gets the file server export path.
        /// </summary>
        public string FileServerExportPath
        {
            get
            {
                return GlobalStrings.GetNotAvailableCheckedString(CommunicationSettings.FileServerExportPath);
            }
        }

        /// <summary>
        /// Gets the file server credentials user id.
        /// </summary>
        public string FileServerCredentialUserId
        {
            get
            {
                return GlobalStrings.GetNotAvailableCheckedString(CommunicationSettings.FileServerCredentialUserId);
            }
        }
    }
}
