using System;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.Spectra.MtRpc.Discovery
{
    /// <summary>
    /// Maps a DiscoveryScheme to the URI scheme text that DiscoveryResponse.Address puts before
    /// "://". Only TcpIp is mapped, to "tcp"; any other value throws NotSupportedException.
    /// </summary>
    internal static class DiscoverySchemeExtensions
    {
        public static String ToUriScheme(this DiscoveryScheme scheme)
        {
            switch (scheme)
            {
                case DiscoveryScheme.TcpIp:
                    return "tcp";

                default:
                    throw new NotSupportedException("the provided DiscoveryScheme is not supported");
            }
        }
    }
}
