/*
 * Holds one network adapter's addressing: settable DHCP, IP, subnet, DNS and gateway values next
 * to read-only presence, MAC, id and name.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Network
{
    using System.Net;

    public interface INetworkAdapterSettings
    {
        bool IsAdapterPresent { get; }

        bool IsDhcpEnabled { get; set; }

        /// <summary>
        /// The configured address can be set, while CurrentIpAddress is read only, so the two are
        /// separate values.
        /// </summary>
        IPAddress ConfiguredIpAddress { get; set; }

        IPAddress CurrentIpAddress { get; }

        IPAddress SubnetMask { get; set; }

        IPAddress PrimaryDns { get; set; }

        IPAddress SecondaryDns { get; set; }

        IPAddress DefaultGateway { get; set; }

        string MacAddress { get; }

        string Id { get; }

        string Name { get; }
    }
}
