/*
 * Cancels several ongoing RPC requests together, either without waiting or with one callback that
 * fires when all cancellations finish. The callback variant calls Cancel on each executor still in
 * progress, and all of their cancel callbacks share one list of pending executors.
 * HandleCancelSuccess shrinks that list and reports completion when it empties, while
 * HandleCancelError reports the first failure and clears it. A single static lock guards the list
 * and serializes every CancelAll call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;
using log4net;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.Devices.RpcDevice
{
    public static class AsyncRpcRequestExecutors
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(AsyncRpcRequestExecutors));
        /// <summary>
        /// Shared by all CancelAll calls. Because a C# lock is reentrant, a Cancel that reports
        /// back on the same thread can enter the handlers without deadlocking.
        /// </summary>
        private static readonly object Lock = new object();

#pragma warning disable CA2202 // Do not dispose objects multiple times
        public static void CancelAll(int cancelTimeoutInMs, params IAsyncRpcRequestExecutor[] executors)
        {
            if (executors == null || executors.Length == 0)
            {
                throw new ArgumentException("At least 1 executor required.", nameof(executors));
            }

            // Executors that are not ongoing are skipped, so this call has no effect when none are
            // running.
            var outstandingExecutors = executors
                .Where(executor => executor.IsRequestOngoing)
                .ToArray();

            foreach (var executor in outstandingExecutors)
            {
                executor.Cancel(cancelTimeoutInMs);
            }
        }
#pragma warning restore CA2202 // Do not dispose objects multiple times

        public static void CancelAll(
            int cancelTimeoutInMs,
            IWorker backgroundWorker,
            AsyncCallback cancelCallback,
            params IAsyncRpcRequestExecutor[] executors
        )
        {
            ParameterHelper.ThrowIfNull(cancelCallback, nameof(cancelCallback));

            if (executors == null || executors.Length == 0)
            {
                throw new ArgumentException("At least 1 executor required.", nameof(executors));
            }

            lock (Lock)
            {
                var outstandingExecutors = executors
                    .Where(executor => executor.IsRequestOngoing)
                    .ToArray();

                if (!outstandingExecutors.Any())
                {
                    // Completion is still reported when nothing is running, but through the
                    // background worker rather than on the caller's thread.
                    backgroundWorker.DoTask(() => AsyncResult.NotifyCompleted(cancelCallback));
                    return;
                }

                // Holds the executors whose cancellation is not yet confirmed; an empty list means
                // the outcome was already reported.
                var outstandingCancelCallbacks = outstandingExecutors.ToList();

                foreach (var canceledExecutor in outstandingExecutors)
                {
                    canceledExecutor.Cancel(
                        cancelTimeoutInMs,
                        result =>
                        {
                            void HandleNotCompleted(AsyncResult notCompletedResult)
                            {
                                HandleCancelError(cancelCallback, notCompletedResult, outstandingCancelCallbacks);
                            }

                            result.HandleWithNotCompleted(
                                _ => HandleCancelSuccess(cancelCallback, outstandingCancelCallbacks, canceledExecutor),
                                HandleNotCompleted
                            );
                        }
                    );
                }
            }
        }

        private static void HandleCancelSuccess(
            AsyncCallback cancelCallback,
            List<IAsyncRpcRequestExecutor> outstandingCancelCallbacks,
            IAsyncRpcRequestExecutor canceledExecutor
        )
        {
            bool anyOutstandingCancelCall;

            lock (Lock)
            {
                // An empty list means an earlier error already reported the outcome, so a late
                // success is ignored.
                if (outstandingCancelCallbacks.Count == 0)
                {
                    return;
                }

                outstandingCancelCallbacks.Remove(canceledExecutor);
                // True when this executor was the last one pending. For example, with three
                // executors, the third success takes the count from 1 to 0.
                anyOutstandingCancelCall = outstandingCancelCallbacks.Count == 0;
            }

            if (anyOutstandingCancelCall)
            {
                // Notified outside the lock so the caller's callback does not run while other
                // handlers wait on it.
                AsyncResult.NotifyCompleted(cancelCallback);
            }
        }

        private static void HandleCancelError(
            AsyncCallback cancelCallback,
            AsyncResult notCompletedResult,
            List<IAsyncRpcRequestExecutor> outstandingCancelCallbacks
        )
        {
            lock (Lock)
            {
                // An error that arrives after the outcome was reported is only logged; rethrowing
                // it lets its type and message be read.
                if (outstandingCancelCallbacks.Count == 0)
                {
                    try
                    {
                        notCompletedResult.RethrowException();
                    }
                    catch (SpectraException exception)
                    {
                        Log.ErrorFormat(
                            "More than 1 cancel error on CancelAll, ignoring: {0} - {1}",
                            exception.GetType().Name,
                            exception.Message
                        );
                    }

                    return;
                }

                // Clearing turns every later success or error for this batch into a no-op, so the
                // callback is reported at most once.
                outstandingCancelCallbacks.Clear();
            }

            cancelCallback.Invoke(notCompletedResult);
        }
    }
}
