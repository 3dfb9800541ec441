/*
 * Hands out RPC contexts keyed by a one-byte node id and takes them back. Free ids wait in a
 * queue; creating a context dequeues one and stores the context under it. Releasing removes the
 * context, puts its id at the end of the queue, calls the ContextReleased hook and disposes the
 * context. Subclasses supply the context objects themselves.
 */
using System.Collections.Generic;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.Spectra.MtRpc
{
    public abstract class RpcContextManagerBase<TContext> : IRpcContextManager where TContext : RpcContext
    {
        /// <summary>
        /// Static in a generic class, so one lock is shared by all managers with the same TContext.
        /// </summary>
        private static readonly object LockObject = new object();

        protected abstract TContext CreateNewContext(byte nodeId, IRpcChannel channel);

        private readonly Queue<byte> _availableNodeIds = new Queue<byte>();
        private readonly Dictionary<byte, TContext> _rpcContextsbyId = new Dictionary<byte, TContext>();

        protected RpcContextManagerBase()
        {
            // Ids 64 to 252 are free, 189 in all; 253 and 254 carry their own meaning in
            // RegisterChannelForNode and are never handed out.
            for(byte newNodeId = 64; newNodeId < 253; ++newNodeId)
            {
                _availableNodeIds.Enqueue(newNodeId);
            }
        }

        public RpcContext GetContext(byte nodeId)
        {
            TContext context;
            lock(LockObject)
            {
                _rpcContextsbyId.TryGetValue(nodeId, out context);
            }
            return context;
        }

        public RpcContext CreateNewContext(IRpcChannel channel)
        {
            TContext context = CreateNewContext(GetNextFreeNodeId(), channel);
            lock(LockObject)
            {
                _rpcContextsbyId.Add(context.NodeId, context);
            }

            return context;
        }

        public void ReleaseContext(RpcContext context)
        {
            lock(LockObject)
            {
                // Remove is false for a context already released, so a second release neither
                // enqueues its id twice nor disposes it again.
                bool releasedContext = _rpcContextsbyId.Remove(context.NodeId);
                if(releasedContext)
                {
                    CleanupContext(context);
                }
            }
        }

        private void CleanupContext(RpcContext context)
        {
            _availableNodeIds.Enqueue(context.NodeId);
            ContextReleased((TContext) context);
            context.Dispose();
        }

        public void ReleaseAllContexts()
        {
            lock(LockObject)
            {
                // Every id goes back to the queue and every context is disposed while the lock is
                // held, then the dictionary is emptied in one step.
                foreach(var context in _rpcContextsbyId.Values)
                {
                    CleanupContext(context);
                }
                _rpcContextsbyId.Clear();
            }
        }

        protected virtual void ContextReleased(TContext releasedContext) {}

        private byte GetNextFreeNodeId()
        {
            byte newNodeId;
            lock(LockObject)
            {
                // Dequeue throws InvalidOperationException once all 189 ids are in use.
                newNodeId = _availableNodeIds.Dequeue();
            }
            return newNodeId;
        }
    }
}
