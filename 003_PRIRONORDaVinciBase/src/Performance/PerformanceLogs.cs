/*
 * Provides four named log4net loggers for performance data: task duration, task delay, lock delay
 * and lock duration. Each logger is fetched from log4net the first time it is read and then cached
 * in a static field.
 */
using System.Diagnostics.CodeAnalysis;
using log4net;

namespace PRIRONOR.DaVinci.Base.Performance
{
    [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Flags")]
    public static class PerformanceLogs
    {
        /// <summary>
        /// These start null and are filled by their getters. Marking them volatile makes a cached
        /// reference written by one thread visible to other threads.
        /// </summary>
        private static volatile ILog taskDurationLog;
        private static volatile ILog taskDelayLog;
        private static volatile ILog lockDelayLog;
        private static volatile ILog lockDurationLog;

        public static ILog TaskDuration
        {
            // The loggers are named under "Performance.", so log configuration can enable or
            // silence each kind by that name. The ?? assignment only calls GetLogger while the
            // field is still null.
            get { return taskDurationLog ?? (taskDurationLog = LogManager.GetLogger(typeof(PerformanceLogs).Assembly, "Performance.TaskDuration")); }
        }

        public static ILog TaskDelay
        {
            get { return taskDelayLog ?? (taskDelayLog = LogManager.GetLogger(typeof(PerformanceLogs).Assembly, "Performance.TaskDelay")); }
        }

        public static ILog LockDelay
        {
            get { return lockDelayLog ?? (lockDelayLog = LogManager.GetLogger(typeof(PerformanceLogs).Assembly, "Performance.LockDelay")); }
        }

        public static ILog LockDuration
        {
            get { return lockDurationLog ?? (lockDurationLog = LogManager.GetLogger(typeof(PerformanceLogs).Assembly, "Performance.LockDuration")); }
        }
    }
}
