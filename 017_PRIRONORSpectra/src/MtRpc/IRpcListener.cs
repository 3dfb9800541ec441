using System;

namespace PRIRONOR.Spectra.MtRpc
{
    /// <summary>Describes an implementation of a host listener</summary>
    /// <remarks>Host listeners enable an inbound connection to a host, potentially employing different physical technologies on each enabled listener.</remarks>
    public interface IRpcListener
    {
        /// <summary>
        /// Starts to listen for incoming connection, associating itself with the correct host via the host id. 
        /// </summary>
        /// <remarks>Whether or not unexpected (other) hosts should be accepted depends on the implementation</remarks>
        /// <param name="hostId">Host name or identifier, which can be sent over the network and will be sent along any negotiation commands</param>
        void StartListening(String hostId);

        /// <summary>
        /// Stops listening for incoming connections.
        /// </summary>
        void StopListening();

        /// <summary>Notifies about a new, open connection that shall be assigned to a server</summary>
        event EventHandler<ConnectionEstablishedEventArgs> ConnectionEstablished;

        /// <summary>Indicates whether or not the listener is currently listening (signalized) for incoming connections</summary>
        bool IsListening { get; }
    }
}
