/*
 * Ties a channel to one IWsPort. The constructor subscribes to the port's events, forwards each
 * received WsMessage to the abstract OnMessageReceived, and closes the channel when the port
 * reports it has closed. Opening the channel opens the port, and closing, aborting or faulting the
 * channel closes it. Outgoing messages are wrapped in a WsMessage with a message type and a
 * correlation id before the port sends them.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.ServiceModel.Channels;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.Spectra.WebService.TwoWayChannel
{
    public abstract partial class TwoWayChannelBase : ChannelBase
    {
        private readonly IWsPort _wsPort;

        protected EndpointAddress Address { get; private set; }

        protected TwoWayChannelBase(IWsPort wsPort, EndpointAddress address, ChannelManagerBase channelManager) : base(channelManager)
        {
            _wsPort = wsPort.ThrowIfNull(@"wsPort");

            // These subscriptions link the channel to the port, so incoming traffic and port
            // closure both reach this channel.
            _wsPort.MessageReceived += WsPortOnMessageReceived;
            _wsPort.PortClosed += WsPortOnPortClosed;

            Address = address;
        }


        private void WsPortOnPortClosed(object sender, EventArgs eventArgs)
        {
            // Closing the channel runs OnClose, which calls _wsPort.Close again, and subclasses
            // use OnClose to wake any waiting callers.
            Close();
        }

        private void WsPortOnMessageReceived(object sender, WsMessageEventArgs wsMessageEventArgs)
        {
            OnMessageReceived(wsMessageEventArgs.Message);
        }

        public EndpointAddress RemoteAddress
        {
            get
            {
                return Address;
            }
        }

        public void SendMessage(Message msg, MessageType type, string correlationId)
        {
            // DefaultSendTimeout comes from ChannelBase, but the overload below does not use the
            // timeout it receives.
            SendMessage(msg, type, correlationId, DefaultSendTimeout);
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "timeout")]
        public void SendMessage(Message msg, MessageType type, string correlationId, TimeSpan timeout)
        {
            // Neither waits nor applies the timeout, and the port's SendMessage does the actual
            // sending.
            _wsPort.SendMessage(new WsMessage(type, correlationId, msg));
        }

        protected override void OnClose(TimeSpan timeout)
        {
            _wsPort.Close();
        }

        protected override void OnClosed()
        {
            base.OnClosed();
        }

        protected override void OnOpen(TimeSpan timeout)
        {
            _wsPort.Open();
        }

        protected override void OnAbort()
        {
            // Abort and fault close the port the same way a normal close does.
            _wsPort.Close();
        }

        protected override void OnFaulted()
        {
            _wsPort.Close();
        }
      
        protected abstract void OnMessageReceived(WsMessage message);
    }
}
