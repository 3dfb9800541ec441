using System.Collections.Generic;

namespace PRIRONOR.Spectra.MtRpc.Discovery
{
    /// <summary>This interface defines aservices that manage rpc discovery</summary>
    public interface IRpcDiscoveryManager
    {
        /// <summary>Discovers servers and returns a collection of discovery responses</summary>
        IEnumerable<DiscoveryResponse> DiscoverRpcServers(System.TimeSpan discoveryTime);
    }
}
