// Stand-in for the Noemax WCF-X library: hands a System.ServiceModel reply channel listener on as
// a WCF-X listener, wrapping each accepted channel and each received request.
namespace Noemax.WCFX.Channels
{
    using System;
    using System.ServiceModel.Channels;
    using WcfReplyChannel = System.ServiceModel.Channels.IReplyChannel;
    using WcfRequestContext = System.ServiceModel.Channels.RequestContext;

    internal sealed class ReplyChannelListener : ChannelListenerBase<IReplyChannel>
    {
        private readonly IChannelListener<WcfReplyChannel> _inner;

        public ReplyChannelListener(IChannelListener<WcfReplyChannel> inner)
        {
            _inner = inner;
        }

        public override Uri Uri
        {
            get { return _inner.Uri; }
        }

        protected override void OnOpen(TimeSpan timeout)
        {
            _inner.Open(timeout);
        }

        protected override IAsyncResult OnBeginOpen(TimeSpan timeout, AsyncCallback callback, object state)
        {
            return _inner.BeginOpen(timeout, callback, state);
        }

        protected override void OnEndOpen(IAsyncResult result)
        {
            _inner.EndOpen(result);
        }

        protected override void OnClose(TimeSpan timeout)
        {
            _inner.Close(timeout);
        }

        protected override IAsyncResult OnBeginClose(TimeSpan timeout, AsyncCallback callback, object state)
        {
            return _inner.BeginClose(timeout, callback, state);
        }

        protected override void OnEndClose(IAsyncResult result)
        {
            _inner.EndClose(result);
        }

        protected override void OnAbort()
        {
            _inner.Abort();
        }

        protected override IReplyChannel OnAcceptChannel(TimeSpan timeout)
        {
            return Wrap(_inner.AcceptChannel(timeout));
        }

        protected override IAsyncResult OnBeginAcceptChannel(TimeSpan timeout, AsyncCallback callback, object state)
        {
            return _inner.BeginAcceptChannel(timeout, callback, state);
        }

        protected override IReplyChannel OnEndAcceptChannel(IAsyncResult result)
        {
            return Wrap(_inner.EndAcceptChannel(result));
        }

        protected override bool OnWaitForChannel(TimeSpan timeout)
        {
            return _inner.WaitForChannel(timeout);
        }

        protected override IAsyncResult OnBeginWaitForChannel(TimeSpan timeout, AsyncCallback callback, object state)
        {
            return _inner.BeginWaitForChannel(timeout, callback, state);
        }

        protected override bool OnEndWaitForChannel(IAsyncResult result)
        {
            return _inner.EndWaitForChannel(result);
        }

        private IReplyChannel Wrap(WcfReplyChannel channel)
        {
            return channel == null ? null : new ReplyChannel(this, channel);
        }

        private sealed class ReplyChannel : ChannelBase, IReplyChannel
        {
            private readonly WcfReplyChannel _inner;

            public ReplyChannel(ChannelManagerBase manager, WcfReplyChannel inner) : base(manager)
            {
                _inner = inner;
            }

            public IAsyncResult BeginTryReceiveRequest(TimeSpan timeout, AsyncCallback callback, object state)
            {
                return _inner.BeginTryReceiveRequest(timeout, callback, state);
            }

            public bool EndTryReceiveRequest(IAsyncResult result, out RequestContext context)
            {
                WcfRequestContext inner;
                bool received = _inner.EndTryReceiveRequest(result, out inner);
                context = Wrap(inner);
                return received;
            }

            public RequestContext ReceiveRequest(TimeSpan timeout)
            {
                return Wrap(_inner.ReceiveRequest(timeout));
            }

            public bool WaitForRequest(TimeSpan timeout)
            {
                return _inner.WaitForRequest(timeout);
            }

            protected override void OnOpen(TimeSpan timeout)
            {
                _inner.Open(timeout);
            }

            protected override IAsyncResult OnBeginOpen(TimeSpan timeout, AsyncCallback callback, object state)
            {
                return _inner.BeginOpen(timeout, callback, state);
            }

            protected override void OnEndOpen(IAsyncResult result)
            {
                _inner.EndOpen(result);
            }

            protected override void OnClose(TimeSpan timeout)
            {
                _inner.Close(timeout);
            }

            protected override IAsyncResult OnBeginClose(TimeSpan timeout, AsyncCallback callback, object state)
            {
                return _inner.BeginClose(timeout, callback, state);
            }

            protected override void OnEndClose(IAsyncResult result)
            {
                _inner.EndClose(result);
            }

            protected override void OnAbort()
            {
                _inner.Abort();
            }

            private static RequestContext Wrap(WcfRequestContext context)
            {
                return context == null ? null : new Context(context);
            }
        }

        private sealed class Context : RequestContext
        {
            private readonly WcfRequestContext _inner;

            public Context(WcfRequestContext inner)
            {
                _inner = inner;
            }

            public override Message RequestMessage
            {
                get { return _inner.RequestMessage; }
            }

            public override void Abort()
            {
                _inner.Abort();
            }

            public override void Close()
            {
                _inner.Close();
            }

            public override void Close(TimeSpan timeout)
            {
                _inner.Close(timeout);
            }

            public override void Reply(Message message)
            {
                _inner.Reply(message);
            }

            public override void Reply(Message message, TimeSpan timeout)
            {
                _inner.Reply(message, timeout);
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    ((IDisposable)_inner).Dispose();
                }
            }
        }
    }
}
