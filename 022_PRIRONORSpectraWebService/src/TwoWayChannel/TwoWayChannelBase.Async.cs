using System;

namespace PRIRONOR.Spectra.WebService.TwoWayChannel
{
    /// <summary>
    /// The asynchronous open and close of a two-way channel run the synchronous ones.
    /// </summary>
    public abstract partial class TwoWayChannelBase
    {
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
    }
}
