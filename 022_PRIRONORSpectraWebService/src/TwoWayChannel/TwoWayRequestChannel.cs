/*
 * Sends requests on the client side, one at a time. Each Request call sends a Request message
 * under a fresh talk id and then blocks on a manual-reset event. That event is set by a Response
 * carrying the same talk id, or by OnClose. _replyLock guards the current id and reply between the
 * sending thread and the receiving thread.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.Spectra.WebService.TwoWayChannel
{
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
    public partial class TwoWayRequestChannel : TwoWayChannelBase, IRequestChannel
    {
        private readonly Uri _via;
        private readonly Object _writeLock = new Object();
        private readonly Object _replyLock = new Object();
        /// <summary>
        /// Set by a matching response or by close, and reset at the start of every request.
        /// </summary>
        private readonly EventWaitHandle _waitHandle = new ManualResetEvent(false);
        private string _currentRequestId;
        private Message _currentReply;

        public TwoWayRequestChannel(IWsPort wsPort, EndpointAddress address, ChannelManagerBase channelManager, Uri endpointUri) : base(wsPort, address, channelManager)
        {
            _via = endpointUri;
        }

        #region IRequestChannel Members

        public Message Request(Message message, TimeSpan timeout)
        {
            ThrowIfDisposedOrNotOpen();

            // Block any further requests until the current request gets a response
            lock (_writeLock)
            {
                // The id is stored before sending, so even a response that arrives at once can be
                // matched.
                lock (_replyLock)
                {
                    _currentReply = null;
                    _currentRequestId = WsParser.CreateNewTalkId();
                    // Reset clears any Set left over from an earlier reply or close.
                    _waitHandle.Reset();
                }

                // Send the message
                SendMessage(message, MessageType.Request, _currentRequestId);

                // Wait for a response...
                _waitHandle.WaitOne(timeout.TotalMilliseconds >= int.MaxValue ? Timeout.Infinite : (int) timeout.TotalMilliseconds, false);

                // The result of WaitOne is not checked. After a timeout or close _currentReply is
                // still null, so null is returned. For example, 30 s waits 30000 ms, while
                // TimeSpan.MaxValue exceeds int.MaxValue ms and waits without limit.
                lock (_replyLock)
                {
                    // With the id cleared, a late response to this request is dropped by
                    // OnMessageReceived.
                    _currentRequestId = null;
                    return _currentReply;
                }
            }
        }

        public Message Request(Message message)
        {
            return Request(message, DefaultReceiveTimeout);
        }

        public Uri Via
        {
            get { return _via; }
        }

        #endregion

        protected override void OnMessageReceived(WsMessage message)
        {
            if (message.MessageType != MessageType.Response)
            {
                return;
            }

            lock (_replyLock)
            {
                // Only the response carrying the current talk id is accepted, and all others are
                // ignored.
                if (_currentRequestId != null && _currentRequestId.Equals(message.TalkId))
                {
                    _currentReply = message.Message;
                    _waitHandle.Set();
                }
            }
        }

        protected override void OnClose(TimeSpan timeout)
        {
            base.OnClose(timeout);
            // Wakes a blocked Request, which then returns null unless a reply had already arrived.
            _waitHandle.Set();
        }
    }
}
