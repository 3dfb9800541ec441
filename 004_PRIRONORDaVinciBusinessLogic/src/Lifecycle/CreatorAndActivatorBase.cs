using System;
using System.Diagnostics.CodeAnalysis;
using log4net;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;

using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    /// <summary>
    /// Base of the creators that are also activators: runs a synchronous activation and reports it
    /// to the callback, and activates a list of activators one after the other on a worker.
    /// </summary>
    public abstract class CreatorAndActivatorBase
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(CreatorAndActivatorBase));

        /// <summary>
        /// Activates the activators in the given order on the worker. Each one is activated only after
        /// the previous one completed; the first canceled or faulted result ends the sequence and is
        /// passed on to the callback. The callback gets Completed after the last activator.
        /// </summary>
        public static void ActivateAll(AsyncCallback callback, IWorker worker, params ICreatorAndActivator[] activators)
        {
            callback.ThrowIfNull("callback");
            worker.ThrowIfNull("worker");
            activators.ThrowIfNull("activators");

            ActivateNext(callback, worker, activators, 0);
        }

        /// <summary>
        /// Runs the synchronous activation and notifies the callback exactly once: completed when
        /// activate returns normally, faulted with the exception otherwise.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        protected void ExecuteSyncActivate(Action activate, AsyncCallback callback)
        {
            try
            {
                activate();
            }
            catch (Exception exception)
            {
                Log.Error(GetType().Name + " activation failed.", exception);
                AsyncResult.NotifyFaulted(callback, exception);
                return;
            }

            AsyncResult.NotifyCompleted(callback);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static void ActivateNext(AsyncCallback callback, IWorker worker, ICreatorAndActivator[] activators, int index)
        {
            worker.DoTask(() =>
            {
                if (index >= activators.Length)
                {
                    AsyncResult.NotifyCompleted(callback);
                    return;
                }

                var activator = activators[index];
                try
                {
                    activator.Activate(result => result.HandleWithNotCompleted(
                        completedResult =>
                        {
                            Log.InfoFormat("Activated {0}", activator.GetType().Name);
                            ActivateNext(callback, worker, activators, index + 1);
                        },
                        notCompletedResult =>
                        {
                            Log.ErrorFormat("Activating {0} ended with {1}", activator.GetType().Name, notCompletedResult.Status);
                            notCompletedResult.NotifyInherit(callback);
                        }));
                }
                catch (Exception exception)
                {
                    Log.Error("Activating " + activator.GetType().Name + " failed.", exception);
                    AsyncResult.NotifyFaulted(callback, exception);
                }
            });
        }
    }
}
