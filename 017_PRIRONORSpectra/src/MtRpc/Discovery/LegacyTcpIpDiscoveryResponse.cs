/*
 * Sets "tcp" as the scheme of each new legacy TCP/IP discovery response.
 */
namespace PRIRONOR.Spectra.MtRpc.Discovery
{
    public partial class LegacyTcpIpDiscoveryResponse
    {
        public LegacyTcpIpDiscoveryResponse()
        {
            Scheme = "tcp";
        }
    }
}
