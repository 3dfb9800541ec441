namespace PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer.Import
{
    using PRIRONOR.DaVinci.BusinessLogic.Network;

    /// <summary>
    /// Defines the import info.
    /// </summary>
    public class ImportInfo
    {
        /// <summary>
        /// Gets the network adapter settings.
        /// </summary>
        /// <value>
        /// The network adapter settings to import.
        /// </value>
        public INetworkAdapterSettings NetworkAdapterSettings { get; private set; }

        /// <summary>
        /// Gets the balance id.
        /// </summary>
        /// <value>
        /// The balance serial number to import.
        /// </value>
        public string BalanceId { get; private set; }

        /// <summary>
        /// Gets the host name of the balance in the network.
        /// </summary>
        /// <value>
        /// The host name to import.
        /// </value>
        public string HostName { get; private set; }

        /// <summary>
        /// Gets the bluetooth serial number of the balance.
        /// </summary>
        /// <value>
        /// The bluetooth id to import.
        /// </value>
        public string BluetoothId { get; private set; }

        /// <summary>
        /// Gets the bridge serial number of the balance.
        /// </summary>
        /// <value>
        /// The bridge serial number to import.
        /// </value>
        public string BridgeSerialNumber { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the balance is a XSR terminal.
        /// </summary>
        /// <value>
        /// <c>true</c> if the balance is a XSR terminal; otherwise, <c>false</c>.
        /// </value>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xsr")]
        public bool IsXsrTerminal { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportInfo"/> class.
        /// </summary>
        /// <param name="networkAdapterSettings">The network adapter settings.</param>
        /// <param name="balanceId">The balance serial number.</param>
        /// <param name="hostName">The host name.</param>
        /// <param name="bluetoothId">The bluetooth serial number.</param>
        /// <param name="bridgeSerialNumber">The bridge serial number.</param>
        /// <param name="isXsrTerminal">if set to <c>true</c> the balance is a XSR terminal.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xsr")]
        public ImportInfo(INetworkAdapterSettings networkAdapterSettings, string balanceId, string hostName, string bluetoothId, string bridgeSerialNumber, bool isXsrTerminal)
        {
            // None of the values are checked, so any of them may be null; the instance is
            // immutable after construction because every setter is private.
            NetworkAdapterSettings = networkAdapterSettings;
            BalanceId = balanceId;
            HostName = hostName;
            BluetoothId = bluetoothId;
            BridgeSerialNumber = bridgeSerialNumber;
            IsXsrTerminal = isXsrTerminal;
        }
    }
}
