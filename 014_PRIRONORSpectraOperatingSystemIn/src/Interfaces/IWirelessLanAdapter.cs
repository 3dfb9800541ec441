namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;
    using System.Collections.ObjectModel;

    /// <summary>
    /// A wireless LAN adapter.
    /// </summary>
    public interface IWirelessLanAdapter : IDisposable
    {
        event EventHandler<WirelessConnectionStateChangedEventArgs> ConnectionStateChanged;
        event EventHandler<WirelessConnectionErrorEventArgs> ConnectionError;
        event EventHandler<EventArgs> ScanCompleted;
        Guid UniqueId { get; }
        WirelessAdapterState AdapterState { get; }
        WirelessRadioState RadioState { get; set; }
        ReadOnlyCollection<WirelessNetworkInfo> AvailableNetworks { get; }
        WirelessNetworkInfo CurrentConnectedNetwork { get; }
        WirelessNetworkInfo Connect(WirelessNetworkInfo network, out ErrorReason errorReason);
        WirelessNetworkInfo ConnectToNew(WirelessNetworkInfo network, string passphrase, out ErrorReason errorReason);
        void Disconnect();
        bool DeleteSavedNetwork(WirelessNetworkInfo network);
        void DeleteAllSavedNetworks();
        bool Scan();
    }
}
