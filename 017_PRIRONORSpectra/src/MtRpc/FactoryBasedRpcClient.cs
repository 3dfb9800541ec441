/*
 * Lets an RpcClient be built without subclassing: the context for a new port comes from the
 * delegate passed in, which CreateContext calls once per Connect attempt.
 */
using System;

namespace PRIRONOR.Spectra.MtRpc
{
    public class FactoryBasedRpcClient<TContext> : RpcClient<TContext> where TContext : RpcContext
    {
        readonly Func<IRpcPort, TContext> _contextFactory;

        public FactoryBasedRpcClient(Uri address, Func<IRpcPort, TContext> contextFactory, IRpcWorkerProvider workerProvider)
            : base(address, workerProvider)
        {
            _contextFactory = contextFactory;
        }

        #region Overrides of RpcClient<TContext>

        protected override TContext CreateContext(IRpcPort rpcPort)
        {
            return _contextFactory(rpcPort);
        }

        #endregion
    }
}
