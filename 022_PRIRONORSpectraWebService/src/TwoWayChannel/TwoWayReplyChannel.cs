/*
 * Serves incoming requests on the reply side. Request-type messages from the port are queued, and
 * each receive dequeues one and wraps it in a TwoWayRequestContext that carries the message's talk
 * id. Replies go back as Response messages under that id, unless they are faults and a fault
 * handler was given. For asynchronous receive, BeginTryReceiveRequest either completes at once
 * when the queue has items or parks a single AsyncResult, which the next arriving request or
 * OnClose then completes. _messageLock guards the queue, and _receiveLock guards the handoff of
 * the parked result.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.ServiceModel.Channels;
using PRIRONOR.Spectra.BaseFramework;
using Noemax.WCFX.Channels;
using IReplyChannel = Noemax.WCFX.Channels.IReplyChannel;
using RequestContext = Noemax.WCFX.Channels.RequestContext;

namespace PRIRONOR.Spectra.WebService.TwoWayChannel
{
    public class TwoWayReplyChannel : TwoWayChannelBase, IReplyChannel, ITwoWayReplyChannel
    {
        private readonly EndpointAddress _localAddress;
        private readonly Action<Message> _faultReplyHandler;
        /// <summary>
        /// Holds only Request-type messages in arrival order, and is drained one item at a time by
        /// GetNextMessage.
        /// </summary>
        private readonly Queue<WsMessage> _receivedMessages = new Queue<WsMessage>();
        private readonly Object _messageLock = new Object();
        private readonly Object _receiveLock = new Object();
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private TimeSpan _asyncTimeout = TimeSpan.MaxValue;
        /// <summary>
        /// Marked volatile because OnClose reads it without taking _receiveLock.
        /// </summary>
        private volatile AsyncResultBase _tryReceiveRequestResultBase;

        public TwoWayReplyChannel(IWsPort wsPort, EndpointAddress address, ChannelManagerBase channelManager) : this(wsPort, address, channelManager, null)
        {
        }

        /// <summary>
        /// With a null handler, fault replies are sent to the peer as ordinary Response messages.
        /// </summary>
        public TwoWayReplyChannel(IWsPort wsPort, EndpointAddress address, ChannelManagerBase channelManager, Action<Message> faultReplyHandler) : base(wsPort, address, channelManager)
        {
            _localAddress = address;
            _faultReplyHandler = faultReplyHandler;
        }

        public IAsyncResult BeginTryReceiveRequest(TimeSpan timeout, AsyncCallback callback, object state)
        {
            // The check and the wait are made under the lock that OnMessageReceived takes after it
            // enqueues, so a request arriving in between is not left in the queue.
            lock (_receiveLock)
            {
                if (!HasMessages)
                {
                    _tryReceiveRequestResultBase = new AsyncResult(callback, state);
                    return _tryReceiveRequestResultBase;
                }
            }

            // If we already have messages, we can return them in the callback immediately.
            // Completing synchronously lets the caller go straight to EndTryReceiveRequest and
            // dequeue.
            var r = new AsyncResult(callback, state);
            r.Complete(true);
            return r;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public bool EndTryReceiveRequest(IAsyncResult result, out RequestContext context)
        {
            try
            {
                AsyncResult.End(result);
                // After a close has completed the parked result, this check turns the wake-up into
                // false with a null context.
                if (State != CommunicationState.Opened)
                {
                    context = null;
                    return false;
                }

                // Dequeues without waiting, so if another receiver took the message first this
                // returns null and the method yields false.
                context = ReceiveRequest();
                if (context != null)
                {
                    return true;
                }
            }
            catch (Exception)
            {
                // Any exception, including the not-open check inside ReceiveRequest, is reported
                // as "no request" instead of propagating.
                context = null;
            }
                        
            return false;
        }

        public EndpointAddress LocalAddress
        {
            get
            {
                return _localAddress;
            }
        }

        public RequestContext ReceiveRequest(TimeSpan timeout)
        {
            ThrowIfDisposedOrNotOpen();

            // Does not block and does not use the timeout, so an empty queue gives null at once.
            WsMessage msgWs = GetNextMessage();
            if (msgWs == null)
            {
                return null;
            }

            // The talk id becomes the correlation id, so a reply through this context goes back
            // under the same talk id as the request.
            var requestContext = new TwoWayRequestContext(msgWs.Message, this) { CorrelationId = msgWs.TalkId };
            return requestContext;
        }

        protected override void OnClose(TimeSpan timeout)
        {
            base.OnClose(timeout);

            // Tell any waiting TryReceive requests that we can't return a request.
            if (_tryReceiveRequestResultBase != null)
            {
                // Lets EndTryReceiveRequest run, where the State check then returns false.
                _tryReceiveRequestResultBase.Complete(false);
            }
        }

        /// <summary>
        /// Built without a channel, so Reply does nothing.
        /// </summary>
        public static RequestContext GetRequestContextForUnitTest(Message request)
        {
            return new TwoWayRequestContext(request, null);
        }

        #region IReplyChannel Members

        public RequestContext ReceiveRequest()
        {
            // The timeout has no effect here, because ReceiveRequest never waits.
            return ReceiveRequest(TimeSpan.MaxValue);
        }

        public bool TryReceiveRequest(TimeSpan timeout, out RequestContext context)
        {
            context = null;

            // See if any requests are ready...
            bool waitResult = ((IReplyChannel)this).WaitForRequest(timeout);
            if (!waitResult)
            {
                return false;
            }

            // Get the request...
            context = ((IReplyChannel)this).ReceiveRequest(DefaultReceiveTimeout);
            // A null context means the queue was empty, which gives false without any wait.
            return context != null;
        }

        public bool WaitForRequest(TimeSpan timeout)
        {
            ThrowIfDisposedOrNotOpen();

            // Returns at once without looking at the queue, so TryReceiveRequest depends only on
            // what ReceiveRequest finds.
            return true;
        }

        #endregion

        #region Implementation

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public WsMessage GetNextMessage()
        {
            lock (_messageLock)
            {
                // Checking Count and dequeuing under the same lock that Enqueue uses keeps the two
                // steps atomic.
                return _receivedMessages.Count > 0 ? _receivedMessages.Dequeue() : null;
            }
        }

        public bool HasMessages
        {
            get
            {
                lock (_messageLock)
                {
                    return _receivedMessages.Count > 0;
                }
            }
        }

        protected override void OnMessageReceived(WsMessage message)
        {
            // Responses and other message types are dropped, because this side only serves
            // requests.
            if (MessageType.Request != message.MessageType)
            {
                return;
            }

            lock (_messageLock)
            {
                _receivedMessages.Enqueue(message);
            }

            // Taking _receiveLock after the enqueue pairs with the check in
            // BeginTryReceiveRequest.
            lock (_receiveLock)
            {
                if (_tryReceiveRequestResultBase != null)
                {
                    var r = _tryReceiveRequestResultBase;
                    // The field is cleared before completing, so neither OnClose nor a later
                    // arrival can complete the same result again.
                    _tryReceiveRequestResultBase = null;
                    r.Complete(false);
                }
            }
        }

        public void SendCallbackMessage(Message msg)
        {
            // The server starts its own exchange here as a Request, so the peer sees it as a new
            // conversation.
            ThrowIfDisposedOrNotOpen();

            // Create a new talk id for this message
            SendMessage(msg, MessageType.Request, WsParser.CreateNewTalkId());
        }


        public void Reply(Message message, string correlationId)
        {
            Reply(message, correlationId, TimeSpan.MaxValue);
        }

        public void Reply(Message message, string correlationId, TimeSpan timeout)
        {
            ThrowIfDisposedOrNotOpen();

            // A fault goes to the handler and is not sent when a handler is set. Without a handler
            // it leaves as a normal Response.
            if (message.IsFault && _faultReplyHandler != null)
            {
                _faultReplyHandler(message);
                return;
            }

            // The Response type plus the request's correlation id is what
            // TwoWayRequestChannel.OnMessageReceived matches on.
            SendMessage(message, MessageType.Response, correlationId, timeout);
        }
        #endregion
    }
}
