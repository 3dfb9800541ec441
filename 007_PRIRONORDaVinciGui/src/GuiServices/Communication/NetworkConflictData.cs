namespace PRIRONOR.DaVinci.Gui.GuiServices.Communication
{
    using PRIRONOR.DaVinci.BusinessLogic.Network;

    /// <summary>
    /// Data that is held for a network conflict
    /// </summary>
    public class NetworkConflictData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NetworkConflictData"/> class.
        /// </summary>
        /// <param name="balanceId">The balance id.</param>
        /// <param name="hostName">Name of the host.</param>
        /// <param name="bluetoothId">The bluetooth id.</param>
        /// <param name="networkAdapterSettings">The network adapter settings.</param>
        public NetworkConflictData(string balanceId, string hostName, string bluetoothId, INetworkAdapterSettings networkAdapterSettings)
        {
            // The values are stored as given, with no null check, and cannot be changed
            // afterwards.
            BalanceId = balanceId;
            HostName = hostName;
            BluetoothId = bluetoothId;
            NetworkAdapterSettings = networkAdapterSettings;
        }

        /// <summary>
        /// Gets the balance identifier.
        /// </summary>
        public string BalanceId { get; }

        /// <summary>
        /// Gets the name of the host.
        /// </summary>
        public string HostName { get; }

        /// <summary>
        /// Gets the bluetooth identifier.
        /// </summary>
        public string BluetoothId { get; }

        /// <summary>
        /// Gets the network adapter settings.
        /// </summary>
        public INetworkAdapterSettings NetworkAdapterSettings { get; }
    }
}
