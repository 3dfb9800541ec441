/*
 * Wraps an INetworkInterface and caches its IPv4 settings: the DHCP flag, the addresses, the mask,
 * the gateway and the DNS servers. Callers edit these in memory, and Save writes the edits to the
 * adapter's TcpIp registry key while the adapter is unbound. LoadData alone fills the cache; the
 * constructor, Rebind, Refresh, Save and the listener thread all call it, and it clears the
 * pending-edit flag. The constructor creates two named native events and starts a background
 * thread that waits for address-change notifications or a stop signal; when the current address
 * differs, the thread reloads under the save lock and raises IpAddressChanged. Dispose signals the
 * stop event, and the listener and the disposing side share the event handles through a counter,
 * so whichever finishes last closes them.
 */
namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Net;
    using System.Runtime.InteropServices;
    using System.Threading;
    using log4net;
    using Microsoft.Win32;
    using PRIRONOR.Spectra.DdkWrapper;
    using OpenNETCF.Net.NetworkInformation;

    /// <summary>
    ///     Represents a Network Interface Adapter
    /// </summary>
    public class NetworkAdapter : INetworkAdapter
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(NetworkAdapter));

        /// <summary>
        /// The adapter name goes between this prefix and the postfix, so an adapter named {name}
        /// maps to Comm\{name}\Parms\TcpIp under HKEY_LOCAL_MACHINE.
        /// </summary>
        private const string RegistryPathPrefix = @"Comm\";

        private const string RegistryPathPostfix = @"\Parms\TcpIp";

        /// <summary>
        /// Save writes these value names. EnableDHCP is always written as a DWORD of 1 or 0. The
        /// address, mask, gateway and DNS values are written as multi-strings only when DHCP is
        /// off.
        /// </summary>
        private const string DnsValueName = "DNS";

        private const string IpAddressValueName = "IpAddress";

        private const string SubnetmaskValueName = "Subnetmask";

        private const string DefaultGatewayValueName = "DefaultGateway";

        private const string EnableDhcpValueName = "EnableDHCP";

        private readonly INetworkInterface _networkInterface;

        private readonly Thread _listenerThread;

        /// <summary>
        /// The slot order matches the Events enum: slot 0 is the stop event and slot 1 is the
        /// address-change event. WaitForMultipleObjects returns the index of the signalled handle,
        /// so the enum values also serve as wait results. Both slots stay zero until
        /// InitIpChangeEvents runs.
        /// </summary>
        private readonly IntPtr[] _events = new[] { IntPtr.Zero, IntPtr.Zero };

        private bool _isDhcpEnabled;

        /// <summary>
        /// The static address as edited or configured, kept apart from the live current address;
        /// with DHCP on, the constructor copies the current address into it.
        /// </summary>
        private IPAddress _configuredIpAddress;

        private IPAddress _currentIpAddress;

        private IPAddress _subnetMask;

        private IPAddress _primaryDns;

        private IPAddress _secondaryDns;

        private IPAddress _defaultGateway;

        /// <summary>
        /// Any setter sets this when the new value differs, and LoadData clears it; Save does
        /// nothing while it is false.
        /// </summary>
        private bool _hasChanged;

        /// <summary>
        /// Save and the listener's reload take this lock, so a reload that an address change
        /// brings while Save runs waits until Save has written the edited values.
        /// </summary>
        private readonly object _saveLock = new object();

        /// <summary>
        /// Ensures StopListeningForIpAddressChange, and with it the disposing side's decrement of
        /// the handle counter, runs at most once.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Volatile because the disposing thread writes it and the listener loop reads it.
        /// </summary>
        private volatile bool _stopListening;

        /// <summary>
        /// The listener and the disposing side each hold one share of the event handles; the last
        /// one to let go closes them.
        /// </summary>
        private int _eventHandleUsers = 2;

        private enum Events
        {
            Stop = 0,

            IpChanged = 1
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="NetworkAdapter" /> class.
        /// </summary>
        /// <param name="networkInterface">The network interface.</param>
        public NetworkAdapter(INetworkInterface networkInterface)
        {
            if (networkInterface == null)
            {
                throw new ArgumentNullException("networkInterface");
            }

            this._networkInterface = networkInterface;
            // LoadData must run first, because the choice below depends on the _isDhcpEnabled and
            // _currentIpAddress values it reads.
            this.LoadData();

            if (this._isDhcpEnabled)
            {
                this._configuredIpAddress = this._currentIpAddress;
            }
            else
            {
                this._configuredIpAddress = this._networkInterface.ConfiguredIpAddress;
            }

            // The events must exist before the thread starts, since the listener passes them to
            // NotifyAddrChange and to the wait straight away.
            this.InitIpChangeEvents();

            this._listenerThread = new Thread(this.ListenForIpAddressChange);
            this._listenerThread.Start();
        }

        private void LoadData()
        {
            var noneIPAddress = IPAddress.Parse("0.0.0.0");
            // Clearing the flag here means every reload throws away edits that were not saved.
            this._hasChanged = false;
            this._isDhcpEnabled = this._networkInterface.GetIPProperties().GetIPv4Properties().IsDhcpEnabled;
            this._currentIpAddress = this._networkInterface.CurrentIpAddress;
            this._subnetMask = this._networkInterface.CurrentSubnetMask;

            if (this._currentIpAddress.Equals(noneIPAddress))
            {
                if (this._isDhcpEnabled)
                {
                    this._defaultGateway = IPAddress.None;
                    this._primaryDns = IPAddress.None;
                    this._secondaryDns = IPAddress.None;
                    // This early return leaves _configuredIpAddress and the live subnet mask as
                    // they were.
                    return;
                }

                // The configured mask replaces the live mask read above.
                this._configuredIpAddress = this._networkInterface.ConfiguredIpAddress;
                this._subnetMask = this._networkInterface.ConfiguredSubnetMask;
                this._defaultGateway = this._networkInterface.ConfiguredDefaultGateway;
                this._primaryDns = this._networkInterface.ConfiguredPrimaryDns;
                this._secondaryDns = this._networkInterface.ConfiguredSecondaryDns;
            }
            else
            {
                // Takes the first live gateway; if there is none, the check below falls back to
                // the configured gateway.
                this._defaultGateway = this._networkInterface.GetIPProperties().GatewayAddresses.Count > 0
                                          ? this._networkInterface.GetIPProperties().GatewayAddresses[0].Address
                                          : IPAddress.None;

                if (this._defaultGateway.Equals(IPAddress.None))
                {
                    this._defaultGateway = this._networkInterface.ConfiguredDefaultGateway;
                }

                // The first two live DNS entries become primary and secondary, and any missing
                // entry becomes IPAddress.None; for example, a single entry sets primary and
                // leaves secondary as None.
                this._primaryDns = this._networkInterface.GetIPProperties().DnsAddresses.Count > 0
                                        ? this._networkInterface.GetIPProperties().DnsAddresses[0]
                                        : IPAddress.None;
                this._secondaryDns = this._networkInterface.GetIPProperties().DnsAddresses.Count > 1
                                        ? this._secondaryDns = this._networkInterface.GetIPProperties().DnsAddresses[1]
                                        : IPAddress.None;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is DHCP enabled].
        /// </summary>
        public bool IsDhcpEnabled
        {
            get
            {
                return this._isDhcpEnabled;
            }

            set
            {
                // Only a real change sets the flag, so assigning the current value does not make
                // Save rewrite the registry.
                if (this._isDhcpEnabled != value)
                {
                    this._isDhcpEnabled = value;
                    this._hasChanged = true;
                }
            }
        }
        
        /// <summary>
        /// DHCP releases this instance.
        /// </summary>
        public void DhcpRelease()
        {
            this._networkInterface.DhcpRelease();
        }

        /// <summary>
        /// DHCP renews this instance.
        /// </summary>
        public void DhcpRenew()
        {
            this._networkInterface.DhcpRenew();
        }

        /// <summary>
        ///     Gets or sets the configured ip address.
        /// </summary>
        public IPAddress ConfiguredIpAddress
        {
            get
            {
                return this._configuredIpAddress;
            }

            set
            {
                // Equals compares address values, so a new IPAddress instance holding the same
                // address does not count as a change.
                if (!this._configuredIpAddress.Equals(value))
                {
                    this._configuredIpAddress = value;
                    this._hasChanged = true;
                }
            }
        }

        /// <summary>
        ///     Gets the current ip address.
        /// </summary>
        public IPAddress CurrentIpAddress
        {
            get
            {
                return this._currentIpAddress;
            }
        }

        /// <summary>
        ///     Gets or sets the subnet mask.
        /// </summary>
        public IPAddress SubnetMask
        {
            get
            {
                return this._subnetMask;
            }

            set
            {
                if (!this._subnetMask.Equals(value))
                {
                    this._subnetMask = value;
                    this._hasChanged = true;
                }
            }
        }

        /// <summary>
        ///     Gets or sets the primary DNS.
        /// </summary>
        public IPAddress PrimaryDns
        {
            get
            {
                return this._primaryDns;
            }

            set
            {
                if (!this._primaryDns.Equals(value))
                {
                    this._primaryDns = value;
                    this._hasChanged = true;
                }
            }
        }

        /// <summary>
        ///     Gets or sets the secondary DNS.
        /// </summary>
        public IPAddress SecondaryDns
        {
            get
            {
                return this._secondaryDns;
            }

            set
            {
                if (!this._secondaryDns.Equals(value))
                {
                    this._secondaryDns = value;
                    this._hasChanged = true;
                }
            }
        }

        /// <summary>
        ///     Gets or sets the default gateway.
        /// </summary>
        public IPAddress DefaultGateway
        {
            get
            {
                return this._defaultGateway;
            }

            set
            {
                if (!this._defaultGateway.Equals(value))
                {
                    this._defaultGateway = value;
                    this._hasChanged = true;
                }
            }
        }

        /// <summary>
        ///     Gets the MAC address.
        /// </summary>
        public string MacAddress
        {
            get
            {
                return this._networkInterface.GetPhysicalAddress().ToString();
            }
        }

        /// <summary>
        ///     Gets the Id.
        /// </summary>
        public string Id
        {
            get
            {
                return this._networkInterface.Id;
            }
        }

        /// <summary>
        ///     Gets the Name.
        /// </summary>
        public string Name
        {
            get
            {
                return this._networkInterface.Name;
            }
        }

        /// <summary>
        ///     Rebind the network adapter.
        /// </summary>
        public void Rebind()
        {
            // The reload after the interface call overwrites the cached fields, so any unsaved
            // edits are lost.
            this._networkInterface.Rebind();
            this.LoadData();
        }

        /// <summary>
        ///     re-Load the network adapter.
        /// </summary>
        public void Refresh()
        {
            this._networkInterface.Refresh();
            this.LoadData();
        }

        /// <summary>
        ///     Applies the network settings.
        /// </summary>
        public void Save()
        {
            // The lock stops the listener's reload from replacing the edited fields while they are
            // being written.
            lock (this._saveLock)
            {
                if (!this._hasChanged)
                {
                    return;
                }

                // The adapter stays unbound while the registry is written; if the key cannot be
                // opened, the adapter is bound again before the exception is thrown.
                this._networkInterface.Unbind();

                // The key is opened writable, on a path built from the adapter Name.
                RegistryKey networkKey = Registry.LocalMachine.OpenSubKey(GetNetworkRegistryPath(this.Name), true);

                if (networkKey == null)
                {
                    string message = string.Format(
                        CultureInfo.InvariantCulture,
                        "The registry key HKEY_LOCAL_MACHINE/{0}/ could not be opened.",
                        GetNetworkRegistryPath(this.Name));
                    this._networkInterface.Bind();
                    throw new ArgumentException(message);
                }

                // With DHCP on, only the flag is written, and the stored static values stay in the
                // registry unchanged.
                if (this.IsDhcpEnabled)
                {
                    networkKey.SetValue(EnableDhcpValueName, 1, RegistryValueKind.DWord);
                }
                else
                {
                    networkKey.SetValue(EnableDhcpValueName, 0, RegistryValueKind.DWord);
                    networkKey.SetValue(IpAddressValueName, new[] { this._configuredIpAddress.ToString() }, RegistryValueKind.MultiString);
                    networkKey.SetValue(SubnetmaskValueName, new[] { this._subnetMask.ToString() }, RegistryValueKind.MultiString);
                    // A gateway of IPAddress.None is stored as a single empty string.
                    networkKey.SetValue(DefaultGatewayValueName, this._defaultGateway.Equals(IPAddress.None) ? new[] { string.Empty } : new[] { this._defaultGateway.ToString() }, RegistryValueKind.MultiString);

                    var dnsValues = new List<string>();
                    if (!this._primaryDns.Equals(IPAddress.None))
                    {
                        dnsValues.Add(this._primaryDns.ToString());
                    }

                    if (!this._secondaryDns.Equals(IPAddress.None))
                    {
                        dnsValues.Add(this._secondaryDns.ToString());
                    }

                    networkKey.SetValue(DnsValueName, dnsValues.Count > 0 ? dnsValues.ToArray() : new[] { string.Empty }, RegistryValueKind.MultiString);
                }

                // The values are flushed and the key closed before Bind, so the adapter sees the
                // stored values when it binds again.
                networkKey.Flush();
                networkKey.Close();

                this._networkInterface.Bind();

                // The reload refreshes the cache with what the rebound adapter reports and clears
                // the changed flag.
                this.LoadData();
            }
        }

        /// <summary>
        ///     Occurs when [ip address changed].
        /// </summary>
        public event EventHandler<IpAddressChangedEventArgs> IpAddressChanged;

        private static string GetNetworkRegistryPath(string adapterName)
        {
            return string.Format(
                CultureInfo.InvariantCulture,
                "{0}{1}{2}",
                RegistryPathPrefix,
                adapterName,
                RegistryPathPostfix);
        }

        /// <summary>
        ///     Cleanup internal resources
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        /// <summary>
        /// Both event names are built from the adapter Name. The events are auto-reset and start
        /// unsignalled.
        /// </summary>
        private void InitIpChangeEvents()
        {
            string stopEventName = this.Name + @"StopEvent";
            string ipChangedEventName = this.Name + @"ChangedEvent";

            this._events[(int)Events.Stop] = NativeMethods.CreateEvent(IntPtr.Zero, false, false, stopEventName);
            this._events[(int)Events.IpChanged] = NativeMethods.CreateEvent(IntPtr.Zero, false, false, ipChangedEventName);
        }

        /// <summary>
        /// Runs on the listener thread until the stop event fires, a native call fails or the wait
        /// returns an unexpected result; each pass asks for notice of the next address change and
        /// then waits.
        /// </summary>
        private void ListenForIpAddressChange()
        {
            this._stopListening = false;

            while (!this._stopListening)
            {
                // Any nonzero result is logged and ends the loop.
                int returnCode = NativeMethods.NotifyAddrChange(ref this._events[(int)Events.IpChanged], IntPtr.Zero);

                if (returnCode != 0)
                {
                    Logger.Error("Unexpected result from NotifyAddrChange, GetLastError(): " + Marshal.GetLastWin32Error());
                    this._stopListening = true;
                    break;
                }

                // uint.MaxValue waits without a timeout. With wait-all set to false, the call
                // returns the index of the first signalled event.
                int waitForMultipleObjectsResult = NativeMethods.WaitForMultipleObjects(this._events.Length, this._events, false, uint.MaxValue);

                if (waitForMultipleObjectsResult == (int)Events.Stop)
                {
                    // If Stop is signalled before the thread reaches this wait, the auto-reset
                    // event stays set until the wait, so the thread still stops.
                    this._stopListening = true;
                }
                else if (waitForMultipleObjectsResult == (int)Events.IpChanged)
                {
                    // The interface is refreshed so that CurrentIpAddress reflects the change
                    // before the comparison below.
                    this._networkInterface.Refresh();

                    try
                    {
                        // The event is raised only when the address really differs. LoadData runs
                        // first so handlers read the new values, and it also drops unsaved edits.
                        // A running Save is waited for, so it writes the edited values.
                        if (!this._currentIpAddress.Equals(this._networkInterface.CurrentIpAddress))
                        {
                            lock (this._saveLock)
                            {
                                this.LoadData();
                            }
                            var handler = this.IpAddressChanged;
                            if (handler != null)
                            {
                                var eventArgs = new IpAddressChangedEventArgs { IpAddress = this._currentIpAddress };
                                handler(this, eventArgs);
                            }
                        }
                    }
                    catch (NullReferenceException)
                    {
                        var handler = this.IpAddressChanged;
                        if (handler != null)
                        {
                            handler(this, new IpAddressChangedEventArgs { IpAddress = new IPAddress(new byte[] { 0, 0, 0, 0 }) });
                        }
                    }
                    catch (NetworkInformationException exception)
                    {
                        // This error and the overflow error are only logged, and the loop keeps
                        // listening.
                        Logger.Error("A NetworkInformationException occured in OpenNetCF, while trying to get adapter information.", exception);
                    }
                    catch (OverflowException exception)
                    {
                        Logger.Error("An OverflowException occured in OpenNetCF, while trying to get adapter information.", exception);
                    }
                }
                else
                {
                    this._stopListening = true;
                    break;
                }
            }

            // Releases the listener's share of the handles on every way out of the loop.
            this.ReleaseEventHandles();
        }

        /// <summary>
        /// Called from Dispose. It signals the listener to stop, waits for it briefly and then
        /// gives up this side's share of the handles.
        /// </summary>
        private void StopListeningForIpAddressChange()
        {
            this._stopListening = true;
            // The flag and the event together cover both cases: a listener blocked in the wait is
            // woken, and one that is between checks sees the flag.
            NativeMethods.SetEvent(this._events[(int)Events.Stop]);
            // The join is capped at 500 ms so disposing never blocks for long. The handles are
            // closed once both this side and the listener are done with them.
            if (Thread.CurrentThread.ManagedThreadId != this._listenerThread.ManagedThreadId)
            {
                // The thread-id check keeps a Dispose called on the listener thread itself, such
                // as from an IpAddressChanged handler, from joining its own thread.
                this._listenerThread.Join(500);
            }

            this.ReleaseEventHandles();
        }

        private void ReleaseEventHandles()
        {
            // The counter starts at 2, so only the second release reaches 0 and closes both
            // handles, whichever side comes last.
            if (Interlocked.Decrement(ref this._eventHandleUsers) == 0)
            {
                NativeMethods.CloseHandle(this._events[(int)Events.Stop]);
                NativeMethods.CloseHandle(this._events[(int)Events.IpChanged]);
            }
        }

        /// <summary>
        ///     Dispose the object.
        /// </summary>
        /// <param name="disposing">
        ///     if set to <c>true</c> [disposing], the listener is stopped and its event handles are released.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the disposing call does any work.
            if (disposing && !this._disposed)
            {
                // get rid of managed resources
                this._disposed = true;
                this.StopListeningForIpAddressChange();
            }
        }
    }
}
