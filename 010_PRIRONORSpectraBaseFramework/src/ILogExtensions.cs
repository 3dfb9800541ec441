using System;
using System.Globalization;
using log4net.Core;

namespace PRIRONOR.Spectra.BaseFramework
{
    /// <summary>
    /// A set of extension methods for the <see cref="ILoggerWrapper"/> interface
    /// </summary>
    public static class ILogExtensions
    {
        /// <summary>
        /// Logs a message at the given level which is formatted using the <paramref name="formatter"/>, together with the <paramref name="contextProvider"/> result
        /// </summary>
        /// <param name="logger">The logger facility to log to</param>
        /// <param name="level">The level to log at</param>
        /// <param name="formatter">A function that formats the message for logging</param>
        /// <param name="contextProvider">Appends context information to every message to log</param>
        /// <param name="exception">The exception to log with the message</param>
        public static void Log(this ILoggerWrapper logger, Level level, Func<MessageFormatter, string> formatter, Func<string> contextProvider, Exception exception)
        {
            // Checked first so the formatter and context provider run only when the level is
            // enabled; a disabled level costs no message building.
            if (logger.Logger.IsEnabledFor(level))
            {
                if (contextProvider != null)
                {
                    // The context result is evaluated before the formatter and placed in brackets
                    // ahead of the message: context "Ch2" and message "Gain 1.5" give "[Ch2] Gain
                    // 1.5".
                    logger.Logger.Log(logger.Logger.GetType(), level, string.Format(CultureInfo.InvariantCulture, "[{0}] {1}", contextProvider(), formatter(FormatInvariant)), exception);
                }
                else
                {
                    // With a null context provider the formatted message is logged with no prefix.
                    logger.Logger.Log(logger.Logger.GetType(), level, formatter(FormatInvariant), exception);
                }
            }
        }

        /// <summary>
        /// Helper function used to format a message, using invariant culture
        /// </summary>
        private static string FormatInvariant(string format, params object[] args)
        {
            // Invariant culture keeps output the same on every machine: 1.5 is written as "1.5"
            // even where the thread culture uses a decimal comma.
            return string.Format(CultureInfo.InvariantCulture, format, args);
        }

        /// <summary>
        /// Logs a message at the given level which is formatted using the <paramref name="formatter"/>, together with the <paramref name="contextProvider"/> result
        /// </summary>
        /// <param name="logger">The logger facility to log to</param>
        /// <param name="level">The level to log at</param>
        /// <param name="formatter">A function that formats the message for logging</param>
        /// <param name="contextProvider">Appends context information to every message to log</param>
        public static void Log(this ILoggerWrapper logger, Level level, Func<MessageFormatter, string> formatter, Func<String> contextProvider)
        {
            // Passes a null exception, so the entry carries no attached error.
            logger.Log(level, formatter, contextProvider, null);
        }

        /// <summary>
        /// Logs a message at the given level which is formatted using the <paramref name="formatter"/>
        /// </summary>
        /// <param name="logger">The logger facility to log to</param>
        /// <param name="level">The level to log at</param>
        /// <param name="formatter">A function that formats the message for logging</param>
        /// <param name="exception">The exception to log with the message</param>
        public static void Log(this ILoggerWrapper logger, Level level, Func<MessageFormatter, string> formatter, Exception exception)
        {
            logger.Log(level, formatter, null, exception);
        }

        /// <summary>
        /// Logs a message at the given level which is formatted using the <paramref name="formatter"/>
        /// </summary>
        /// <param name="logger">The logger facility to log to</param>
        /// <param name="level">The level to log at</param>
        /// <param name="formatter">A function that formats the message for logging</param>
        public static void Log(this ILoggerWrapper logger, Level level, Func<MessageFormatter, string> formatter)
        {
            // Logs with neither context nor exception, the same as calling the full overload with
            // both null.
            logger.Log(level, formatter, null, null);
        }
    }
}
