/*
 * log4net appender that writes nothing and only counts events. An Error-level event raises
 * ErrorLogCount and a Warn-level event raises WarnLogCount; levels are matched exactly, so all
 * other levels are ignored.
 */
using log4net.Appender;
using log4net.Core;

namespace PRIRONOR.DaVinci.BusinessLogic.DeveloperTools
{
    public class CountingLogAppender : AppenderSkeleton
    {
        public int WarnLogCount { get; private set; }

        public int ErrorLogCount { get; private set; }

        protected override void Append(LoggingEvent loggingEvent)
        {
            if (loggingEvent.Level == Level.Error)
            {
                ErrorLogCount++;
            }
            if(loggingEvent.Level == Level.Warn)
            {
                WarnLogCount++;
            }
        }
    }
}
