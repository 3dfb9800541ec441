/*
 * Server-side strategy that turns each incoming connection into a channel and later binds it to an
 * RPC context. CreateChannel wraps the port in a ServerSideContextAwareRpcChannel whose
 * DelegateWorker first targets the shared temporary worker, and keeps the channel in a list of
 * unassigned channels. RegisterChannelForNode either creates a new context or calls
 * GetExistingContext, whose base version always refuses, and then switches the channel's worker to
 * the context's worker. A state change on a still unassigned channel disposes it, and a context
 * reporting Disconnected is released through the temporary worker.
 */
using System;
using System.Collections.Generic;
using log4net;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtRpc.Port;

namespace PRIRONOR.Spectra.MtRpc
{
    public class ServerRpcChannelStrategy : IRpcChannelStrategy
    {

        /// <summary>
        /// Channels made by CreateChannel that are not yet bound to a context; access is guarded by
        /// locking the list itself.
        /// </summary>
        private readonly List<IServerSideRpcChannel> _createdUnassignedChannels = new List<IServerSideRpcChannel>();

        private static readonly ILog InternalTracer = LogManager.GetLogger(typeof (ReconnectableServerRpcChannelStrategy));

        private readonly IWorker _temporaryWorker;
        private readonly int _heartbeatTolerance;

        protected virtual ILog Tracer
        {
            get { return InternalTracer; }
        }

        protected IRpcContextManager ContextManager { get; private set; }

        public int PendingChannelCount
        {
            get
            {
                lock(_createdUnassignedChannels)
                {
                    return _createdUnassignedChannels.Count;
                }
            }
        }

        public ServerRpcChannelStrategy(IRpcContextManager contextManager, IWorker worker, int heartbeatTolerance)
        {
            ContextManager = contextManager;
            _temporaryWorker = worker;
            _heartbeatTolerance = heartbeatTolerance;
        }

        private void HandleContextConnectionStateChanged(object sender, ContextConnectionStateChangedEventArgs e)
        {
            if(e.ConnectionState == RpcContextConnectionState.Disconnected)
            {
                var context = (RpcContext)sender;
                Tracer.DebugFormat("context '{0}' for '{1}' got disconnected", context.NodeId, context.Channel.Port.RemoteUri());
                // The release is handed to the temporary worker instead of running inside the
                // handler that reported the disconnect.
                _temporaryWorker.DoTask(() =>
                                            {
                                                ContextManager.ReleaseContext(context);
                                            });
            }
        }

        public byte RegisterChannelForNode(byte requestedNodeId, IServerSideRpcChannel newChannel)
        {
            // Registration needs a DelegateWorker so the channel's work can be redirected to the
            // context's worker below; any other worker is rejected.
            var delegateWorker = newChannel.ChannelWorker as DelegateWorker;
            if (delegateWorker == null)
            {
                throw new InvalidOperationException("foreign channel with unknown worker provided.");
            }
            RpcContext context;
            // 253 asks for a fresh context: the channel is first wrapped by CreateChannelStack,
            // the manager assigns a free node id from 64 to 252, and the strategy subscribes to
            // the context's connection state.
            if (requestedNodeId == 253)
            {
                var channelStack = CreateChannelStack(newChannel);
                context = ContextManager.CreateNewContext(channelStack);
                context.ConnectionStateChanged += HandleContextConnectionStateChanged;
                Tracer.DebugFormat("created new context with node id {0} for {1}", context.NodeId, context.Channel.Port.RemoteUri());
            }
            else
            {
                context = GetExistingContext(requestedNodeId, newChannel);
                if(context == null)
                {
                    // 254 tells the caller that no context could be joined; the channel stays in
                    // the unassigned list.
                    return 254;
                }
            }

            // From here on the channel's work runs on the context's worker, and leaving the
            // unassigned list keeps OnChannelStateChanged from disposing it.
            delegateWorker.ChangeTarget(context.Worker);
            lock(_createdUnassignedChannels)
            {
                _createdUnassignedChannels.Remove(newChannel);
            }

            return context.NodeId;
        }

        /// <summary>
        /// The base strategy uses the server channel itself as the context's channel.
        /// </summary>
        protected virtual IRpcChannel CreateChannelStack(IServerSideRpcChannel innerChannel)
        {
            return innerChannel;
        }

        protected virtual RpcContext GetExistingContext(byte requestedNodeId, IServerSideRpcChannel newChannel)
        {
            Tracer.WarnFormat("{0}: Connection to existing context is not supported", newChannel.Port.RemoteUri());
            return null;
        }

        public IRpcChannel CreateChannel(IRpcPort port)
        {
            Tracer.DebugFormat("creating new Channel for connection from {0}", port.RemoteUri());
            // Until registration, the channel's DelegateWorker targets the temporary worker shared
            // by all new channels.
            var channel = new ServerSideContextAwareRpcChannel(port, new DelegateWorker(_temporaryWorker), this, _heartbeatTolerance);
            lock(_createdUnassignedChannels)
            {
                _createdUnassignedChannels.Add(channel);
            }
            channel.StateChanged += OnChannelStateChanged;
            return channel;
        }

        private void OnChannelStateChanged(object sender, RpcChannelStateChangedEventArgs e)
        {
            var channel = (ServerSideContextAwareRpcChannel) sender;
            // The handler detaches on the first state change, whatever the new state, so it runs
            // at most once per channel.
            channel.StateChanged -= OnChannelStateChanged;

            bool removed = true;
            lock(_createdUnassignedChannels)
            {
                removed = _createdUnassignedChannels.Remove(channel);
            }
            // Only a channel still unassigned is disposed here; a registered channel is left to
            // its context.
            if(removed)
            {
                Tracer.InfoFormat("cleaning up unassigned channel from {0}", channel.Port.RemoteUri());
                channel.Dispose();
            }
        }
    }
}
