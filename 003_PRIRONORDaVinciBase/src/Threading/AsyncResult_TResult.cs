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
    /// <summary>
    /// The result of an asynchronous operation; see <seealso cref="AsyncResult"/> for a non-generic
    /// variant of this class (which should be used if no non-AsyncResult type needs to be returned).
    /// </summary>
    /// <typeparam name="TResult">The type of the result of the asynchronous operation.</typeparam>
    public class AsyncResult<TResult> : AsyncResult
    {
        #region Internal state fields/properties



        /// <summary>
        /// <see cref="Result"/> for details.
        /// </summary>
        private readonly TResult _result;


        #endregion /Internal state fields/properties

        /// <summary>Notifies the callback safely; in case of error forwards the exception</summary>
        /// <param name="callback">The receiver of the AsyncResult instance.</param>
        /// <param name="result">The result of an async method.</param>
        private static void Notify(AsyncCallback<TResult> callback, AsyncResult<TResult> result)
        {
            // The result is always disposed in the finally block, whether or not the callback
            // throws, so callbacks must not keep it for later use.
            try
            {
                callback.Invoke(result);
            }
            catch (Exception e)
            {
                // A throwing callback counts as having handled the result's exception, so that
                // exception is not reported again as unhandled.
                result.ExceptionHandled = true;
                // This only logs when the callback threw a different exception from the one
                // carried by a faulted result. Otherwise the carried exception would be lost
                // behind the rethrown one.
                if (result.Status == AsyncResultStatus.Faulted && result.Exception != e)
                {
                    Log.Error("Error in AsyncCallback while THIS exception has been processed: handled=" +
                              result.ExceptionHandled, result.Exception);
                }
                // The callback's exception still reaches the caller of the Notify method.
                throw;
            }
            finally
            {
                if (result != null)
                {
                    ((IDisposable)result).Dispose();
                }
            }
        }

        #region Static methods



        /// <summary>Notifies the caller that the asynchronous operation has been completed.</summary>
        /// <param name="callback">The receiver of the AsyncResult instance.</param>
        /// <param name="result">The result of the operation.</param>
        [SuppressMessage("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes")]
        public static void NotifyCompleted(AsyncCallback<TResult> callback, TResult result)
        {
            // A null callback is rejected here, before any result object is created that would
            // then need disposing.
            ParameterHelper.ThrowIfNull(callback, "callback");

            Notify(callback, CreateCompleted(result));
        }


        /// <summary>Notifies the caller that the asynchronous operation has been canceled.</summary>
        /// <param name="callback">The receiver of the AsyncResult instance.</param>
        [SuppressMessage("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes")]
        public static void NotifyCanceled(AsyncCallback<TResult> callback)
        {
            ParameterHelper.ThrowIfNull(callback, "callback");

            Notify(callback, CreateCanceled());
        }


        /// <summary>Notifies the caller that the asynchronous operation has failed.</summary>
        /// <param name="callback">The receiver of the AsyncResult instance.</param>
        /// <param name="exception">The exception of the failed operation</param>
        [SuppressMessage("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes")]
        public static void NotifyFaulted(AsyncCallback<TResult> callback, Exception exception)
        {
            ParameterHelper.ThrowIfNull(callback, "callback");

            Notify(callback, CreateFaulted(exception));
        }


        /// <summary>Creates an AsyncResult instance indicating a successful operation.</summary>
        /// <param name="result">The result of the operation.</param>
        [SuppressMessage("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes")]
        public static AsyncResult<TResult> CreateCompleted(TResult result)
        {
            return new AsyncResult<TResult>(AsyncResultStatus.Completed, result, null);
        }


        /// <summary>Creates an AsyncResult instance indicating a failed operation.</summary>
        [SuppressMessage("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes")]
        public static AsyncResult<TResult> CreateFaulted(Exception exception)
        {
            return new AsyncResult<TResult>(AsyncResultStatus.Faulted, default(TResult), exception);
        }


        /// <summary>Creates an AsyncResult instance indicating a canceled operation.</summary>
        [SuppressMessage("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes")]
        public static AsyncResult<TResult> CreateCanceled()
        {
            // A canceled result still carries an exception, so code that rethrows it sees a
            // cancellation instead of nothing.
            return new AsyncResult<TResult>(AsyncResultStatus.Canceled, default(TResult), new SpectraOperationCanceledException());
        }

        #endregion /Static methods


        #region Construction

        /// <summary>Initializes a new instance of the AsyncResult class.</summary>
        public AsyncResult(AsyncResultStatus status, TResult result, Exception exception) : base(status, exception) 
        {
            _result = result;
        }

        #endregion /Construction



        /// <summary>
        /// Returns the result value of the asynchronous operation.
        /// </summary>
        /// <exception cref="InvalidOperationException">Thrown, when trying to get a value when status is != Completed.</exception>
        public TResult Result
        {
            get
            {
                // Canceled and faulted results hold default(TResult), so reading the value is
                // refused for them instead of returning that default.
                if (Status == AsyncResultStatus.Completed)
                {
                    return _result;
                }
                throw new InvalidOperationException("Result must not be accessed unless Completed");
            }
        }


        /// <summary>
        /// Combines this result with result2. If either is canceled, a canceled result is returned. If only one is
        /// faulted, its exception is forwarded; if both are faulted, both exceptions are aggregated. Otherwise the
        /// completed results are combined by aggregateCompletedResults.
        /// </summary>
        /// <param name="result2">The second result.</param>
        /// <param name="aggregateCompletedResults">Combines the two completed results.</param>
        public AsyncResult<TAggregatedResult> Aggregate<TAggregatedResult, TResult2>(
            AsyncResult<TResult2> result2,
            DaVinciFunc<TResult, TResult2, TAggregatedResult> aggregateCompletedResults)
        {
            // Both inputs count as handled once they are combined, because their outcome is
            // carried on by the new result.
            ExceptionHandled = true;
            result2.ExceptionHandled = true;
            // Cancellation wins over failure: if one input is canceled and the other is faulted,
            // the combined result is still canceled.
            if (Status == AsyncResultStatus.Canceled || result2.Status == AsyncResultStatus.Canceled)
            {
                return AsyncResult<TAggregatedResult>.CreateCanceled();
            }
            if (Status == AsyncResultStatus.Faulted || result2.Status == AsyncResultStatus.Faulted)
            {
                // Only one side is faulted here. That side's exception is forwarded unchanged
                // through NoMapping.
                if (Status != AsyncResultStatus.Faulted)
                {
                    return result2.InheritNotCompleted<TAggregatedResult>(NoMapping);
                }
                if (result2.Status != AsyncResultStatus.Faulted)
                {
                    return this.InheritNotCompleted<TAggregatedResult>(NoMapping);
                }
                var ex1 = Exception as SpectraException;
                var ex2 = result2.Exception as SpectraException;
                // Two SpectraExceptions are combined into a SpectraAggregatedException so that the
                // result keeps the Spectra exception type. Any other pair falls back to
                // AggregatedException.
                if (ex1 != null && ex2 != null)
                {
                    return
                        AsyncResult<TAggregatedResult>.
                            CreateFaulted(SpectraAggregatedException.Aggregate(
                                ex1, ex2));
                }
                return
                    AsyncResult<TAggregatedResult>.
                        CreateFaulted(AggregatedException.Aggregate(Exception,
                                                                    result2.
                                                                        Exception));
            }
            // Both results are Completed here, so reading Result cannot throw.
            return AsyncResult<TAggregatedResult>.CreateCompleted(aggregateCompletedResults.Invoke(Result, result2.Result));
        }


        /// <summary>
        /// Identity mapping, so the inherited exception is passed on as it is.
        /// </summary>
        private static Exception NoMapping(Exception e)
        {
            return e;
        }





        /// <summary>
        /// works for Status == Completed, Canceled and Faulted
        /// </summary>
        /// <param name="convertResult">Converts the result if Status is Completed.</param>
        /// <returns>
        ///   if Faulted, the same Exception is kept; if Canceled, a canceled result is returned.
        /// </returns>
        public AsyncResult<TNewResult> Inherit<TNewResult>(Func<TResult, TNewResult> convertResult)
        {
            // The exception is treated as handled because it moves to the new result. For Faulted
            // it is the same exception instance, not a wrapper.
            ExceptionHandled = true;
            switch (Status)
            {
                case AsyncResultStatus.Completed:
                    {
                        // convertResult runs only for Completed. If it throws, nothing is created
                        // and the exception goes to the caller.
                        TNewResult aggregatedResult = convertResult(Result);
                        return
                            AsyncResult<TNewResult>.CreateCompleted(aggregatedResult);
                    }
                case AsyncResultStatus.Canceled:
                    {
                        return AsyncResult<TNewResult>.CreateCanceled();
                    }
                case AsyncResultStatus.Faulted:
                    {
                        return AsyncResult<TNewResult>.CreateFaulted(Exception);
                    }
                default:
                    {
                        throw new ArgumentException(StringHelper.Format("Value {0} of type {1} is not supported", Status, typeof(AsyncResultStatus)));
                    }
            }
        }

        /// <summary>
        /// works for Status == Completed, Canceled and Faulted
        /// </summary>
        /// <param name="callback">The receiver of the new AsyncResult instance.</param>
        /// <param name="convertResult">Converts the result if Status is Completed.</param>
        public void NotifyInherit<TNewResult>(
            AsyncCallback<TNewResult> callback, Func<TResult, TNewResult> convertResult)
        {
            // The callback is not checked for null here. The Notify methods called below reject a
            // null callback.
            ExceptionHandled = true;
            switch (Status)
            {
                case AsyncResultStatus.Completed:
                    {
                        TNewResult aggregatedResult = convertResult(Result);
                        AsyncResult<TNewResult>.NotifyCompleted(callback, aggregatedResult);
                        break;
                    }
                case AsyncResultStatus.Canceled:
                    {
                        AsyncResult<TNewResult>.NotifyCanceled(callback);
                        break;
                    }
                case AsyncResultStatus.Faulted:
                    {
                        AsyncResult<TNewResult>.NotifyFaulted(callback, Exception);
                        break;
                    }
                default:
                    {
                        throw new ArgumentException(StringHelper.Format("Value {0} of type {1} is not supported", Status, typeof(AsyncResultStatus)));
                    }
            }
        }







        /// <summary>
        /// creates a new AsyncResult with the same status as this one and with the same result if status is Completed.
        /// </summary>
        public AsyncResult<TResult> Inherit()
        {
            // A fresh instance is returned, so it can be disposed independently of this one, for
            // example after Notify.
            ExceptionHandled = true;
            switch (Status)
            {
                case AsyncResultStatus.Completed:
                    {
                        TResult aggregatedResult = Result;
                        return
                            AsyncResult<TResult>.CreateCompleted(aggregatedResult);
                    }
                case AsyncResultStatus.Canceled:
                    {
                        return AsyncResult<TResult>.CreateCanceled();
                    }
                case AsyncResultStatus.Faulted:
                    {
                        return AsyncResult<TResult>.CreateFaulted(Exception);
                    }
                default:
                    {
                        throw new ArgumentException(StringHelper.Format("Value {0} of type {1} is not supported", Status, typeof(AsyncResultStatus)));
                    }
            }
        }

        /// <summary>
        /// only works if Status == Canceled
        /// </summary>
        public AsyncResult InheritCanceled()
        {
            // Only a canceled result may be turned into a non-generic canceled result. Completed
            // or faulted results would lose their value or exception this way.
            if (Status != AsyncResultStatus.Canceled)
            {
                throw new InvalidOperationException(
                    StringHelper.
                        Format(
                            "InheritCanceled can only be called if Status is Canceled (it is: {0})",
                            Status));
            }
            ExceptionHandled = true;
            return AsyncResult.CreateCanceled();
        }






        /// <summary>
        /// The base handlers receive the non-generic type. The casts hold because the base passes
        /// this same instance.
        /// </summary>
        public void Handle(
            AsyncCallback<TResult> handleCompleted, AsyncCallback<TResult> handleCanceled,
            AsyncCallback<TResult> handleFaulted)
        {
            base.Handle(
                completedResult => handleCompleted((AsyncResult<TResult>)completedResult),
                canceledResult => handleCanceled((AsyncResult<TResult>)canceledResult),
                faultedResult => handleFaulted((AsyncResult<TResult>)faultedResult));
        }

        public void HandleWithNotCompleted(
            AsyncCallback<TResult> handleCompleted,
            AsyncCallback<TResult> handleNotCompleted)
        {
            base.HandleWithNotCompleted(
                completedResult => handleCompleted((AsyncResult<TResult>)completedResult),
                notCompletedResult => handleNotCompleted((AsyncResult<TResult>)notCompletedResult));
        }

        private static readonly ILog Log = LogManager.GetLogger(typeof(AsyncResult));
    }
}
