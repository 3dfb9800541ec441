using System;

namespace PRIRONOR.Spectra.MtRpc.Discovery
{
    /// <summary>
    /// Event data carrying one DiscoveryResponse, set in the constructor and read-only afterwards.
    /// </summary>
    public class DiscoveryResponseEventArgs : EventArgs
    {
        public DiscoveryResponse Response
        {
            get; private set;
        }

        public DiscoveryResponseEventArgs(DiscoveryResponse response)
        {
            Response = response;
        }
    }
}
