using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;

using log4net;

using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;


namespace PRIRONOR.DaVinci.Base.Threading
{
    public static class MultipleAsyncActionExecutor<TAggregatedResult, TResult>
    {
        /// <summary>
        /// executes all async methods given in asyncCallbackActions. Calls aggregatedCallback once they are all
        /// completed or canceled, using resultAggregator to combine the results. If an action fails, aggregatedCallback
        /// is notified of the first failure only.
        /// </summary>
        /// <param name="aggregatedCallback">The receiver of the combined result.</param>
        /// <param name="resultAggregator">Combines the results of all completed actions.</param>
        /// <param name="asyncCallbackActions">The asynchronous actions to execute.</param>
        [SuppressMessage("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes"),
         SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public static void Execute(
            AsyncCallback<TAggregatedResult> aggregatedCallback,
            Func<IEnumerable<TResult>, TAggregatedResult> resultAggregator,
            params Action<AsyncCallback<TResult>>[] asyncCallbackActions)
        {
            // The result map uses null to mean "still pending". Once it is empty, a final or
            // faulted outcome has already been reported, and later results are ignored.
            Dictionary<int, AsyncResult<TResult>> resultDict = new Dictionary<int, AsyncResult<TResult>>();
            int i = 0;
            var actions = new List<Action>();
            foreach (var asyncCallbackAction in asyncCallbackActions)
            {
                // Copies are taken so that each callback captures its own action and index instead
                // of the loop variables.
                var localAction = asyncCallbackAction;
                int localIndex = i++;
                // Every slot is added before any action starts. Otherwise an action that finishes
                // early could see all the present slots filled and report completion too soon.
                lock (Lock)
                {
                    resultDict.Add(localIndex, null);
                }
                AsyncCallback<TResult> callback =
                    delegate(AsyncResult<TResult> actionResult)
                    {
                        actionResult.Handle(
                            delegate(AsyncResult<TResult> completedResult)
                            {
                                RegisterAndNotifyResultIfNeeded(actionResult, localIndex, resultDict,
                                                                aggregatedCallback, resultAggregator);

                            },
                            delegate(AsyncResult<TResult> cancelledResult)
                            {
                                RegisterAndNotifyResultIfNeeded(actionResult, localIndex, resultDict,
                                                                aggregatedCallback, resultAggregator);
                            },
                            delegate(AsyncResult<TResult> faultedResult)
                            {
                                HandleFaultedResult(resultDict, aggregatedCallback, faultedResult);
                            });
                    };
                // Actions are only queued at this point and are started after the loop, once the
                // map is complete.
                actions.Add(delegate { localAction(callback); });
            }
            // Actions may call back on the same thread while this loop is still running. That is
            // safe because all slots already exist.
            actions.DoForEach(
                delegate(Action action)
                {
                    action();
                });
        }












        /// <summary>
        /// The aggregate is reported once, by whichever callback fills the last pending slot.
        /// </summary>
        private static void RegisterAndNotifyResultIfNeeded(
            AsyncResult<TResult> actionResult,
            int index,
            IDictionary<int, AsyncResult<TResult>> resultDictionary,
            AsyncCallback<TAggregatedResult> aggregatedCallback,
            Func<IEnumerable<TResult>, TAggregatedResult> resultAggregator)
        {
            bool finished = false;
            IList<AsyncResult<TResult>> resultsOfFinishedTasks;
            lock (Lock)
            {
                if (resultDictionary.Count == 0)
                {
                    //a failure or the final result has already been notified --> don't notify twice
                    return;
                }
                // A copy is stored because the Notify method disposes the action's own result
                // after this callback returns.
                resultDictionary[index] = actionResult.Inherit();
                resultsOfFinishedTasks = resultDictionary.Values.Where(
                    delegate(AsyncResult<TResult> resultHolder)
                    {
                        return resultHolder != null;
                    }).ToList();
                // Clearing the map under the lock makes sure that only this caller reports the
                // result, even if callbacks race.
                if (resultDictionary.Count == resultsOfFinishedTasks.Count)
                {
                    finished = true;
                    resultDictionary.Clear();
                }
            }
            if (finished)
            {
                // Reporting happens outside the lock so that the aggregated callback cannot block
                // other callbacks. A single canceled action cancels the whole aggregate.
                if (resultsOfFinishedTasks.Any(
                    delegate(AsyncResult<TResult> asyncResult)
                    {
                        return asyncResult.Status == AsyncResultStatus.Canceled;
                    }))
                {
                    AsyncResult<TAggregatedResult>.NotifyCanceled(aggregatedCallback);
                }
                else
                {
                    // Values are passed in dictionary order. This follows the action order only as
                    // far as the Dictionary enumeration keeps insertion order.
                    TAggregatedResult aggregatedResult = resultAggregator(
                        resultsOfFinishedTasks.Select(
                            delegate(AsyncResult<TResult> asyncResult)
                            {
                                return asyncResult.Result;
                            }));
                    AsyncResult<TAggregatedResult>.NotifyCompleted(aggregatedCallback, aggregatedResult);
                }
            }
        }


        private static void HandleFaultedResult(
            IDictionary<int, AsyncResult<TResult>> resultDictionary, AsyncCallback<TAggregatedResult> aggregatedCallback,
            AsyncResult result)
        {
            // Only the first failure is reported. A failure after completion or after an earlier
            // failure just logs a warning.
            bool firstTime = false;
            lock (Lock)
            {
                if (resultDictionary.Count != 0)
                {
                    firstTime = true;
                }
                // Clearing the map makes any later completed or canceled callback return early.
                resultDictionary.Clear();
            }

            try
            {
                // The exception is rethrown so that it can be caught and reported to the
                // aggregated callback.
                result.RethrowException();
            }
            catch (Exception ex)
            {
                if (firstTime)
                {
                    AsyncResult<TAggregatedResult>.NotifyFaulted(aggregatedCallback, ex);
                }
                else
                {
                    Logger.Warn(
                        "Action execution failed after a failure was already notified!");
                }
            }
        }

        /// <summary>
        /// This lock is static and shared by all calls with the same type arguments, not by just
        /// one Execute call.
        /// </summary>
        private static readonly object Lock = new object();

        private static readonly ILog Logger =
            LogManager.GetLogger(typeof (AsyncCallbackAggregator<TAggregatedResult, TResult>));
    }

    public static class MultipleAsyncActionExecutor
    {
        public static void Execute(
            AsyncCallback<bool> aggregatedCallback,
            params Action<AsyncCallback<bool>>[] asyncCallbackActions)
        {
            // The aggregate is true only if every action completed with true. With no actions,
            // nothing ever calls back.
            MultipleAsyncActionExecutor<bool, bool>.Execute(aggregatedCallback, delegate(IEnumerable<bool> results)
                                                                                    {
                                                                                        return
                                                                                            results.All(
                                                                                                delegate(bool result)
                                                                                                    {
                                                                                                        return result;
                                                                                                    });
                                                                                    }, asyncCallbackActions);
        }
    }
}
