using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Card;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

namespace PRIRONOR.DaVinci.BusinessLogic.Settings
{
    /// <summary>
    /// Represents the settings group _general_/_communicationsettings_.
    /// </summary>
    public interface ICommunicationSettings : IBaseSettings, INotifyPropertyChanged
    {
        /// <summary>
        /// Enables Bluetooth; BluetoothId identifies the device while it is enabled.
        /// </summary>
        bool IsBluetoothEnabled { get; set; }

        /// <summary>
        /// Bluetooth identifier of the terminal.
        /// </summary>
        string BluetoothId { get; set; }

        /// <summary>
        /// Gets or sets the LabX compatibility mode.
        /// </summary>
        PRIRONOR.DaVinci.Base.LabXMode LabXMode { get; set; }

        /// <summary>
        /// Gets or sets the LabX service port.
        /// </summary>
        int LabXServicePort { get; set; }

        /// <summary>
        /// Gets a value indicating whether [LabX mode enabled].
        /// </summary>
        /// <value><c>true</c> if [LabX mode enabled]; otherwise, <c>false</c>.</value>
        bool LabXModeEnabled { get; }

        /// <summary>
        /// Gets or sets a value indicating whether [file server enabled].
        /// </summary>
        /// <value><c>true</c> if [file server enabled]; otherwise, <c>false</c>.</value>
        bool FileServerEnabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [web service encryption enabled].
        /// </summary>
        /// <value><c>true</c> if [web service encryption enabled]; otherwise, <c>false</c>.</value>
        bool WebServiceEncryptionEnabled { get; set; }

        /// <summary>
        /// Gets or sets the web service mode.
        /// </summary>
        WebServiceMode WebServiceMode { get; set; }

        /// <summary>
        /// Gets or sets the web service port.
        /// </summary>
        int WebServicePort { get; set; }

        /// <summary>
        /// Gets or sets the web service https port.
        /// </summary>
        int WebServiceHttpsPort { get; set; }

        /// <summary>
        /// Gets or sets the web service session client password.
        /// </summary>
        string WebServiceSessionClientPassword { get; set; }

        /// <summary>
        /// Gets or sets the web service session timeout (in minutes).
        /// </summary>
        int WebServiceSessionTimeout { get; set; }

        /// <summary>
        /// Password for the installed web service certificate; it is kept as a plain string on this
        /// interface, so implementations decide how it is stored.
        /// </summary>
        string WebServiceCertificatePassword { get; set; }

        /// <summary>
        /// Tells whether a web service certificate has been installed, which matters when
        /// encryption is enabled.
        /// </summary>
        bool WebServiceCertificateInstalled { get; set; }

        /// <summary>
        /// Connection type used by the web service, alongside the separate HTTP and HTTPS ports.
        /// </summary>
        WebServiceConnectionType WebServiceConnectionType { get; set; }

        /// <summary>
        /// Gets or sets the PRIRONOR-SICS mode.
        /// </summary>
        PRIRONOR.DaVinci.Base.MtSicsMode MtSicsMode { get; set; } 

        /// <summary>
        /// Network port used when the MtSicsMode setting calls for a network connection.
        /// </summary>
        int MtSicsPort { get; set; }

        /// <summary>
        /// Read-only COM port of the serial server; it cannot be changed through this interface.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", 
            MessageId = "ComPort")]
        int SerialServerComPort { get; }

        /// <summary>
        /// Read-only flag showing whether the SICS host is enabled.
        /// </summary>
        bool SicsHostEnabled { get; } 

        /// <summary>
        /// Gets or sets the weights value output mode.
        /// </summary>
        AutomaticWeightValueOutputMode AutomaticWeightValueOutputMode { get; set; }

        /// <summary>
        /// Gets or sets the continuous mode updates per second.
        /// </summary>
        int ContinuousModeUpdatesPerSecond { get; set; }

        /// <summary>
        /// Gets or sets the continuous mode output format.
        /// </summary>
        ContinuousModeOutputFormat ContinuousModeOutputFormat { get; set; }

        /// <summary>
        /// Gets or sets the result transfer target (which communication device to use).
        /// </summary>
        /// <value>The result transfer target.</value>
        ResultTransferTarget ResultTransferTarget { get; set; }

        /// <summary>
        /// The UsbHid settings below control each field of a weight value sent over USB HID: field
        /// lengths, sign handling, delimiters and optional fields.
        /// </summary>
        int UsbHidWeightValueFieldLength { get; set; }

        bool UsbHidIsPlusSignEnabled { get; set; }

        bool UsbHidIsSignPositionDetached { get; set; }

        HidSpecialCharacter UsbHidDecimalDelimiter { get; set; }

        bool UsbHidIsNetIndicatorEnabled { get; set; }

        int UsbHidNetIndicatorFieldLength { get; set; }

        bool UsbHidIsUnitFieldEnabled { get; set; }

        int UsbHidUnitFieldLength { get; set; }

        bool UsbHidIsResultId1Enabled { get; set; }

        bool UsbHidIsResultId2Enabled { get; set; }

        bool UsbHidIsDateEnabled { get; set; }

        bool UsbHidIsTimeEnabled { get; set; }

        HidSpecialCharacter UsbHidFieldDelimiter { get; set; }

        HidSpecialCharacter UsbHidEndOfLineCharacter { get; set; }

        /// <summary>
        /// The Sics settings below match the UsbHid field settings above, but apply to SICS output.
        /// </summary>
        int SicsWeightFieldLength { get; set; }

        bool SicsIsPlusSignEnabled { get; set; }

        bool SicsIsSignPositionDetached { get; set; }

        HidSpecialCharacter SicsDecimalDelimiter { get; set; }

        bool SicsIsNetIndicatorEnabled { get; set; }

        int SicsNetIndicatorFieldLength { get; set; }

        bool SicsIsUnitFieldEnabled { get; set; }

        int SicsUnitFieldLength { get; set; }

        /// <summary>
        /// File server address; share name, credentials and paths below all refer to this server.
        /// </summary>
        string FileServerAddress { get; set; }

        /// <summary>
        /// Read-only share name for the network path, despite the Get prefix in its name.
        /// </summary>
        string GetNetShareName { get; }

        string FileServerShareName { get; set; }

        string FileServerCredentialDomainName { get; set; }

        /// <summary>
        /// Target used for automatic export, chosen from the same transfer types as
        /// ExportFileTransferType.
        /// </summary>
        FileTransferType AutomaticExportTarget { get; set; }

        string FileServerImportPath { get; set; }

        string FileServerExportPath { get; set; }

        string FileServerCertificatesPath { get; set; }

        string FileServerCredentialUserId { get; set; }

        /// <summary>
        /// When DHCP is enabled, the static Ethernet address settings that follow are normally not
        /// used.
        /// </summary>
        bool EthernetIsDhcpEnabled { get; set; }

        string EthernetIpAddress { get; set; }

        string EthernetSubnetMask { get; set; }

        string EthernetPrimaryDns { get; set; }

        string EthernetSecondaryDns { get; set; }

        string EthernetDefaultGateway { get; set; }

        string HostName { get; set; }

        /// <summary>
        /// Weight unit for host output; null means no unit has been set.
        /// </summary>
        WeightUnit? HostUnit { get; set; }
    }
}
