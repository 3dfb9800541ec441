using System;
using log4net;

namespace PRIRONOR.DaVinci.Base.Log
{
    /// <summary>
    /// Creates loggers for entries that come at a high rate (e.g. polled web service requests).
    /// </summary>
    public static class LogHelper
    {
        /// <summary>
        /// A logger that writes its entries to the log of <typeparamref name="T"/> at debug level,
        /// so they stay out of the log unless debug logging is on for that type.
        /// </summary>
        public static IHighFrequencyLogger CreateHighFrequencyLogger<T>()
        {
            return new DebugLevelLogger(LogManager.GetLogger(typeof(T)));
        }

        private sealed class DebugLevelLogger : IHighFrequencyLogger
        {
            private readonly ILog _log;

            public DebugLevelLogger(ILog log)
            {
                _log = log;
            }

            public void Log<TLogEntry>()
            {
                Log(typeof(TLogEntry));
            }

            public void Log<TLogEntry>(string logEntryDetail)
            {
                Log(typeof(TLogEntry), logEntryDetail);
            }

            public void Log(Type logEntryType)
            {
                Log(logEntryType, null);
            }

            public void Log(Type logEntryType, string logEntryDetail)
            {
                if (_log.IsDebugEnabled)
                {
                    _log.Debug(logEntryDetail == null ? logEntryType.Name : logEntryType.Name + " " + logEntryDetail);
                }
            }
        }
    }
}
