using System;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Weighing
{
    /// <summary>
    /// Static helper class for synchronous tasks.
    /// </summary>
    internal static class SyncTaskHelper
    {
        #region

        /// <summary>
        /// Executes an action synchronously.
        /// </summary>
        /// <param name="syncWorker">Worker to use for sync task.</param>
        /// <param name="action">Action to execute.</param>
        public static void Execute(ISyncWorker syncWorker, Action action)
        {
            // The action is wrapped in a function that returns a dummy 0, because DoSyncTask takes
            // a result-returning function. The -1 passed with it is the same in both overloads.
            syncWorker.DoSyncTask(() => { 
                action(); 
                return 0; 
            }, -1);
        }

        /// <summary>
        /// Executes an action synchronously.
        /// </summary>
        /// <param name="syncWorker">Worker to use for sync task.</param>
        /// <param name="func">Function to execute.</param>
        public static T Execute<T>(ISyncWorker syncWorker, Func<T> func)
        {
            // The result is captured by the closure and is read only after DoSyncTask has
            // returned. If func never runs, default(T) is returned.
            T result = default(T);
            syncWorker.DoSyncTask(() =>
            {
                result = func();
                return 0;
            }, -1);
            return result;
        }
        #endregion
    }
}
