using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.Time
{
    /// <summary>
    /// Manages time zone and system clock.
    /// </summary>
    public interface IDateTimeService
    {
        IEnumerable<string> TimeZoneList { get; }
        string CurrentTimeZone { get; }

        void Start();

        /// <summary>
        /// Stops monitoring changes in system local date and time and drops own clock synchronization interval.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Stop")]
        void Stop();

        void Restart();
        /// <summary>
        /// Returns an int status code whose meaning is not fixed here.
        /// </summary>
        int SetTimeZone(string timeZoneKey);
        /// <summary>
        /// Local and UTC setters are separate; pick the one matching the DateTime kind.
        /// </summary>
        void SetLocalTime(DateTime time);
        void SetUtcTime(DateTime time);
        void StartSync();

        event EventHandler TimeChanged;
        /// <summary>
        /// Two events: TimeChanged and TimeModified are distinct notifications.
        /// </summary>
        event EventHandler TimeModified;
    }
}
