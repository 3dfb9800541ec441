using System;

namespace PRIRONOR.Spectra.MtRpc.Discovery
{
    /// <summary>A client that can perform discovery to locate other rpc services available in the network</summary>
    public interface IDiscoveryClient
    {
        /// <summary>Event that is notified when a host has been discovered successfully</summary>
        event EventHandler<DiscoveryResponseEventArgs> HostDiscovered;

        /// <summary>Request a discovery announcement from all connected nodes</summary>
        void RequestAnnouncement();
    }
}
