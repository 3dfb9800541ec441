namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;
    using System.Net;

    /// <summary>
    /// A network interface adapter and its TCP/IP settings.
    /// </summary>
    public interface INetworkAdapter : IDisposable
    {
        bool IsDhcpEnabled { get; set; }
        void DhcpRelease();
        void DhcpRenew();
        IPAddress ConfiguredIpAddress { get; set; }
        IPAddress CurrentIpAddress { get; }
        IPAddress SubnetMask { get; set; }
        IPAddress PrimaryDns { get; set; }
        IPAddress SecondaryDns { get; set; }
        IPAddress DefaultGateway { get; set; }
        string MacAddress { get; }
        string Id { get; }
        string Name { get; }
        void Rebind();
        void Refresh();
        void Save();
        event EventHandler<IpAddressChangedEventArgs> IpAddressChanged;
    }
}
