using System;
using IReplyChannel = Noemax.WCFX.Channels.IReplyChannel;

namespace PRIRONOR.Spectra.WebService.TwoWayChannel
{
    /// <summary>
    /// Synchronous accept waits for the asynchronous one; open and close run synchronously.
    /// Waiting for a channel without accepting it is not offered by the two-way listeners.
    /// </summary>
    public abstract partial class TwoWayChannelListener
    {
        protected override IReplyChannel OnAcceptChannel(TimeSpan timeout)
        {
            return OnEndAcceptChannel(OnBeginAcceptChannel(timeout, null, null));
        }

        protected override bool OnWaitForChannel(TimeSpan timeout)
        {
            throw new NotSupportedException();
        }

        protected override IAsyncResult OnBeginWaitForChannel(TimeSpan timeout, AsyncCallback callback, object state)
        {
            throw new NotSupportedException();
        }

        protected override bool OnEndWaitForChannel(IAsyncResult result)
        {
            throw new NotSupportedException();
        }

        protected override IAsyncResult OnBeginOpen(TimeSpan timeout, AsyncCallback callback, object state)
        {
            OnOpen(timeout);
            return new CompletedAsyncResult(callback, state);
        }

        protected override void OnEndOpen(IAsyncResult result)
        {
        }

        protected override IAsyncResult OnBeginClose(TimeSpan timeout, AsyncCallback callback, object state)
        {
            OnClose(timeout);
            return new CompletedAsyncResult(callback, state);
        }

        protected override void OnEndClose(IAsyncResult result)
        {
        }

        protected override void OnAbort()
        {
            OnClose(TimeSpan.Zero);
        }
    }
}
