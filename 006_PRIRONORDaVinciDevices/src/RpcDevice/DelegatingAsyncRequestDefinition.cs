/*
 * Implements the request definition used by AsyncRpcRequestExecutor by forwarding each operation
 * to a delegate supplied at construction. The start and exception-mapping delegates are required.
 * The cancel delegate is optional; without it, CancelAsyncRequest throws instead of doing nothing.
 * RequestDescription is stored as given, and the executor uses it in log messages, error triggers
 * and timeout messages.
 */
using System;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Devices.RpcDevice
{
    public class DelegatingAsyncRequestDefinition<TProxy, TRequestParameters> : IAsyncRpcRequestDefinition<TProxy, TRequestParameters>
        where TProxy : class, IProxy
    {
        private readonly StartAsyncRpcRequest<TProxy, TRequestParameters> _startAsyncRequestDelegate;
        private readonly CancelAsyncRpcRequest<TProxy> _cancelAsyncRequestDelegate;
        private readonly MapRpcRequestException _mapRpcRequestExceptionDelegate;

        /// <summary>
        /// For requests that cannot be canceled: chains with a null cancel delegate, so any cancel
        /// attempt ends in InvalidOperationException.
        /// </summary>
        public DelegatingAsyncRequestDefinition(string requestDescription,
            StartAsyncRpcRequest<TProxy, TRequestParameters> startAsyncRequestDelegate,
            MapRpcRequestException mapRpcRequestExceptionDelegate)
            : this(requestDescription, startAsyncRequestDelegate, mapRpcRequestExceptionDelegate, null)
        {
            RequestDescription = requestDescription;
            _startAsyncRequestDelegate = startAsyncRequestDelegate.ThrowIfNull("startAsyncRequestDelegate");
            _mapRpcRequestExceptionDelegate = mapRpcRequestExceptionDelegate.ThrowIfNull("mapRpcRequestExceptionDelegate");
        }

        public DelegatingAsyncRequestDefinition(string requestDescription, 
            StartAsyncRpcRequest<TProxy, TRequestParameters> startAsyncRequestDelegate,
            MapRpcRequestException mapRpcRequestExceptionDelegate,
            CancelAsyncRpcRequest<TProxy> cancelAsyncRequestDelegate)
        {
            RequestDescription = requestDescription;
            _startAsyncRequestDelegate = startAsyncRequestDelegate.ThrowIfNull("startAsyncRequestDelegate");
            _mapRpcRequestExceptionDelegate = mapRpcRequestExceptionDelegate.ThrowIfNull("mapRpcRequestExceptionDelegate");
            // Left unchecked, because null is the marker for no cancel support.
            _cancelAsyncRequestDelegate = cancelAsyncRequestDelegate;
        }

        public string RequestDescription { get; private set; }

        /// <summary>
        /// The executor treats a null mapping as an unrecognised error and rethrows the original
        /// RpcException.
        /// </summary>
        public RpcExceptionMapping MapException(RpcException exception)
        {
            return _mapRpcRequestExceptionDelegate(exception);
        }

        public void StartAsyncRequest(TProxy proxy, TRequestParameters parameters)
        {
            _startAsyncRequestDelegate(proxy, parameters);
        }

        public void CancelAsyncRequest(TProxy proxy)
        {
            if (_cancelAsyncRequestDelegate == null)
            {
                throw new InvalidOperationException("No cancel action defined. Don't call cancel or define a cancel action.");
            }

            _cancelAsyncRequestDelegate(proxy);
        }
    }
}
