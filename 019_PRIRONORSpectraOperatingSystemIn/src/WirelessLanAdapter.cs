namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    /// <summary>
    /// Implementation of <see cref="IWirelessLanAdapter" />
    /// </summary>
    public class WirelessLanAdapter : IWirelessLanAdapter, IDisposable
    {
        /// <summary>
        /// Cached state is refreshed from the driver by QueryState in the getters and on
        /// notifications. The RadioState setter and Connect write the cache directly, and the next
        /// refresh overwrites it.
        /// </summary>
        private readonly Guid _guid;
        private bool _disposed;
        private WlanAPI _api;
        private WirelessNetworkInfo _connectedNetwork;
        private WirelessNetworkInfo _lastConnectedNetwork;
        private WirelessAdapterState _currentAdapterState;
        private WirelessAdapterState _lastAdapterState;
        private WirelessRadioState _currentRadioState;

        /// <summary>
        /// Occurs when the connection changes from one state or another.
        /// </summary>
        public event EventHandler<WirelessConnectionStateChangedEventArgs> ConnectionStateChanged;

        /// <summary>
        /// Occurs when a connection error occurs.
        /// </summary>
        public event EventHandler<WirelessConnectionErrorEventArgs> ConnectionError;

        /// <summary>
        /// Occurs when a network scan completes.
        /// </summary>
        public event EventHandler<EventArgs> ScanCompleted;

        /// <summary>
        /// Retrieves all wireless adapters.
        /// </summary>
        /// <returns>A collection of wireless adapters.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design", "CA1045", Justification = "Reference for api is mandatory.")]
        internal static IList<IWirelessLanAdapter> GetAllWirelessAdapters(ref WlanAPI api)
        {
            // A null api yields an empty list. There is one adapter per interface GUID, and each
            // constructor already queries the driver.
            List<IWirelessLanAdapter> adapters = new List<IWirelessLanAdapter>();

            if (api != null)
            {
                foreach (Guid id in api.Interfaces)
                {
                    adapters.Add(new WirelessLanAdapter(ref api, id));
                }
            }

            return adapters;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WirelessLanAdapter"/> class.
        /// </summary>
        /// <param name="api">Accessor to the underlying Wlan Api.</param>
        /// <param name="adapterId">The unique id for the network adapter.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design", "CA1045", Justification = "Reference for api is mandatory.")]
        internal WirelessLanAdapter(ref WlanAPI api, Guid adapterId)
        {
            _api = api;
            _guid = adapterId;

            _currentAdapterState = WirelessAdapterState.Unknown;
            _currentAdapterState = WirelessAdapterState.Unknown;
            _currentRadioState = WirelessRadioState.Unknown;

            // Queries the driver now, so constructing an adapter makes native calls and the cached
            // fields hold driver values from the start.
            this.QueryState();
        }

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                // With _api null, QueryState returns early, so AdapterState and RadioState keep
                // returning the Unknown values set below.
                _api = null;                
                _connectedNetwork = null;                
                _currentAdapterState = WirelessAdapterState.Unknown;
                _currentAdapterState = WirelessAdapterState.Unknown;
                _currentRadioState = WirelessRadioState.Unknown;

                _disposed = true;
            }
        }

        #endregion IDisposable

        /// <summary>
        /// An identifier that is unique to the network adapter.
        /// </summary>
        public Guid UniqueId
        {
            get
            {
                return _guid;
            }
        }
        /// <summary>
        /// Gets the current state of the adapter.
        /// </summary>
        public WirelessAdapterState AdapterState
        {
            get
            {
                this.QueryState();
                return _currentAdapterState;
            }
        }

        /// <summary>
        /// Gets or set the radio state (on or off) of the adapter.
        /// </summary>
        public WirelessRadioState RadioState
        {
            get
            {
                this.QueryState();
                return _currentRadioState;
            }

            set
            {
                // The cache holds the requested value even if the power call below fails, until
                // the next QueryState replaces it. Any value other than On powers the device down
                // to D4, including Unknown.
                _currentRadioState = value;

                NativeConstants.DevicePowerState devicePowerState;
                if (_currentRadioState == WirelessRadioState.On)
                {
                    devicePowerState = NativeConstants.DevicePowerState.D0;
                }
                else
                {
                    devicePowerState = NativeConstants.DevicePowerState.D4;
                }

                int result = NativeMethods.SetDevicePower("LMW1:", 0x1001, devicePowerState);
                if (result != 0)
                {
                    OssLogManager.WriteLog("WirelessLanAdapter: ChangeWirelessState failed with result: " + result);
                    // A failed power change is only logged. No exception reaches the caller and no
                    // scan is started.
                    return;
                }

                if (result == 0 && _currentRadioState == WirelessRadioState.On)
                {
                    // A scan follows only a successful power-on; its completion is reported
                    // through ScanCompleted.
                    this.Scan();
                }
            }
        }

        /// <summary>
        /// Gets a collection of networks available for connection.
        /// </summary>
        public ReadOnlyCollection<WirelessNetworkInfo> AvailableNetworks
        {
            get
            {
                // Order matters: AddToListIfUnique keeps the first entry per SSID. The current
                // connection comes first, then scanned BSS entries, then saved profiles, which add
                // an entry only for SSIDs not already listed.
                this.QueryState();
                List<WirelessNetworkInfo> networks = new List<WirelessNetworkInfo>();
                NativeWifiTypes.WLAN_CONNECTION_ATTRIBUTES currentConnection = _api.GetInterfaceCurrentConnection(_guid);
                WirelessNetworkInfo currentInfo = WlanConversionHelper.ConvertNetworkInfo(currentConnection);

                if (currentInfo != null)
                {
                    networks.Add(currentInfo);
                }

                foreach (NativeWifiTypes.WLAN_AVAILABLE_NETWORK network in _api.GetNetworks(_guid))
                {
                    IntPtr ptr = System.IntPtr.Zero;
                    try
                    {
                        // GetNetworkBssList takes the SSID by pointer, so the struct is copied to
                        // unmanaged memory and freed in finally even when the BSS query throws.
                        ptr = System.Runtime.InteropServices.Marshal.AllocHGlobal(
                            System.Runtime.InteropServices.Marshal.SizeOf(network.Dot11Ssid));
                        System.Runtime.InteropServices.Marshal.StructureToPtr(network.Dot11Ssid, ptr, false);

                        Collection<NativeWifiTypes.WLAN_BSS_ENTRY> networkNames = _api.GetNetworkBssList(
                            _guid, ptr, network.Dot11BssType, network.SecurityEnabled);

                        foreach (NativeWifiTypes.WLAN_BSS_ENTRY entry in networkNames)
                        {
                            bool hasNoDetailsFlag = entry.Dot11Bssid.All(b => b == 0);

                            if (!hasNoDetailsFlag)
                            {
                                WirelessNetworkInfo info = WlanConversionHelper.ConvertNetworkInfo(
                                    network, entry);
                                // Uses _connectedNetwork as refreshed by QueryState at the top of
                                // this getter.
                                SetConnectedState(ref info, _connectedNetwork);
                                AddToListIfUnique(ref networks, info);
                            }
                        }
                    }
                    finally
                    {
                        System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr);
                    }
                }

                foreach (NativeWifiTypes.WLAN_PROFILE_INFO profile in _api.GetProfiles(_guid))
                {                    
                    string profileInfo = _api.GetProfile(_guid, profile.ProfileName);
                    WirelessNetworkInfo info = WLANProfileXML.ParseNetworkInfo(profileInfo);
                    SetConnectedState(ref info, _connectedNetwork);
                    AddToListIfUnique(ref networks, info);
                }

                return new ReadOnlyCollection<WirelessNetworkInfo>(networks);
            }
        }

        /// <summary>
        /// Get the network that is currently connected.
        /// </summary>
        public WirelessNetworkInfo CurrentConnectedNetwork
        {
            get
            {
                this.QueryState();
                return _connectedNetwork;
            }
        }

        /// <summary>
        /// Connects to a network using the networks profile name.
        /// NOTE: This operation will cause the adapter to go offline until the connect attempt has 
        /// succeeded or failed.  In addition, only if successful will any IP configuration changes 
        /// be acquired.
        /// </summary>
        /// <param name="network">The network information.</param>
        /// <param name="errorReason">Error reason if any failure has occurred.</param>
        /// <returns>The network to which is connected or null if connection has failed.</returns>
        public WirelessNetworkInfo Connect(WirelessNetworkInfo network, out ErrorReason errorReason)
        {
            if (!network.IsConnectable)
            {
                errorReason = ErrorReason.NetworkNotAvailable;
                return null;
            }

            errorReason = _api.ConnectWithProfile(_guid, network.ProfileName);
            if (errorReason != ErrorReason.Success)
            {
                return null;
            }

            // Success here means ConnectWithProfile returned Success. The network is cached as
            // connected right away, and the next QueryState replaces it with what the driver
            // reports.
            _connectedNetwork = network;
            return network;
        }

        /// <summary>
        /// Connects to a network without a previously saved profile.
        /// NOTE: This operation will cause the adapter to go offline until the connect attempt has 
        /// succeeded or failed.  In addition, only if successful will any IP configuration changes 
        /// be acquired.
        /// </summary>
        /// <param name="network">The network information.</param>
        /// <param name="passphrase">Password to the network being connected to.</param>
        /// <param name="errorReason">Error reason if any failure has occurred.</param>
        /// <returns>The network to which is connected or null if connection has failed.</returns>
        public WirelessNetworkInfo ConnectToNew(WirelessNetworkInfo network, string passphrase, out ErrorReason errorReason)
        {
            if (!network.IsConnectable)
            {
                errorReason = ErrorReason.NetworkNotAvailable;
                return null;
            }

            // The profile is named after the SSID, and the caller's object is changed: ProfileName
            // becomes the SSID, or string.Empty after a failure.
            network.ProfileName = network.SSID;
            string profileInfo = WLANProfileXML.GenerateXMLProfile(network, passphrase);

            errorReason = _api.CreateProfile(_guid, profileInfo);
            if (errorReason != ErrorReason.Success)
            {
                // A failed creation writes no profile, so nothing is deleted and a profile of that
                // name saved before this call stays.
                network.ProfileName = string.Empty;
                return null;
            }

            errorReason = _api.ConnectWithProfile(_guid, network.ProfileName);
            if (errorReason != ErrorReason.Success)
            {
                _api.DeleteProfile(_guid, network.ProfileName);
                network.ProfileName = string.Empty;
                return null;
            }

            _connectedNetwork = network;
            return network;
        }

        /// <summary>
        /// Disconnects from the network.
        /// </summary>
        public void Disconnect()
        {
            _api.Disconnect(_guid);
            // Not remembered for OnNotification: the disconnected notification that follows
            // refreshes the state like any other and does not reconnect to the network just left.
            _lastConnectedNetwork = null;
            _connectedNetwork = null;
        }

        /// <summary>
        /// Removes a network's saved profile.
        /// </summary>
        /// <param name="network">The network to remove.</param>
        /// <returns>True if removed, false otherwise.</returns>
        public bool DeleteSavedNetwork(WirelessNetworkInfo network)
        {
            return _api.DeleteProfile(_guid, network.ProfileName);
        }

        /// <summary>
        /// Removes all saved profiles for this adapter.
        /// </summary>
        public void DeleteAllSavedNetworks()
        {
            _api.DeleteAllProfiles(_guid);
        }

        /// <summary>
        /// Scans for available networks
        /// </summary>
        /// <returns>True if scan successfully invoked, false otherwise.</returns>
        /// <remarks>
        /// NOTE: This scan will wait until all networks are found before generating a notification.
        /// </remarks>
        public bool Scan()
        {
            return _api.Scan(_guid);
        }

        /// <summary>
        /// Handle notification for changes.
        /// NOTE: Can be called during the processing of WlanRegisterNotification on any thread.  Do not query back synchonously.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design", "CA1045", Justification = "Given by Win32 API.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Usage", "CA1801", Justification = "Given by Win32 API.")]
        internal void OnNotification(ref NativeWifiTypes.WLAN_NOTIFICATION_DATA notification, IntPtr context)
        {
            // If my last network vanished, and I know I was connected with them, the service auto-magically reconnected me.
            if ((NativeWifiTypes.WLAN_NOTIFICATION_CODE_ACM)notification.NotificationCode ==
                NativeWifiTypes.WLAN_NOTIFICATION_CODE_ACM.wlan_notification_acm_disconnected && _lastConnectedNetwork != null)            
            {
                // This branch returns before QueryState and OnStateChanged, so this notification
                // raises no event. The field is cleared so only one reconnect is attempted.
                ErrorReason errorReason;
                this.Connect(_lastConnectedNetwork, out errorReason);
                _lastConnectedNetwork = null;
                return;
            }

            // Refresh before comparing so OnStateChanged sees the state after this notification.
            // Events here are raised on the thread delivering the notification.
            this.QueryState();
            this.OnStateChanged();

            switch ((NativeWifiTypes.WLAN_NOTIFICATION_CODE_ACM)notification.NotificationCode)
            {
                case NativeWifiTypes.WLAN_NOTIFICATION_CODE_ACM.wlan_notification_acm_connection_attempt_fail:
                    {
                        NativeWifiTypes.WLAN_CONNECTION_NOTIFICATION_DATA connectionData =
                            new NativeWifiTypes.WLAN_CONNECTION_NOTIFICATION_DATA(notification.Data, notification.DataSize);
                        NativeWifiTypes.WLAN_REASON_CODE reasonCode = connectionData.ReasonCode;

                        WirelessConnectionErrorEventArgs args = new WirelessConnectionErrorEventArgs();
                        args.Reason = WlanAPI.ConvertToErrorReason(reasonCode);
                        if (args.Reason != ErrorReason.DriverError)
                        {
                            // Copying the delegate first means an unsubscribe between the null
                            // check and the call cannot cause a NullReferenceException.
                            var handler = ConnectionError;                            
                            if (handler != null)
                            {
                                handler(this, args);
                            }
                        }
                    }

                    break;

                case NativeWifiTypes.WLAN_NOTIFICATION_CODE_ACM.wlan_notification_acm_scan_complete:
                    {
                        var handler = ScanCompleted;
                        if (handler != null)
                        {
                            handler(this, new EventArgs());
                        }
                    }
                   
                    break;
            } 
        }

        /// <summary>
        /// Adds the network information to the list if not a duplicate.
        /// </summary>
        /// <param name="list">The network list to update.</param>
        /// <param name="info">The info to add if unique.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design", "CA1045", Justification = "Reference for list is mandatory.")]
        private static void AddToListIfUnique(ref List<WirelessNetworkInfo> list, WirelessNetworkInfo info)
        {
            // Duplicates are matched by SSID only, so several access points of one network
            // collapse into the first entry. Example: an entry "Lab" at 40 with no address,
            // followed by "Lab" at 70 from address A, leaves one entry at 70 with A.
            bool found = false;
            foreach (var network in list)
            {
                if (network.SSID == info.SSID)
                {
                    if (network.PhysicalAddress == null && info.PhysicalAddress != null)
                    {
                        network.PhysicalAddress = info.PhysicalAddress;
                    }

                    if (info.SignalQuality > network.SignalQuality)
                    {
                        network.SignalQuality = info.SignalQuality;
                        network.PhysicalAddress = info.PhysicalAddress;
                    }

                    found = true;
                    break;
                }
            }

            if (!found)
            {
                list.Add(info);
            }
        }

        /// <summary>
        /// Only ever sets IsConnected to true, and only when both SSID and BSSID match. A null
        /// address on either side never matches.
        /// </summary>
        private static void SetConnectedState(ref WirelessNetworkInfo info, WirelessNetworkInfo current)
        {
            if (current != null && info.SSID == current.SSID &&
                info.PhysicalAddress != null && current.PhysicalAddress != null &&
                info.PhysicalAddress.SequenceEqual(current.PhysicalAddress))
            {                
                info.IsConnected = true;
            }
        }

        /// <summary>
        /// Updates the local state of the adapter.
        /// </summary>
        private void QueryState()
        {
            // A null _api, as after Dispose, leaves the cached values unchanged.
            if (_api == null)
            {
                return;
            }

            // All three fields are overwritten, including a radio state just written by the
            // RadioState setter.
            _currentAdapterState = WlanConversionHelper.ConvertAdapterState(_api.GetInterfaceState(_guid));

            NativeWifiTypes.WLAN_CONNECTION_ATTRIBUTES connection = _api.GetInterfaceCurrentConnection(_guid);
            _connectedNetwork = WlanConversionHelper.ConvertNetworkInfo(connection);

            _currentRadioState = WlanConversionHelper.ConvertRadioState(_api.GetRadioState(_guid));
        }

        /// <summary>
        /// Fire event if state has changed.
        /// </summary>
        private void OnStateChanged()
        {
            // Compares against the state seen at the last notification, not the last getter read,
            // since getters refresh _currentAdapterState without touching _lastAdapterState. A
            // change of network with no change of adapter state raises nothing.
            if (_lastAdapterState != _currentAdapterState)
            {
                WirelessConnectionStateChangedEventArgs args = new WirelessConnectionStateChangedEventArgs();
                args.Network = _connectedNetwork;
                args.State = _currentAdapterState;

                var handler = ConnectionStateChanged;
                if (handler != null)
                {
                    handler(this, args);
                }
            }

            _lastAdapterState = _currentAdapterState;
        }
    }
}
