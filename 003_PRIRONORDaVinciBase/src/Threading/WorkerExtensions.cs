using System;
using log4net;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Base.Threading
{
    public static class WorkerExtensions
    {
        public static void EnsureAccess(this PRIRONOR.Spectra.BaseFramework.Threading.IWorker worker)
        {
            if (!worker.CheckAccess())
            {
                // Thrown so that code touching worker-owned state from another thread fails fast
                // instead of racing.
                throw new InvalidOperationException("Not accessed on worker: " + worker.Name);
            }
        }

        /// <summary>
        /// This extension method is used to avoid CodeAnalyses hints including this piece of code multiple times.
        /// </summary>
        /// <param name="worker">Specify the worker.</param>
        /// <param name="callerInfo">Specify the caller info (for logging)</param>
        /// <param name="result">The async result to process.</param>
        /// <param name="resultHandler">A result handler delegate that handles the actual result.</param>
        public static void ProcessAsyncResult(this PRIRONOR.Spectra.BaseFramework.Threading.IWorker worker,
                                              String callerInfo, AsyncResult result, Action<AsyncResult> resultHandler)
        {
            ParameterHelper.ThrowIfNull(worker, "worker");
            ParameterHelper.ThrowIfNullOrEmpty(callerInfo, "callerInfo");
            ParameterHelper.ThrowIfNull(result, "result");
            // The name given for the handler argument does not match the parameter name.
            ParameterHelper.ThrowIfNull(resultHandler, "inheritedResultHandler");

            if (worker.CheckAccess())
            {
                // On the worker thread the original result is handled directly and is not disposed
                // here.
                resultHandler(result);
            }
            else
            {
                // A local copy of the caller info is captured for the closure used in the log
                // message.
                string localCallerInfo = callerInfo;

                // Before the task is queued, an inherited result is created so that the queued
                // handler works on its own instance. That instance is disposed when the handler
                // finishes, even if it throws.
                AsyncResult inheritedResult = result.Inherit();
                worker.DoTask(() =>
                                  {
                                      try
                                      {
                                          using (inheritedResult)
                                          {
                                              resultHandler(inheritedResult);
                                          }
                                      }
                                      catch
                                      {
                                          Log.WarnFormat("ProcessAsyncResult() Worker.DoTask() exception caught in context '{0}'.", localCallerInfo);
                                          // The exception is only logged with the caller context
                                          // and then rethrown. Its handling is left to the worker.
                                          throw;
                                      }
                                  });
            }
        }

        /// <summary>
        /// This extension method is used to avoid CodeAnalyses hints including this piece of code multiple times.
        /// </summary>
        /// <typeparam name="TResult">The type of the actual result of the asynchronous operation.</typeparam>
        /// <param name="worker">Specify the worker.</param>
        /// <param name="callerInfo">Specify the caller info (for logging)</param>
        /// <param name="result">The async result to process.</param>
        /// <param name="resultHandler">A result handler delegate that handles the actual result.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="Extension method.")]
        public static void ProcessAsyncResult<TResult>(this PRIRONOR.Spectra.BaseFramework.Threading.IWorker worker, 
            String callerInfo, AsyncResult<TResult> result, Action<AsyncResult<TResult>> resultHandler)
        {
            ParameterHelper.ThrowIfNull(worker, "worker");
            ParameterHelper.ThrowIfNullOrEmpty(callerInfo, "callerInfo");
            ParameterHelper.ThrowIfNull(result, "result");
            ParameterHelper.ThrowIfNull(resultHandler, "inheritedResultHandler");

            if (worker.CheckAccess())
            {
                resultHandler(result);
            }
            else
            {
                string localCallerInfo = callerInfo;

                // As in the non-generic overload, the inherited result is taken before queuing and
                // disposed after the handler runs.
                AsyncResult<TResult> inheritedResult = result.Inherit();
                worker.DoTask(() =>
                                  {
                                      try
                                      {
                                          using (inheritedResult)
                                          {
                                              resultHandler(inheritedResult);
                                          }
                                      }
                                      catch
                                      {
                                          // The result type name is logged as well as the context,
                                          // to tell the generic calls apart.
                                          Log.WarnFormat("ProcessAsyncResult<{0}>() Worker.DoTask() exception caught in context '{1}'.",
                                              typeof(TResult).Name, localCallerInfo);
                                          throw;
                                      }
                                  });
            }
        }

        private static readonly ILog Log = LogManager.GetLogger(typeof(WorkerExtensions));
    }
}
