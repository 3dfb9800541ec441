namespace PRIRONOR.Spectra.WebService
{
  using System.Collections.Generic;
  using System.Linq;
  using System.Net;
  using System.Net.NetworkInformation;
  using System.Net.Sockets;

  /// <summary>
  /// The instrument's own IPv4 addresses, as read from its network interfaces.
  /// </summary>
  public static class Internet
  {
    /// <summary>
    /// The first IPv4 address of an interface that is up, or the loopback address when there is none.
    /// </summary>
    public static string LocalIpV4Address
    {
      get { return IpV4Addresses().FirstOrDefault(a => a != IPAddress.Loopback.ToString()) ?? IPAddress.Loopback.ToString(); }
    }

    /// <summary>
    /// The IPv4 addresses of the interfaces that are up and of the loopback interface, so that a client on the
    /// same machine reaches a server listening on each of them.
    /// </summary>
    public static IEnumerable<string> IpV4Addresses()
    {
      return NetworkInterface.GetAllNetworkInterfaces()
        .Where(i => i.OperationalStatus == OperationalStatus.Up || i.NetworkInterfaceType == NetworkInterfaceType.Loopback)
        .SelectMany(i => i.GetIPProperties().UnicastAddresses)
        .Where(a => a.Address.AddressFamily == AddressFamily.InterNetwork)
        .Select(a => a.Address.ToString())
        .ToList();
    }
  }
}
