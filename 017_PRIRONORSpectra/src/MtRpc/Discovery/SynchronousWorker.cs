/*
 * Runs every task inline on the thread that calls DoTask, so anything given this worker gets no
 * queuing and no thread switch.
 */
namespace PRIRONOR.Spectra.MtRpc.Discovery
{
    using System;
    using System.Threading;
    using PRIRONOR.Spectra.BaseFramework.Threading;

    /// <summary>Represents an <see cref="IWorker"/> implementation which executes all tasks synchronously.</summary>
    internal class SynchronousWorker : IWorker
    {
        public static readonly IWorker Instance = new SynchronousWorker();

        private SynchronousWorker()
        {
        }

        public void DoTask(Action task)
        {
            // Any exception thrown by the task goes straight back to the caller of DoTask.
            task.Invoke();
        }

        public bool CheckAccess()
        {
            // Always true, because every task runs on whichever thread asked for it.
            return true;
        }

        public event EventHandler<WorkerUnhandledExceptionEventArgs> TaskUnhandledException;
        public event EventHandler<WorkerUnhandledExceptionEventArgs> ThreadExitUnhandledException;

        public string Name
        {
            get
            {
                return Thread.CurrentThread.Name;
            }
        }

        /// <summary>
        /// Always zero, since tasks run at once and nothing is queued.
        /// </summary>
        public int TaskQueueSize
        {
            get
            {
                return 0;
            }
        }
    }
}
