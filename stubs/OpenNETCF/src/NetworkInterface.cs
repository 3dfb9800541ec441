// Stand-in for OpenNETCF.Net.NetworkInformation (not served by any package registry): the
// network interface members the operating system interface calls, implemented on top of the
// host's System.Net.NetworkInformation and the registry.
namespace OpenNETCF.Net.NetworkInformation
{
    using System;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using Microsoft.Win32;

    /// <summary>
    /// A network interface with its current and its configured (registry) TCP/IP settings.
    /// </summary>
    public interface INetworkInterface
    {
        string Id { get; }

        string Name { get; }

        IPAddress CurrentIpAddress { get; }

        IPAddress CurrentSubnetMask { get; }

        IPAddress ConfiguredIpAddress { get; }

        IPAddress ConfiguredSubnetMask { get; }

        IPAddress ConfiguredDefaultGateway { get; }

        IPAddress ConfiguredPrimaryDns { get; }

        IPAddress ConfiguredSecondaryDns { get; }

        System.Net.NetworkInformation.IPInterfaceProperties GetIPProperties();

        System.Net.NetworkInformation.PhysicalAddress GetPhysicalAddress();

        void Bind();

        void Unbind();

        void Rebind();

        void Refresh();

        void DhcpRelease();

        void DhcpRenew();
    }

    /// <summary>
    /// A network interface of the host. The configured settings are read from the adapter's
    /// registry key Comm\&lt;name&gt;\Parms\TcpIp; binding and DHCP requests belong to the host's
    /// own network management and are not performed.
    /// </summary>
    public class NetworkInterface : INetworkInterface
    {
        private System.Net.NetworkInformation.NetworkInterface _interface;

        private NetworkInterface(System.Net.NetworkInformation.NetworkInterface networkInterface)
        {
            _interface = networkInterface;
        }

        public string Id
        {
            get { return _interface.Id; }
        }

        public string Name
        {
            get { return _interface.Name; }
        }

        public IPAddress CurrentIpAddress
        {
            get
            {
                var address = CurrentUnicastAddress();
                return address == null ? IPAddress.Any : address.Address;
            }
        }

        public IPAddress CurrentSubnetMask
        {
            get
            {
                var address = CurrentUnicastAddress();
                return address == null || address.IPv4Mask == null ? IPAddress.Any : address.IPv4Mask;
            }
        }

        public IPAddress ConfiguredIpAddress
        {
            get { return ReadConfiguredAddress("IpAddress", 0) ?? CurrentIpAddress; }
        }

        public IPAddress ConfiguredSubnetMask
        {
            get { return ReadConfiguredAddress("Subnetmask", 0) ?? CurrentSubnetMask; }
        }

        public IPAddress ConfiguredDefaultGateway
        {
            get { return ReadConfiguredAddress("DefaultGateway", 0) ?? IPAddress.None; }
        }

        public IPAddress ConfiguredPrimaryDns
        {
            get { return ReadConfiguredAddress("DNS", 0) ?? IPAddress.None; }
        }

        public IPAddress ConfiguredSecondaryDns
        {
            get { return ReadConfiguredAddress("DNS", 1) ?? IPAddress.None; }
        }

        public static INetworkInterface[] GetAllNetworkInterfaces()
        {
            return System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces()
                .Where(i => i.NetworkInterfaceType != System.Net.NetworkInformation.NetworkInterfaceType.Loopback)
                .Select(i => (INetworkInterface)new NetworkInterface(i))
                .ToArray();
        }

        public System.Net.NetworkInformation.IPInterfaceProperties GetIPProperties()
        {
            return _interface.GetIPProperties();
        }

        public System.Net.NetworkInformation.PhysicalAddress GetPhysicalAddress()
        {
            return _interface.GetPhysicalAddress();
        }

        public void Bind()
        {
        }

        public void Unbind()
        {
        }

        public void Rebind()
        {
        }

        public void DhcpRelease()
        {
        }

        public void DhcpRenew()
        {
        }

        /// <summary>Reads the interface's state again.</summary>
        public void Refresh()
        {
            var current = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(i => i.Id == _interface.Id);
            if (current != null)
            {
                _interface = current;
            }
        }

        private System.Net.NetworkInformation.UnicastIPAddressInformation CurrentUnicastAddress()
        {
            return _interface.GetIPProperties().UnicastAddresses.FirstOrDefault(a => a.Address.AddressFamily == AddressFamily.InterNetwork);
        }

        private IPAddress ReadConfiguredAddress(string valueName, int index)
        {
            using (var key = Registry.LocalMachine.OpenSubKey(@"Comm\" + Name + @"\Parms\TcpIp"))
            {
                var values = key == null ? null : key.GetValue(valueName) as string[];
                IPAddress address;
                if (values == null || values.Length <= index || !IPAddress.TryParse(values[index], out address))
                {
                    return null;
                }

                return address;
            }
        }
    }
}

namespace OpenNETCF.Net.NetworkInformation
{
    using System.ComponentModel;

    /// <summary>
    /// Raised when reading network interface information fails.
    /// </summary>
    public class NetworkInformationException : Win32Exception
    {
        public NetworkInformationException(int errorCode)
            : base(errorCode)
        {
        }
    }
}
