using System;

namespace PRIRONOR.Spectra.WebService.TwoWayChannel {
    /// <summary>
    /// Defines an instrument port (e.g. a TCP or COM port listener) that is capable of
    /// sending and receiving instrument messages, i.e. WS request and reply messages.
    /// </summary>
    public interface IWsPort {
        /// <summary>
        /// Gets a value indicating whether the port is open for communication.
        /// </summary>
        bool IsOpen { get; }

        /// <summary>
        /// Opens the instrument port for communication. Throws exceptions on I/O errors.
        /// </summary>
        void Open();

        /// <summary>
        /// Closes the instrument port. Discards any pending open requests.
        /// </summary>
        void Close();

        /// <summary>
        /// Closes a previous port connection and reopens a new one. Resets the parser.
        /// </summary>
        void Reset();

        /// <summary>
        /// Sends an instrument messsage. Currently used by EventManager to reply to held open port requests for events.
        /// </summary>
        void SendMessage(WsMessage message);


        /// <summary>
        /// Triggered (async) when a message is received from a client. The handler needs to receive
        /// the next message (asynchronously) after it has processed the current one.
        /// </summary>
        event EventHandler<WsMessageEventArgs> MessageReceived;
        
        /// <summary>
        /// Triggered (async) when a port is closed unexpectedly.
        /// </summary>
        event EventHandler<EventArgs> PortClosed;
    }

}
