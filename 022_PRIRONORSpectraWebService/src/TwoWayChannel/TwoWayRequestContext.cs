/*
 * Wraps one received request Message together with the reply channel it came from. Reply forwards
 * the answer to that channel along with the CorrelationId set at receive time. Abort and Close do
 * nothing, and Dispose disposes the request message once.
 */
using System;
using System.ServiceModel.Channels;
using PRIRONOR.Spectra.BaseFramework;
using Noemax.WCFX.Channels;
using RequestContext = Noemax.WCFX.Channels.RequestContext;

namespace PRIRONOR.Spectra.WebService.TwoWayChannel
{
    public class TwoWayRequestContext : RequestContext
    {
        private readonly Message _message;
        /// <summary>
        /// Null for test contexts, in which case replies are dropped.
        /// </summary>
        private ITwoWayReplyChannel _replyChannel;
        private bool _disposed;

        internal TwoWayRequestContext(Message message, ITwoWayReplyChannel replyChannel)
        {
            _message = message.ThrowIfNull("message");
            _replyChannel = replyChannel;
        }

        public static TwoWayRequestContext CreateTestContext(Message message)
        {
            return new TwoWayRequestContext(message, null);
        }

        /// <summary>
        /// Set by TwoWayReplyChannel.ReceiveRequest from the message's talk id. The private getter
        /// means only this class reads it.
        /// </summary>
        internal string CorrelationId { private get; set; }

        public override void Abort()
        {
        }

        public override void Close(TimeSpan timeout)
        {
        }

        public override void Close()
        {
        }

        public override void Reply(Message message, TimeSpan timeout)
        {
            // A null reply or a missing channel returns silently instead of throwing.
            if (message == null || _replyChannel == null)
            {
                return;
            }
            
            _replyChannel.Reply(message, CorrelationId, timeout);
        }

        public override void Reply(Message message)
        {
            if (message == null || _replyChannel == null)
            {
                return;
            }

            // Like the timeout overload, a null channel drops the reply.
            _replyChannel.Reply(message, CorrelationId);
        }

        public override Message RequestMessage
        {
            get
            {
                return _message;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // A second Dispose call returns here, so the message is disposed only once.
            if (_disposed)
            {
                return;
            }
            _disposed = true;

            if (disposing)
            {
                // Message implements IDisposable explicitly, which is why the cast is needed.
                // After disposal RequestMessage refers to a closed message.
                var disposableMessage = (IDisposable) _message;
                if (disposableMessage != null)
                {
                    disposableMessage.Dispose();   
                }
            }

            base.Dispose(disposing);
        }
    }
}
