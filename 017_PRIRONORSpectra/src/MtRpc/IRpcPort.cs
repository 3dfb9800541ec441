using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.Spectra.MtRpc
{
    /// <summary>Low level communication port</summary>
    public interface IRpcPort
    {
        #region Events

        /// <summary>Event to notify about incoming data frames from the port</summary>
        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly")]
        event FrameReceivedEventHandler FrameReceived;

        /// <summary>Event to notify about changes in the port state</summary>
        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly")]
        event StateChangedEventHandler StateChanged;

        #endregion Events

        #region Properties

        /// <summary>Returns the current state of the port</summary>
        RpcPortState State { get; }

        #endregion Properties

        #region Public Methods

        /// <summary>Send a frame over this port</summary>
        void SendFrame(byte[] frame, int length);

        #endregion Public Methods
    }
}
