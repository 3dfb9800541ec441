/*
 * Server channel strategy that lets a client resume an existing context over a new connection.
 * Each new context gets its channel wrapped in a server-side ReconnectableRpcChannel with the
 * configured reconnection timeout. When a client asks for a known node id, that context's
 * reconnectable channel takes the new connection's channel as its inner channel. Returning null
 * from the lookup makes the base strategy answer the registration with 254.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using log4net;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtRpc.Port;

namespace PRIRONOR.Spectra.MtRpc
{
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification="all objects are disposed either in the method directly or when returned, by the receiving instance")]
    public sealed class ReconnectableServerRpcChannelStrategy : ServerRpcChannelStrategy
    {
        private static readonly ILog InternalTracer = LogManager.GetLogger(typeof (ReconnectableServerRpcChannelStrategy));
        private readonly TimeSpan _reconnectionTimeout;

        public ReconnectableServerRpcChannelStrategy(IRpcContextManager contextManager, IWorker worker, TimeSpan reconnectionTimeout, int heartbeatTolerance)
            : base(contextManager, worker, heartbeatTolerance)
        {
            _reconnectionTimeout = reconnectionTimeout;
        }

        protected override ILog Tracer
        {
            get { return InternalTracer; }
        }

        protected override IRpcChannel CreateChannelStack(IServerSideRpcChannel innerChannel)
        {
            return ReconnectableRpcChannel.CreateServerChannel(innerChannel, _reconnectionTimeout);
        }

        protected override RpcContext GetExistingContext(byte requestedNodeId, IServerSideRpcChannel newChannel)
        {
            var context = ContextManager.GetContext(requestedNodeId);
            if(context == null)
            {
                Tracer.WarnFormat("{0}: no context found with node id {1}", newChannel.Port.RemoteUri(), requestedNodeId);
                return null;
            }

            // A context whose channel is not a ReconnectableRpcChannel cannot take a new inner
            // channel, so the reconnection is refused.
            var channel = context.Channel as ReconnectableRpcChannel;
            if(channel == null)
            {
                Tracer.ErrorFormat("{0}: the context with node id {1} is not bound to a 'ReconnectableRpcChannel'", newChannel.Port.RemoteUri(), context.NodeId);
                return null;
            }

            // The context that was found under the requested id is returned, so the caller reports
            // the node id the client asked for.
            channel.ConnectInnerChannel(newChannel);
            return context;
        }
    }
}
