/*
 * Declares the contracts for running one asynchronous RPC request against a device proxy. A
 * request definition supplies a description, starts and cancels the call on a proxy of type
 * TProxy, and maps an RpcException to an RpcExceptionMapping. An executor runs a request with
 * parameters, a callback and a timeout in milliseconds. It takes the outcome through the
 * HandleResult, HandleResultCanceled and HandleResultException methods, and can be canceled or
 * failed. The generic executor reports a TResult, while the executor without result reports
 * completion only.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.MtRpc;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.Devices.RpcDevice {
    /// <summary>
    /// Has the same shape as IAsyncRpcRequestDefinition.MapException, so that method can be passed
    /// where this delegate is expected.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix")]
    public delegate RpcExceptionMapping MapRpcRequestException(RpcException exception);

    /// <summary>
    /// Matches IAsyncRpcRequestDefinition.StartAsyncRequest. Both type parameters are
    /// contravariant, and TProxy must be a reference type that implements IProxy.
    /// </summary>
    public delegate void StartAsyncRpcRequest<in TProxy, in TRequestParameters>(TProxy proxy,
                                                                                TRequestParameters parameters)
            where TProxy : class, IProxy;

    public interface IAsyncRpcRequestDefinition<in TProxy, in TRequestParameters> where TProxy : class, IProxy {
        string RequestDescription { get; }
        RpcExceptionMapping MapException(RpcException exception);
        void StartAsyncRequest(TProxy proxy, TRequestParameters parameters);
        void CancelAsyncRequest(TProxy proxy);
    }

    public interface IAsyncRpcRequestExecutor : IDisposable {
        bool IsRequestOngoing { get; }
        Action RequestFinishedHandler { get; set; }
        /// <summary>
        /// The returned RpcRequestCancelResult tells whether the cancel took effect or the request
        /// had already stopped; the overload below reports through a callback instead.
        /// </summary>
        RpcRequestCancelResult Cancel(int cancelTimeoutInMs);
        void Cancel(int cancelTimeoutInMs, AsyncCallback cancelCallback);
        void Fail(string reason);
    }

    /// <summary>
    /// Does not derive from IAsyncRpcRequestExecutor, so its Cancel returns nothing and has no
    /// callback overload.
    /// </summary>
    public interface IAsyncRpcRequestExecutorWithoutResult<in TRequestParameters> : IDisposable {
        void Execute(TRequestParameters parameters, AsyncCallback asyncCallback, int asyncRpcCallbackTimeoutInMs);
        bool IsRequestOngoing { get; }
        Action RequestFinishedHandler { get; set; }
        void HandleResult();
        void HandleResultCanceled();
        void HandleResultException(SpectraException resultException);
        void Fail(string reason);
        void FailWithoutExecution(AsyncCallback asyncCallback, string reason);
        void Cancel(int asyncRpcCallbackCancelTimeoutInMs);
    }

    public interface IAsyncRpcRequestExecutor<in TRequestParameters, TResult> : IAsyncRpcRequestExecutor {
        void Execute(TRequestParameters parameters, AsyncCallback<TResult> asyncCallback, int asyncRpcCallbackTimeoutInMs);
        void HandleResult(TResult result);
        void HandleResultCanceled();
        void HandleResultException(SpectraException resultException);
        void FailWithoutExecution(AsyncCallback<TResult> asyncCallback, string reason);
    }

    /// <summary>
    /// Defines the result of a cancel attempt on an Rpc request.
    /// </summary>
    public enum RpcRequestCancelResult {
        /// <summary>
        /// The request was stopped in time and a cancel notification was sent.
        /// </summary>
        CancelExecuted = 1,
        /// <summary>
        /// The request was already completed before the cancel can be applied.
        /// </summary>
        AlreadyStopped = 0
    }

    public enum RpcCallExceptionType {
        DeviceError,
        CallError
    }
}
