// Stand-in for the Noemax WCF-X library: one received request and the way back to its sender,
// shaped like System.ServiceModel.Channels.RequestContext.
namespace Noemax.WCFX.Channels
{
    using System;
    using System.ServiceModel.Channels;

    public abstract class RequestContext : IDisposable
    {
        public abstract Message RequestMessage { get; }

        public abstract void Abort();

        public abstract void Close();

        public abstract void Close(TimeSpan timeout);

        public abstract void Reply(Message message);

        public abstract void Reply(Message message, TimeSpan timeout);

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
