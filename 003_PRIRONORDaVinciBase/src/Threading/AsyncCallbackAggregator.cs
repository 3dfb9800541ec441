/*
 * Collects a fixed number of asynchronous results through the base collector and, once the last
 * one arrives, reduces them to a single result with a caller-supplied function and passes that
 * result to a callback. Two variants exist: one produces an untyped result, the other a result of
 * a separate aggregated type.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Base.Threading
{
    public class AsyncCallbackAggregator<TResult> : BaseAsyncResultCollector<TResult>
    {
        private readonly AsyncCallback _onAggregatedResult;
        private readonly Func<IList<AsyncResult<TResult>>, AsyncResult> _aggregateFunc;

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public AsyncCallbackAggregator(int expectedResultCount, AsyncCallback onAggregatedResult, Func<IList<AsyncResult<TResult>>, AsyncResult> aggregateFunc, string callerDescription)
            : base(expectedResultCount, callerDescription)
        {
            _onAggregatedResult = ParameterHelper.ThrowIfNull(onAggregatedResult, "onAggregatedResult");
            _aggregateFunc = ParameterHelper.ThrowIfNull(aggregateFunc, "aggregateFunc");
            // Setting the base class hook here means the base calls AggregateResults with all
            // collected results after the final NotifyResultReceived, outside the collector's
            // lock.
            OnAllResultsReceived = AggregateResults;
        }

        private void AggregateResults(IList<AsyncResult<TResult>> results)
        {
            // Runs on the thread that delivered the last result; an exception from the aggregate
            // function propagates to that caller and the callback is not invoked.
            AsyncResult aggregatedResult = _aggregateFunc.Invoke(results);
            _onAggregatedResult.Invoke(aggregatedResult);
        }
    }

    public class AsyncCallbackAggregator<TResult, TAggregatedResult> : BaseAsyncResultCollector<TResult>
    {
        private readonly AsyncCallback<TAggregatedResult> _onAggregatedResult;
        private readonly Func<IList<AsyncResult<TResult>>, AsyncResult<TAggregatedResult>> _aggregateFunc;

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public AsyncCallbackAggregator(int expectedResultCount, AsyncCallback<TAggregatedResult> onAggregatedResult, Func<IList<AsyncResult<TResult>>, AsyncResult<TAggregatedResult>> aggregateFunc, string callerDescription)
            : base(expectedResultCount, callerDescription)
        {
            _onAggregatedResult = ParameterHelper.ThrowIfNull(onAggregatedResult, "onAggregatedResult");
            _aggregateFunc = ParameterHelper.ThrowIfNull(aggregateFunc, "aggregateFunc");
            // Same wiring as the untyped variant, so the base hands the full result list to
            // AggregateResults.
            OnAllResultsReceived = AggregateResults;
        }

        private void AggregateResults(IList<AsyncResult<TResult>> results)
        {
            AsyncResult<TAggregatedResult> aggregatedResult = _aggregateFunc.Invoke(results);
            _onAggregatedResult.Invoke(aggregatedResult);
        }
    }
}
