// Stand-in for the Noemax WCF-X library (not served by any registry): the reply channel shape
// that the WCF-X listeners hand out. Only the members the project calls.
namespace Noemax.WCFX.Channels
{
    using System;
    using System.ServiceModel.Channels;

    public interface IReplyChannel : IChannel
    {
        IAsyncResult BeginTryReceiveRequest(TimeSpan timeout, AsyncCallback callback, object state);

        bool EndTryReceiveRequest(IAsyncResult result, out RequestContext context);

        RequestContext ReceiveRequest(TimeSpan timeout);

        bool WaitForRequest(TimeSpan timeout);
    }
}
