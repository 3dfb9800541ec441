using System;
using log4net.Core;
using log4net.Appender;
using log4net.Layout;

namespace PRIRONOR.Spectra.OperatingSystemInterface {
    /// <summary>
    /// Appender that sends the log messages to the OSS for later passing to the BFW logger
    /// </summary>
	public class OssLogAppender : AppenderSkeleton{
        /// <summary>
        /// Maximum length of a single message sent to the OSS
        /// </summary>
        private const int MaxMessageLength = 2000;

        public OssLogAppender() : base() {
        }
        protected override void Append(LoggingEvent loggingEvent) {
            String logStr = RenderLoggingEvent(loggingEvent);
            //
            // Ensure messages sent to the OSS are smaller than the headers for serialization.
            // Chop up the messages into smaller strings at newline characters
            // 
            while (logStr.Length > MaxMessageLength) {
                // Searches backward from index 2000, so each piece is at most 2000 characters and
                // ends just before a newline, which is dropped. Example: 2500 characters with a
                // newline at 1200 send 1200, then continue with the remaining 1299.
                int index = logStr.LastIndexOf('\n', MaxMessageLength);
                if (index < 0) {
                    // No newline within reach, so cut at exactly 2000; trimming affects only the
                    // piece sent, and the remainder starts at index 2000.
                    String subStr = logStr.Substring(0, MaxMessageLength).TrimEnd();
                    OssLogManager.WriteLog(subStr);
                    logStr = logStr.Substring(MaxMessageLength);
                } else {
                    String subStr = logStr.Substring(0, index);
                    OssLogManager.WriteLog(subStr);
                    logStr = logStr.Substring(index + 1);
                }
            }

            // An empty remainder, such as when the split newline was the last character, is not
            // sent.
            if (!String.IsNullOrEmpty(logStr)) {
                OssLogManager.WriteLog(logStr);
            }
        }
    }
}
