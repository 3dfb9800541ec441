#region usings

using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

using IReplyChannel = Noemax.WCFX.Channels.IReplyChannel;

#endregion

namespace PRIRONOR.Spectra.WebService.TwoWayChannel
{
    /// <summary>
    /// Client side listener for the requests (callbacks) the server sends over the client's own TCP
    /// port. It hands out one reply channel on that port; fault replies go to the handler if set.
    /// </summary>
    public class ClientTcpChannelListener : TwoWayChannelListener
    {
        private readonly Action<Message> _faultReplyHandler;
        private bool _hasChannel;
        private AsyncResult _acceptChannelResult;

        public ClientTcpChannelListener(BindingContext context, Action<Message> faultReplyHandler)
            : base(context)
        {
            _faultReplyHandler = faultReplyHandler;
        }

        protected override void OnOpen(TimeSpan timeout)
        {
        }

        protected override void OnClose(TimeSpan timeout)
        {
            var acceptChannelResult = _acceptChannelResult;
            _acceptChannelResult = null;
            if (acceptChannelResult != null)
            {
                acceptChannelResult.Complete(async: false);
            }
        }

        protected override IAsyncResult OnBeginAcceptChannel(TimeSpan timeout, AsyncCallback callback, object state)
        {
            var result = new AsyncResult(callback, state);
            if (!_hasChannel)
            {
                result.Complete(async: true);
                return result;
            }

            // Only one channel is handed out; later accepts wait until close.
            _acceptChannelResult = result;
            return result;
        }

        protected override IReplyChannel OnEndAcceptChannel(IAsyncResult result)
        {
            AsyncResult.End(result);
            if (State != CommunicationState.Opened || _hasChannel)
            {
                return null;
            }

            var channel = new TwoWayReplyChannel(TcpWsPort.Get(Uri), new EndpointAddress(Uri), this, _faultReplyHandler);
            _hasChannel = true;
            return channel;
        }
    }
}
