/*
 * Runs an RPC request that yields no result value. It builds a bool-typed AsyncRpcRequestExecutor
 * from the given logger, call executor, timer factory, worker and definition, then adapts its
 * callbacks. Execute and FailWithoutExecution turn the inner result into the caller's
 * AsyncCallback, and HandleResult completes the request with a fixed value.
 */
using System.Diagnostics.CodeAnalysis;
using log4net;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.Devices.RpcDevice
{
    [SuppressMessage("Microsoft.Design", "CA1005:AvoidExcessiveParametersOnGenericTypes")]
    public sealed class AsyncRpcRequestExecutorWithoutResult<TProxy, TRequestParameters> :
        AsyncRpcRequestExecutorDelegateBase<TProxy, TRequestParameters>, IAsyncRpcRequestExecutorWithoutResult<TRequestParameters>
        where TProxy : class, IProxy
    {
        public AsyncRpcRequestExecutorWithoutResult(
            ILog logger,
            IRpcCallExecutor<TProxy> rpcCallExecutor,
            ITimerFactory timerFactory,
            IWorker backgroundWorker,
            IAsyncRpcRequestDefinition<TProxy, TRequestParameters> requestDefinition
        ) : base(new AsyncRpcRequestExecutor<TProxy, TRequestParameters, bool>(
                logger,
                rpcCallExecutor,
                timerFactory,
                backgroundWorker,
                requestDefinition
            )
        )
        {
        }

        public void Execute(TRequestParameters parameters, AsyncCallback asyncCallback, int asyncRpcCallbackTimeoutInMs)
        {
            Delegate.Execute(
                parameters,
                result =>
                {
                    // With no callback, the outcome is checked in place: a cancellation is
                    // swallowed, while any other stored exception is rethrown out of this lambda.
                    if (asyncCallback == null)
                    {
                        try
                        {
                            result.RethrowException();
                        }
                        catch (SpectraOperationCanceledException)
                        {
                            //catch cancel error ignore
                        }
                    }
                    else
                    {
                        // The caller receives the result made by Inherit, which is disposed as
                        // soon as the callback returns, so it must not be kept for later use.
                        using (var inheritedResult = result.Inherit())
                        {
                            asyncCallback.Invoke(inheritedResult);
                        }                        
                    }
                },
                asyncRpcCallbackTimeoutInMs
            );
        }

        public void FailWithoutExecution(AsyncCallback asyncCallback, string reason)
        {
            // A null callback skips the inner executor entirely, so nothing is failed or reported.
            if (asyncCallback == null)
            {
                return;
            }

            Delegate.FailWithoutExecution(
                result =>
                {
                    using (var inheritedResult = result.Inherit())
                    {
                        asyncCallback.Invoke(inheritedResult);    
                    }                    
                },
                reason
            );
        }

        public void HandleResult()
        {
            // With no result to report, true completes the inner request; the callbacks above pass
            // callers only the inherited result, never this value.
            Delegate.HandleResult(true);
        }
    }
}
