using System;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Utilities
{
    /// <summary>
    /// Two queues: business work on the business worker, the rest on background threads.
    /// </summary>
    public interface ITaskScheduler
    {
        /// <summary>
        /// Determines whether the current worker thread is the business worker thread.
        /// </summary>
        bool IsExecutionOnBusinessWorker();

        /// <summary>
        /// callerInfo identifies the caller of the queued task.
        /// </summary>
        void QueueBusinessTask(Action task, string callerInfo);

        /// <summary>
        /// Use this for work that must not block the business worker.
        /// </summary>
        void QueueBackgroundTask(Action task, string callerInfo);

        /// <summary>
        /// Creates the business task timer.
        /// </summary>
        /// <param name="task">The task.</param>
        /// <param name="initialDelay">The initial delay.</param>
        /// <param name="period">The period.</param>
        /// <param name="callerInfo">The caller info.</param>
        /// <remarks>Hint: after creation, the timer is in active state. </remarks>
        ITimer CreateBusinessTaskTimer(Action task, int initialDelay, int period, string callerInfo);

        /// <summary>
        /// Creates the background task timer. Known as LowPriority timer
        /// </summary>
        /// <param name="task">The task.</param>
        /// <param name="initialDelay">The initial delay.</param>
        /// <param name="period">The period.</param>
        /// <param name="callerInfo">The caller info.</param>
        /// <remarks>Hint: after creation, the timer is in active state.</remarks>
        ITimer CreateBackgroundTaskTimer(Action task, int initialDelay, int period, string callerInfo);
    }
}
