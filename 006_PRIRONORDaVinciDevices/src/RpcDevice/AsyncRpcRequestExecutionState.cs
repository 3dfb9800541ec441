/*
 * Holds the per-request data that AsyncRpcRequestExecutor keeps while one asynchronous RPC call is
 * in flight: its parameters, the caller's result callback, the timeout timer, and the canceled
 * flag with the cancel callbacks collected for it. Only the flag and the callback list change
 * after construction, and one private lock guards both, so the executor can cancel from one thread
 * while completing the request from another.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Devices.RpcDevice
{
    internal class AsyncRpcRequestExecutionState<TRequestParameters, TResult>
    {
        private bool _isCanceled;
        private readonly object _lock = new object();
        /// <summary>
        /// Grows by one for each SetAsCanceled call with a non-null callback; duplicates are kept,
        /// and the executor completes each entry when the request ends.
        /// </summary>
        private readonly List<AsyncCallback> _cancelCallbacks = new List<AsyncCallback>();

        public AsyncRpcRequestExecutionState(TRequestParameters parameters, AsyncCallback<TResult> asyncCallback, ITimer timeoutTimer)
        {
            Parameters = parameters;
            AsyncCallback = asyncCallback;
            // Only the timer is required; parameters and callback may be null here.
            TimeoutTimer = timeoutTimer.ThrowIfNull("timeoutTimer");
        }

        public TRequestParameters Parameters { get; private set; }

        public AsyncCallback<TResult> AsyncCallback { get; private set; }

        public ITimer TimeoutTimer { get; private set; }

        public bool IsCanceled
        {
            get
            {
                bool result;

                lock (_lock)
                {
                    result = _isCanceled;
                }

                return result;
            }

            private set
            {
                lock (_lock)
                {
                    _isCanceled = value;
                }
            }
        }

        /// <summary>
        /// A null callback still marks the request canceled. Setting IsCanceled inside the lock
        /// re-enters the same lock, which C# monitors allow.
        /// </summary>
        public void SetAsCanceled(AsyncCallback cancelCallback)
        {
            lock (_lock)
            {
                if (cancelCallback != null)
                {
                    _cancelCallbacks.Add(cancelCallback);
                }
                IsCanceled = true;
            }
        }

        public IEnumerable<AsyncCallback> CancelCallbacks
        {
            get
            {
                IEnumerable<AsyncCallback> result;

                lock (_lock)
                {
                    // Copies the list under the lock, so the caller can enumerate it after release
                    // while further callbacks are added.
                    result = _cancelCallbacks.ToList();
                }

                return result;
            }
        }
    }
}
