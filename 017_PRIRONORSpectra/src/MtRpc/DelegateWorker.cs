/*
 * Implements IWorker by forwarding every call to a Target that can be swapped at runtime. DoTask
 * queues the task on whatever Target is current at the moment of the call. When debug logging is
 * on, it also times how long the task waited in the queue and how long it ran. ChangeTarget moves
 * the exception-event subscriptions from the old worker to the new one. Those events are then
 * re-raised on this object with the original sender.
 */
using System;
using System.Diagnostics;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.Spectra.MtRpc
{
    /// <summary>
    /// A worker that can change its underlying worker implementation on the fly.
    /// </summary>
    public class DelegateWorker : IWorker
    {
        private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(typeof(DelegateWorker));
        /// <summary>
        /// Checked once per DoTask, this decides whether the timing code runs at all.
        /// </summary>
        private static readonly LogLevelCache DebugLevelCache = new LogLevelCache(Logger, log4net.Core.Level.Debug);

 
        public IWorker Target
        {
            get; private set;
        }

        public DelegateWorker(IWorker target)
        {
            ChangeTarget(target);
        }

        public void DoTask(Action task)
        {
            // Stays null when debug is off, and both checks inside the lambda then skip all
            // timing.
            Stopwatch watch = null;
            if (DebugLevelCache.IsActive)
            {
                watch = Stopwatch.StartNew();
            }
            Target.DoTask(() =>
            {
                if (watch != null)
                {
                    watch.Stop();
                    // This first interval spans from the DoTask call to the start of the task. A
                    // wait of 250 ms is logged; one of 150 ms is not.
                    if (watch.ElapsedMilliseconds > 200)
                    {
                        Logger.DebugFormat("task was queued for {0} ms", watch.ElapsedMilliseconds);
                    }
                    // Reset and Start make the second interval cover only the task's own run,
                    // which is logged above 50 ms.
                    watch.Reset();
                    watch.Start();
                }
                // If the task throws, the execution-time check below is skipped.
                task();
                if (watch != null)
                {
                    watch.Stop();
                    if (watch.ElapsedMilliseconds > 50)
                    {
                        Logger.DebugFormat("task execution took {0} ms", watch.ElapsedMilliseconds);
                    }
                }
            });
        }

        public string Name
        {
            get { return Target.Name; }
        }

        public int TaskQueueSize
        {
            get { return Target.TaskQueueSize; }
        }

        public event EventHandler<WorkerUnhandledExceptionEventArgs> TaskUnhandledException;

        public event EventHandler<WorkerUnhandledExceptionEventArgs> ThreadExitUnhandledException;

        public bool CheckAccess()
        {
            return Target.CheckAccess();
        }

        /// <summary>
        /// Handlers are detached from the old worker before the swap, so its exceptions stop
        /// surfacing here. A null target is accepted and only detaches them, but DoTask, Name,
        /// TaskQueueSize and CheckAccess dereference Target.
        /// </summary>
        public void ChangeTarget(IWorker newTarget)
        {
            if (Target != null)
            {
                Target.TaskUnhandledException -= HandleTaskUnhandledException;
                Target.ThreadExitUnhandledException -= HandleThreadExitUnhandledException;
            }
            Target = newTarget;
            if (Target != null)
            {
                Target.TaskUnhandledException += HandleTaskUnhandledException;
                Target.ThreadExitUnhandledException += HandleThreadExitUnhandledException;
            }
        }

        private void HandleTaskUnhandledException(object sender, WorkerUnhandledExceptionEventArgs e)
        {
            // Copying to a local avoids a race where the last subscriber leaves between the null
            // check and the call.
            var handler = TaskUnhandledException;
            if (handler != null) handler(sender, e);
        }

        private void HandleThreadExitUnhandledException(object sender, WorkerUnhandledExceptionEventArgs e)
        {
            var handler = ThreadExitUnhandledException;
            if (handler != null) handler(sender, e);
        }
    }
}
