using log4net;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using System;
using System.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Utilities
{
    /// <summary>
    /// This class is responsible to schedule tasks into business and background tasks.
    /// </summary>
    public class TaskScheduler : ITaskScheduler
    {
        #region Fields

        private readonly IWorker _businessWorker;
        private readonly IWorker _backgroundWorker;
        private readonly ITimerFactory _timerFactory;
        private static readonly ILog Log = LogManager.GetLogger(typeof(TaskScheduler));

        #endregion

        #region Cycle of Lifetime

        public TaskScheduler(IWorker businessWorker, IWorker backgroundWorker,
            ITimerFactory timerFactory)
        {
            _businessWorker = businessWorker.ThrowIfNull("businessWorker");
            _backgroundWorker = backgroundWorker.ThrowIfNull("backgroundWorker");
            _timerFactory = timerFactory.ThrowIfNull("timerFactory");
        }

        #endregion Cycle of Lifetime

        #region Interface ITaskScheduler

        /// <summary>
        /// Check wether execution runs on business worker or not
        /// </summary>
        /// <returns></returns>
        public bool IsExecutionOnBusinessWorker()
        {
            return _businessWorker.CheckAccess();
        }
        
        /// <summary>
        /// Adds the business task.
        /// </summary>
        /// <param name="task">The task.</param>
        public void QueueBusinessTask(Action task, string callerInfo)
        {
            ExecuteAndLogIfFailed(task, _businessWorker, callerInfo);
        }

        /// <summary>
        /// Adds the background task.
        /// </summary>
        /// <param name="task">The task.</param>
        public void QueueBackgroundTask(Action task, string callerInfo)
        {
            ExecuteAndLogIfFailed(task, _backgroundWorker, callerInfo);
        }

        /// <summary>
        /// Creates a timer for business task.
        /// </summary>
        /// <param name="task">The task.</param>
        /// <param name="initialDelay">The initial delay in ms.</param>
        /// <param name="period">The interval.</param>
        /// <returns>
        /// A timer object.
        /// </returns>
        public ITimer CreateBusinessTaskTimer(Action task, int initialDelay, int period, string callerInfo)
        {
            // The timer callback only queues the task onto the business worker, so the task itself
            // runs on that worker and not on the timer thread.
            return _timerFactory.CreateTimer((state) => ExecuteAndLogIfFailed(task, _businessWorker, callerInfo), null, initialDelay, period);

        }

        /// <summary>
        /// Creates a timer for a background task.
        /// </summary>
        /// <param name="task">The task.</param>
        /// <param name="initialDelay">The initial delay in ms.</param>
        /// <param name="period">The interval.</param>
        /// <returns>
        /// A timer object.
        /// </returns>
        public ITimer CreateBackgroundTaskTimer(Action task, int initialDelay, int period, string callerInfo)
        {
            // The callback queues the task onto the background worker, so each timer tick runs on
            // that worker rather than on the timer thread.
            return _timerFactory.CreateTimer((state) => ExecuteAndLogIfFailed(task, _backgroundWorker, callerInfo), null, initialDelay, period);
        }

        #endregion Interface ITaskScheduler

        #region Utilities

        private static void ExecuteAndLogIfFailed(Action action, IWorker worker, string callerInfo)
        {
            // The action is wrapped so that failures are logged with the worker name and caller
            // context. The exception is then rethrown, leaving its handling to the worker.
            worker.DoTask(() =>
            {
                try
                {
                    action.Invoke();
                }
                catch (Exception e)
                {
                    Log.WarnFormat("{0} caught on queued {1} task in context '{2}'.", e.GetType().Name, worker.Name,
                        callerInfo);
                    throw;
                }
            });
        }

        #endregion Utilities
    }
}
