/*
 * Bundles audio, time, network, wireless LAN and Bluetooth access behind one service. Audio
 * members build a new AudioChannelControl on each read, while time and network members forward to
 * the injected ITimeService and to a network service created when the object is constructed.
 * Wireless access lazily creates a WlanAPI with the stored notification callback and rebuilds the
 * adapter list on each read. Native notifications are routed by interface GUID to the matching
 * adapter, under the same lock as the rebuild. Dispose releases the Bluetooth adapter, WLAN API,
 * network service and time service, after which the released fields are null.
 */
namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;
    using System.Collections.Generic;

    internal class SystemControlService : ISystemControlService, IDisposable
    {
        const ulong InvalidTimeZoneId = 0xFFFFFFFF;
        const uint DefaultTimeZoneId = 1320;

        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "Temporary")]
        private NativeWifiTypes.WLAN_NOTIFICATION_CALLBACK _callback;

        private WlanAPI _wlanApi;
        private IBluetoothAdapter _bluetoothAdapter;
        private bool _disposed;
        private ITimeService _timeService;

        private readonly object _bluetoothLock = new object();
        private readonly object _wirelessLock = new object();
        /// <summary>
        /// Replaced on every read of WirelessLanAdapters and empty before the first read, so
        /// notifications reach only adapters from the latest read.
        /// </summary>
        private IList<IWirelessLanAdapter> _wirelessAdapters = new List<IWirelessLanAdapter>();
        private INetworkService _networkService = ServiceFactory.CreateNetworkService();

        public SystemControlService(ITimeService timeService)
        {
            // Assigned here because a field initializer cannot refer to an instance method.
            _callback = this.OnWirelessNotification;
            _timeService = timeService;
        }

        [Obsolete("Please use the IAudioService from the DDK")]
        public IAudioChannelControl Audio
        {
            get
            {
                // Both flags are true, so a Volume write replaces the left and right halves of the
                // packed volume.
                return new AudioChannelControl(true, true);
            }
        }

        [Obsolete("Please use the IAudioService from the DDK")]
        public IAudioChannelControl AudioLeft
        {
            get
            {
                // Only the left flag is set, so a Volume write keeps the right channel's current
                // half.
                return new AudioChannelControl(true, false);
            }
        }

        [Obsolete("Please use the IAudioService from the DDK")]
        public IAudioChannelControl AudioRight
        {
            get
            {
                // Only the right flag is set, so a Volume write keeps the left channel's current
                // half.
                return new AudioChannelControl(false, true);
            }
        }

        [Obsolete("Please use the ITimeService from the DDK")]
        public DateTime LocalTime
        {
            get
            {
                return _timeService.LocalTime;
            }

            set
            {
                _timeService.LocalTime = value;
            }
        }

        [Obsolete("Please use the ITimeService from the DDK")]
        public DateTime UtcTime
        {
            get
            {
                return _timeService.UtcTime;
            }

            set
            {
                _timeService.UtcTime = value;
            }
        }

        [Obsolete("Please use the ITimeService from the DDK")]
        public string TimeZoneId
        {
            get
            {
                return _timeService.TimeZoneId;
            }

            set
            {
                _timeService.TimeZoneId = value;
            }
        }

        [Obsolete("Please use the ITimeService from the DDK")]
        public ITimeZoneInformation TimeZoneInformation
        {
            get
            {
                return _timeService.TimeZoneInformation;
            }
        }

        [Obsolete("Please use the ITimeService from the DDK")]
        public IList<ITimeZoneInformation> TimeZones
        {
            get
            {
                return _timeService.TimeZones;
            }
        }

        [Obsolete("This API has been moved to PRIRONOR.Spectra.OperatingSystemInterface.INetworkService.")]
        public IList<INetworkAdapter> NetworkAdapters
        {
            get
            {
                return _networkService.NetworkAdapters;
            }
        }

        [Obsolete("This API has been moved to PRIRONOR.Spectra.OperatingSystemInterface.INetworkService.")]
        public void SetHostName(string hostName)
        {
            _networkService.SetHostName(hostName);
        }

        public IList<IWirelessLanAdapter> WirelessLanAdapters
        {
            get
            {
                // Clear mutates the list that OnWirelessNotification enumerates, so both hold
                // _wirelessLock to avoid changing it mid-enumeration.
                lock (_wirelessLock)
                {
                    if (_wlanApi == null)
                    {
                        _wlanApi = new WlanAPI(_callback);
                    }

                    _wirelessAdapters.Clear();
                    // A fresh list with one new adapter per WLAN interface; adapters handed out by
                    // earlier reads stop receiving notifications.
                    _wirelessAdapters = WirelessLanAdapter.GetAllWirelessAdapters(ref _wlanApi);
                    return _wirelessAdapters;
                }
            }
        }

        private void OnWirelessNotification(ref NativeWifiTypes.WLAN_NOTIFICATION_DATA notification, IntPtr context)
        {
            lock (_wirelessLock)
            {
                // A notification whose InterfaceGuid matches no listed adapter is dropped without
                // effect.
                foreach (IWirelessLanAdapter adapter in _wirelessAdapters)
                {
                    if (notification.InterfaceGuid == adapter.UniqueId)
                    {
                        // The cast holds because every entry comes from GetAllWirelessAdapters,
                        // which creates only WirelessLanAdapter objects.
                        WirelessLanAdapter ad = (WirelessLanAdapter)adapter;
                        ad.OnNotification(ref notification, context);
                    }
                }
            }
        }

        public IBluetoothAdapter BluetoothAdapter
        {
            get
            {
                // Creation under the lock means concurrent first reads share one adapter instance.
                lock (_bluetoothLock)
                {
                    if (_bluetoothAdapter == null)
                        _bluetoothAdapter = new BluetoothAdapter();
                    return _bluetoothAdapter;
                }
            }
        }

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Nothing is released when disposing is false, and _disposed turns any second call
            // into a no-op.
            if (disposing && !_disposed)
            {
                if (_bluetoothAdapter != null)
                {
                    _bluetoothAdapter.Dispose();
                    _bluetoothAdapter = null;
                }

                if (_wlanApi != null)
                {
                    _wlanApi.Dispose();
                    _wlanApi = null;
                }

                if (_networkService != null)
                {
                    _networkService.Dispose();
                    _networkService = null;
                }

                // The time service passed to the constructor is disposed here too, so its owner
                // must not use it after this service is disposed.
                if (_timeService != null)
                {
                    _timeService.Dispose();
                    _timeService = null;
                }

                _disposed = true;
            }
        }

        #endregion IDisposable
    }
}
