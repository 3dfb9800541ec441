using System;
using System.ServiceModel.Channels;
using System.Threading.Tasks;

namespace PRIRONOR.Spectra.WebService.TwoWayChannel
{
    /// <summary>
    /// The asynchronous request runs the blocking Request on a pool thread.
    /// </summary>
    public partial class TwoWayRequestChannel
    {
        public IAsyncResult BeginRequest(Message message, AsyncCallback callback, object state)
        {
            return BeginRequest(message, DefaultReceiveTimeout, callback, state);
        }

        public IAsyncResult BeginRequest(Message message, TimeSpan timeout, AsyncCallback callback, object state)
        {
            var task = Task.Factory.StartNew(s => Request(message, timeout), state);
            if (callback != null)
            {
                task.ContinueWith(t => callback(t));
            }
            return task;
        }

        public Message EndRequest(IAsyncResult result)
        {
            return ((Task<Message>)result).Result;
        }
    }
}
