/*
 * Runs the RPC server over TCP, accepting connections on every local interface at a configurable
 * port, and keeps the advertised Address current. The constructor fills Address once. After
 * Activate, adapter notifications, IP changes on the given adapter and settings changes refresh
 * Address or the port, until Deactivate unhooks them. CreateHost reads the port field when it
 * builds the listener, so a port change only reaches hosts built afterwards. Dispose calls
 * Deactivate before releasing the notification service and the adapter.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.Threading;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Communication;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.OperatingSystemInterface;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX
{
    public class LabXRpcServerTcp : LabXRpcServerBase, IActivatableService
    {
        private int _port;
        private INetworkAdapter _networkAdapter;
        private IDeviceNotificationService _deviceNotificationService;
        private readonly IInternet _internetWrapper;

        /// <summary>
        /// deviceNetworkAdapter may be null, and then only device notifications refresh Address;
        /// internetWrapper must not be null.
        /// </summary>
        public LabXRpcServerTcp(IocContainer iocContainer, IWorker worker, IFileSystem fileSystem, int port, INetworkAdapter deviceNetworkAdapter, IInternet internetWrapper)
            : base(iocContainer, worker, fileSystem)
        {
            _port = port;
            _networkAdapter = deviceNetworkAdapter;
            _internetWrapper = internetWrapper.ThrowIfNull("internetWrapper");
            _deviceNotificationService = new DeviceNotificationService();
            UpdateIpAddresses();
        }

        public void Activate()
        {
            _deviceNotificationService.NetworkAdapterChanged += DeviceNotificationsOnNetworkAdapterChanged;
            SystemSettings.Communication.PropertyChanged += SystemSettingsCommunicationChanged;
            if (_networkAdapter != null)
            {
                _networkAdapter.IpAddressChanged += NetworkAdapterOnIpAddressChanged;
            }
            // Listening starts only after every handler is attached, so a notification arriving
            // right away is not lost; only FTDI and USB Bluetooth adapter device classes are
            // watched.
            _deviceNotificationService.StartListener(new[] { DeviceClass.Ftdi, DeviceClass.UsbBluetoothAdapter });
        }

        public void Deactivate()
        {
            _deviceNotificationService.NetworkAdapterChanged -= DeviceNotificationsOnNetworkAdapterChanged;
            SystemSettings.Communication.PropertyChanged -= SystemSettingsCommunicationChanged;
            if (_networkAdapter != null)
            {
                _networkAdapter.IpAddressChanged -= NetworkAdapterOnIpAddressChanged;
            }
            _deviceNotificationService.StopListener();
        }

        protected override RpcHost<LabXRpcServerContext> CreateHost(IWorker worker)
        {
            // Unlike the USB server, this uses a reconnectable strategy with a 5-second timespan.
            var rpcProtocolStrategy = new ReconnectableServerRpcChannelStrategy(this, worker, TimeSpan.FromSeconds(5), 20);
            var rpcHost = new RpcHost<LabXRpcServerContext>(this, rpcProtocolStrategy);
            // IPAddress.Any binds every local interface, which is why Address lists all IPv4
            // addresses rather than one.
            var listener = new TcpIpListener(IPAddress.Any, _port);
            rpcHost.AddListener(listener);
            return rpcHost;
        }

        private void SystemSettingsCommunicationChanged(object sender, PropertyChangedEventArgs e)
        {
            // The port is only replaced while the server is stopped. A change made while it runs
            // is dropped, not queued, so the old port stays in use until the setting changes
            // again.
            if (e.PropertyName == "LabXServicePort" && !IsRunning)
            {
                // Writes the new value atomically.
                Interlocked.Exchange(ref _port, SystemSettings.Communication.LabXServicePort);
            }
        }

        private void DeviceNotificationsOnNetworkAdapterChanged(object sender, NetworkAdapterChangedEventArgs networkAdapterChangedEventArgs)
        {
            UpdateIpAddresses();
        }

        private void NetworkAdapterOnIpAddressChanged(object sender, IpAddressChangedEventArgs ipAddressChangedEventArgs)
        {
            UpdateIpAddresses();
        }

        private void UpdateIpAddresses()
        {
            var ipV4Addresses = _internetWrapper.IpV4Addresses();
            if (ipV4Addresses != null && ipV4Addresses.Any())
            {
                Address = ipV4Addresses.Aggregate((i, j) => i + ";" + j);
            }
            else
            {
                Address = string.Empty;
            }
        }

        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Int32.ToString")]
        public override string Port
        {
            get { return _port.ToString(); }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unhooks the events and stops the listener before the service is disposed below,
                // so no handler runs against a released object.
                Deactivate();
                if (_deviceNotificationService != null)
                {
                    _deviceNotificationService.Dispose();
                    _deviceNotificationService = null;
                }
                if (_networkAdapter != null)
                {
                    // The adapter handed to the constructor is disposed here, so this server owns
                    // it.
                    _networkAdapter.Dispose();
                    _networkAdapter = null;
                }
            }
            base.Dispose(disposing);
        }
    }
}
