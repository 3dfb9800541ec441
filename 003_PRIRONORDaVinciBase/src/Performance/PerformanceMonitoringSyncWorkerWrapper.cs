/*
 * Adds the synchronous-task interface to the performance-monitoring worker wrapper. Asynchronous
 * tasks get the base class's duration and delay logging. Synchronous tasks are passed on
 * unchanged.
 */
using System;
using log4net;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.Base.Performance
{
    public class PerformanceMonitoringSyncWorkerWrapper : PerformanceMonitoringWorkerWrapper, ISyncWorker
    {
        private readonly ISyncWorker _worker;

        public PerformanceMonitoringSyncWorkerWrapper(ISyncWorker worker, int warnDurationThreshold)
            : base(worker, warnDurationThreshold)
        {
            _worker = worker;
        }

        /// <summary>
        /// Hides the base property with one that returns the same value, so it can also be read
        /// through this type's name.
        /// </summary>
        public static new bool IsLogEnabled
        {
            get { return PerformanceMonitoringWorkerWrapper.IsLogEnabled; }
        }

        /// <summary>
        /// Passes the task and timeout straight to the wrapped worker. No duration or delay is
        /// measured for synchronous tasks.
        /// </summary>
        public T DoSyncTask<T>(Func<T> task, int timeout)
        {
            return _worker.DoSyncTask(task, timeout);
        }
    }
}
