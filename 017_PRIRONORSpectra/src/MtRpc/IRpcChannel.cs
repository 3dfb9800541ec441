using System;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.Spectra.MtRpc
{
    /// <summary>Interface describes a low-level protocol for rpc endpoint communication</summary>
    public interface IRpcChannel
    {
        #region Events

        /// <summary>Event to notify about incoming messages on the channel</summary>
        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification="Change to EventHandler eventually")]
        event MessageReceivedEventHandler MessageReceived;

        /// <summary>Event to notify about changes on the channel's state</summary>
        event EventHandler<RpcChannelStateChangedEventArgs> StateChanged;

        #endregion Events

        #region Properties

        /// <summary>Access to the port the channel works upon</summary>
        IRpcPort Port { get; }

        /// <summary>
        /// Access to the inner ("decorated") channel
        /// </summary>
        /// <remarks>
        /// In contrast to the Port, which refers to the port that is at the very bottom, the InnerChannel describes the next step "upwards" towards the user. This property allows successively inspecting the channel chain.
        /// </remarks>
        IRpcChannel InnerChannel { get; }

        /// <summary>The current state of the channel</summary>
        RpcChannelState State { get; }

        /// <summary>Indicates if the channel shall check its connection passively by awaiting responses.</summary>
        /// <remarks>If true, the channel might trigger a callback after a certain period of time has elapskied if it has not received any incoming messages (Callback interface is up to the concrete deriving class which performs the actual work here)</remarks>
        bool HeartbeatActive { get; set; }

        #endregion Properties

        #region Public Methods

        /// <summary>Send a message over this channel</summary>
        void SendMessage(IRpcMessage message);

        #endregion Public Methods
    }
}
