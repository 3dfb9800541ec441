/*
 * Wraps an AsyncRpcRequestExecutor whose result type is fixed to bool, and passes state queries,
 * cancellation, disposal, failure and result handling straight to it. Subclasses supply the
 * wrapped executor through the constructor and reach it through Delegate to add their own entry
 * points.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.Devices.RpcDevice
{
    public abstract class AsyncRpcRequestExecutorDelegateBase<TProxy, TRequestParameters>
        where TProxy : class, IProxy
    {
        [SuppressMessage(
            "Microsoft.Security",
            "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes",
            Justification = "Is Immutable")]
        private readonly AsyncRpcRequestExecutor<TProxy, TRequestParameters, bool> _delegate;

        protected AsyncRpcRequestExecutorDelegateBase(
            AsyncRpcRequestExecutor<TProxy, TRequestParameters, bool> delegateExecutor)
        {
            _delegate = delegateExecutor;
        }

        protected AsyncRpcRequestExecutor<TProxy, TRequestParameters, bool> Delegate => _delegate;

        public bool IsRequestOngoing => _delegate.IsRequestOngoing;

        /// <summary>
        /// Getting or setting reads and writes the wrapped executor's handler directly; this
        /// wrapper keeps no copy.
        /// </summary>
        public Action RequestFinishedHandler
        {
            get { return _delegate.RequestFinishedHandler; }
            set { _delegate.RequestFinishedHandler = value; }
        }

        public void Cancel(int asyncRpcCallbackCancelTimeoutInMs)
        {
            _delegate.Cancel(asyncRpcCallbackCancelTimeoutInMs);
        }

        public void Dispose()
        {
            _delegate.Dispose();
        }

        public void Fail(string reason)
        {
            _delegate.Fail(reason);
        }

        public void HandleResultCanceled()
        {
            _delegate.HandleResultCanceled();
        }

        public void HandleResultException(SpectraException resultException)
        {
            _delegate.HandleResultException(resultException);
        }
    }
}
