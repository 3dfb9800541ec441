/*
 * Times a delegate with a Stopwatch and logs it when it runs at least as long as a set threshold.
 * The logger's warn and debug levels decide whether timing happens at all and how much detail is
 * logged. At debug level a stack trace is added to the message. Both Measure overloads follow the
 * same steps, and the generic one also returns the delegate's result.
 */
using System;
using System.Globalization;
using log4net;
using PRIRONOR.DaVinci.Base.Threading;

namespace PRIRONOR.DaVinci.Base.Performance
{
    /// <summary>
    /// One instance holds one logger, one threshold and one description, and it reuses a single
    /// stopwatch for every Measure call.
    /// </summary>
    public class DurationMeasurement
    {
        private readonly ILog _logger;
        private readonly int _warnDurationLogThreshold;
        private readonly string _description;
        /// <summary>
        /// The stopwatch is started per call and reset after it is read, so each measurement starts
        /// again from zero.
        /// </summary>
        private readonly System.Diagnostics.Stopwatch _watch = new System.Diagnostics.Stopwatch();

        public DurationMeasurement(ILog logger, int warnDurationLogThreshold, string description)
        {
            _warnDurationLogThreshold = warnDurationLogThreshold;
            _logger = logger;
            _description = description;
        }


        public void Measure(Action task)
        {
            // When warnings are off nothing would be logged, so the task runs with no timing cost.
            if (!_logger.IsWarnEnabled)
            {
                task();
                return;
            }

            _watch.Start();
            task();

            var milliseconds = _watch.ElapsedMilliseconds;
            _watch.Reset();

            // The threshold counts as reached when the time equals it. With a threshold of 100, a
            // task that takes exactly 100 ms is logged.
            if (milliseconds >= _warnDurationLogThreshold)
            {
                // At debug level the message also includes a stack trace, and it is logged as
                // debug instead of warn.
                if (_logger.IsDebugEnabled)
                {
                    _logger.DebugFormat(CultureInfo.InvariantCulture, "{0,5}ms on {1}: {2}.{3}, stack=\n{4}",
                          milliseconds, _description, task.Target, task.Method, StackTrace.Get());
                }
                else
                {
                    _logger.WarnFormat(CultureInfo.InvariantCulture, "{0,5}ms on {1}: {2}.{3}",
                          milliseconds, _description, task.Target, task.Method);
                }
            }
        }

        /// <summary>
        /// Works like the Action overload, but keeps the task's result and returns it whether or
        /// not a log entry was written.
        /// </summary>
        public T Measure<T>(Func<T> task)
        {
            if (!_logger.IsWarnEnabled)
            {
                return task();
            }

            _watch.Start();
            var result = task();
            // The elapsed time is read straight after the task returns, so it covers only the task
            // itself.
            var milliseconds = _watch.ElapsedMilliseconds;
            _watch.Reset();

            if (milliseconds >= _warnDurationLogThreshold)
            {
                if (_logger.IsDebugEnabled)
                {
                    _logger.DebugFormat(CultureInfo.InvariantCulture, "{0,5}ms on {1}: {2}.{3}, stack=\n{4}",
                          milliseconds, _description, task.Target, task.Method, StackTrace.Get());
                }
                else
                {
                    _logger.WarnFormat(CultureInfo.InvariantCulture, "{0,5}ms on {1}: {2}.{3}",
                          milliseconds, _description, task.Target, task.Method);
                }
            }
            return result;
        }
    }
}
