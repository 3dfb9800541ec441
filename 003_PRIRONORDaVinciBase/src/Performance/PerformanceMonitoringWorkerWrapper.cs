/*
 * Wraps an IWorker so that each queued task can have its queue delay and run time logged, while
 * everything else is passed through to the inner worker. DoTask chooses at enqueue time whether to
 * record the enqueue tick. If it does, MeasureTask runs on the worker and logs the delay before
 * timing the task through a DurationMeasurement. The events, Name, TaskQueueSize and CheckAccess
 * all forward to the wrapped worker.
 */
using System;
using System.Globalization;
using log4net;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.Base.Performance
{
    public class PerformanceMonitoringWorkerWrapper : IWorker
    {
        private readonly int _warnTaskDelayThreshold;
        private readonly IWorker _worker;
        private readonly DurationMeasurement _measurement;


        /// <summary>
        /// Throws if worker is null. The duration threshold is stored in the measurement, and the
        /// delay threshold is twice that. With 50, durations of 50 ms or more are logged, and
        /// delays of 100 ms or more.
        /// </summary>
        public PerformanceMonitoringWorkerWrapper(IWorker worker, int warnDurationThreshold)
        {
            // Task delay should be at least double the task duration before logging
            var warnDurationThresholMilliseconds = warnDurationThreshold;
            _warnTaskDelayThreshold = 2*warnDurationThresholMilliseconds;
            _worker = ParameterHelper.ThrowIfNull(worker, "worker");
            // The description becomes "<worker name> task", which appears in each duration log
            // line.
            _measurement = new DurationMeasurement(PerformanceLogs.TaskDuration, warnDurationThresholMilliseconds, _worker.Name + " task");
        }

        public static bool IsLogEnabled
        {
            get { return PerformanceLogs.TaskDuration.IsWarnEnabled; }
        }

        protected DurationMeasurement Measurement
        {
            get { return _measurement; }
        }


        #region IWorker Members

        /// <summary>
        /// Subscriptions go straight to the wrapped worker, so handlers get its exceptions and this
        /// wrapper raises no events of its own.
        /// </summary>
        public event EventHandler<WorkerUnhandledExceptionEventArgs> TaskUnhandledException
        {
            add { _worker.TaskUnhandledException += value; }
            remove { _worker.TaskUnhandledException -= value; }
        }

        public event EventHandler<WorkerUnhandledExceptionEventArgs> ThreadExitUnhandledException
        {
            add { _worker.ThreadExitUnhandledException += value; }
            remove { _worker.ThreadExitUnhandledException -= value; }
        }

        public bool CheckAccess()
        { return _worker.CheckAccess(); }

        public void DoTask(Action task)
        {
            // With delay logging off, only the duration is measured, and no tick count is
            // recorded.
            if (!TaskDelayLogger.IsWarnEnabled)
            {
                _worker.DoTask(() => _measurement.Measure(task));
                return;
            }

            // The tick is taken on the calling thread at enqueue time. The queued lambda captures
            // it, so the worker can later compute how long the task waited.
            var enqueueTickCount = Environment.TickCount;
            _worker.DoTask(() => MeasureTask(task, enqueueTickCount));
        }

        public string Name
        {
            get { return _worker.Name; }
        }

        public int TaskQueueSize
        {
            get { return _worker.TaskQueueSize; }
        }

        #endregion

        /// <summary>
        /// Runs on the worker thread. It computes the wait from the enqueue tick to now with
        /// TickCount.CalculateDuration and logs it if it meets the delay threshold. It then runs
        /// and times the task.
        /// </summary>
        private void MeasureTask(Action task, int enqueueTickCount)
        {
            var startTickCount = Environment.TickCount;
            var delay = TickCount.CalculateDuration(enqueueTickCount, startTickCount);
            // The comparison is inclusive, like the duration check. At debug level the log adds a
            // stack trace from the worker thread.
            if (delay >= _warnTaskDelayThreshold)
            {
                if (TaskDelayLogger.IsDebugEnabled)
                {
                    TaskDelayLogger.DebugFormat(CultureInfo.InvariantCulture, "{0,5}ms delay on {1} task: {2}.{3}, stack=\n{4}",
                         delay, _worker.Name, task.Target, task.Method, StackTrace.Get());
                }
                else
                {
                    TaskDelayLogger.WarnFormat(CultureInfo.InvariantCulture, "{0,5}ms delay on {1} task: {2}.{3}",
                         delay, _worker.Name, task.Target, task.Method);
                }
            }
            // Delay logging happens before the timed section, so the time spent writing the delay
            // log is not counted in the task's duration.
            _measurement.Measure(task);
        }

        /// <summary>
        /// A static field, so every wrapper instance shares the one task-delay logger.
        /// </summary>
        private static readonly ILog TaskDelayLogger = PerformanceLogs.TaskDelay;
    }
}
