/*
 * Adds log4net helpers: logging at a level chosen at runtime, logging an exception's type and
 * message, and a debug-only profiler. The profiler logs the time since its first call and since
 * the previous call. Its stopwatch and last reading live in static fields shared by every logger
 * and thread. The stopwatch is created once under a lock; the last reading is updated without it.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using log4net;
using log4net.Core;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;

namespace PRIRONOR.DaVinci.Base.Helpers
{
    public static class Log4NetExtensions
    {
        private static readonly object StopwatchLock = new object();
        private static Stopwatch _stopwatch;
        /// <summary>
        /// Reading from the previous DebugElapsedMilliseconds call by any caller; starts at 0.
        /// </summary>
        private static long _lastElapsedMilliseconds;

        public static void LogFormat(this ILog log, Level level, string message, params object[] parameters)
        {
            // Returns before any formatting happens when the level is disabled.
            if (!log.Logger.IsEnabledFor(level))
            {
                return;
            }

            // Levels are tested from highest down, so a custom level between Warn and Error logs
            // through WarnFormat. Anything below Info, including Trace, goes to DebugFormat.
            if (level >= Level.Fatal)
            {
                log.FatalFormat(CultureInfo.InvariantCulture, message, parameters);
                return;
            }

            if (level >= Level.Error)
            {
                log.ErrorFormat(CultureInfo.InvariantCulture, message, parameters);
                return;
            }

            if (level >= Level.Warn)
            {
                log.WarnFormat(CultureInfo.InvariantCulture, message, parameters);
                return;
            }

            if (level >= Level.Info)
            {
                log.InfoFormat(CultureInfo.InvariantCulture, message, parameters);
                return;
            }

            log.DebugFormat(CultureInfo.InvariantCulture, message, parameters);
        }

        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", 
            Justification = "Should only be used for spectra exceptions")]
        public static void LogSpectraException(this ILog log, Level level,
            string message, SpectraException exception)
        {
            // Produces text such as "Load failed. SomeNamespace.SomeException: detail text", using
            // the exception's full type name.
            string fullMessage = StringHelper.Format("{0}. {1}: {2}", message, exception.GetType(), exception.Message);

            // The combined text is passed as the format string with no parameters.
            log.LogFormat(level, fullMessage);
        }

        public static void DebugElapsedMilliseconds(this ILog log, string locationDescription)
        {
            if (!log.IsDebugEnabled)
            {
                return;
            }

            // Watch is lazily initialized and started so that it is not started if profiling logging is disabled
            Stopwatch watch = _stopwatch;
            // Reads the field once into a local and locks only when it is still null. The re-check
            // inside the lock ensures a single stopwatch is created and started even if threads
            // race.
            if (watch == null)
            {
                lock (StopwatchLock)
                {
                    if (_stopwatch == null)
                    {
                        _stopwatch = new Stopwatch();
                        _stopwatch.Start();
                    }

                    watch = _stopwatch;
                }
            }

            // The first call reads about 0 ms, so its diff is about 0.
            long elapsedMilliseconds = watch.ElapsedMilliseconds;
            log.DebugFormat("Elapsed time at {0}: {1} ms - diff: {2} ms",
                            locationDescription,
                            elapsedMilliseconds,
                            checked(elapsedMilliseconds - _lastElapsedMilliseconds));

            _lastElapsedMilliseconds = elapsedMilliseconds;
        }
    }
}
