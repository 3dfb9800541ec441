using System;

namespace PRIRONOR.DaVinci.Base
{
    /// <summary>
    /// A wrapper for <see cref="DateTime"/> which provides access to its main features.
    /// </summary>
    public class DateTimeWrapper : IDateTimeAccess
    {
        #region IDateTimeAccess Members

        /// <summary>
        /// Gets today's current time.
        /// </summary>
        /// <value>The current time.</value>
        public DateTime Now
        {
            // Local time can jump at clock or daylight-saving changes; use UtcNow for intervals.
            get { return DateTime.Now; }
        }

        /// <summary>
        /// Gets the UTC time.
        /// </summary>
        /// <value>The UTC time.</value>
        public DateTime UtcNow
        {
            get { return DateTime.UtcNow; }
        }

        /// <summary>
        /// Gets todays date.
        /// </summary>
        /// <returns>Today's date.</returns>
        public DateTime Today
        {
            get { return DateTime.Today; }
        }
        #endregion
    }
}
