/*
 * Counts down a fixed number of expected results, storing each one under a lock, and hands the
 * full list to the subclass hook when the count reaches zero.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Base.Threading
{
    public abstract class BaseAsyncResultCollector<TResult>
    {
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        protected Action<IList<AsyncResult<TResult>>> OnAllResultsReceived { get; set; }

        private readonly object _lock = new object();

        private readonly IList<AsyncResult<TResult>> _callResults = new List<AsyncResult<TResult>>();
        /// <summary>
        /// Starts at the expected count and reaches zero after the last answer; zero then marks the
        /// collector as finished, so a constructor value of zero makes every call throw.
        /// </summary>
        private int _callsWithPendingAnswers;
        private readonly string _callerDescription;

        protected BaseAsyncResultCollector(int expectedResultCount, string callerDescription)
        {
            _callsWithPendingAnswers = expectedResultCount;
            _callerDescription = ParameterHelper.ThrowIfNullOrEmpty(callerDescription, "callerDescription");
        }

        public void NotifyResultReceived(AsyncResult<TResult> result)
        {
            bool allCallsDone;
            lock (_lock)
            {
                if (_callsWithPendingAnswers == 0)
                {
                    throw new InvalidOperationException(
                        string.Format(CultureInfo.InvariantCulture,
                                      "Callback has been called after {0} already has finished.", _callerDescription));
                }

                _callsWithPendingAnswers = checked(_callsWithPendingAnswers - 1);
                // Results are kept in arrival order, not in the order the calls were made.
                _callResults.Add(result.Inherit());

                allCallsDone = _callsWithPendingAnswers == 0;
                if (!allCallsDone)
                {
                    return;
                }
            }

            // no other thread is anymore in the parent lock => no need to lock again

            // the following may not be in the lock to avoid deadlocks (and it is even logically wrong)!!
            if (OnAllResultsReceived != null)
            {
                // Invoked outside the lock, so the hook doesn't run while the lock is held; the
                // count is already zero, so no further call can add to the list.
                OnAllResultsReceived.Invoke(_callResults);
            }

            // Cleared after the hook returns, so a hook that keeps the list reference later finds
            // it empty.
            _callResults.Clear();
        }
    }
}
