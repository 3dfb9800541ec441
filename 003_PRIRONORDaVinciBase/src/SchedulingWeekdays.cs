namespace PRIRONOR.DaVinci.Base
{
    using System;

    /// <summary>
    /// Weekdays for automatic adjustment.
    /// </summary>
    [Flags]
    public enum SchedulingWeekdays
    {
        /// <summary>
        /// No weekday.
        /// </summary>
        None = 0,

        /// <summary>
        /// Monday.
        /// </summary>
        Monday = 0x01,

        /// <summary>
        /// Tuesday.
        /// </summary>
        Tuesday = 0x02,

        /// <summary>
        /// Wednesday.
        /// </summary>
        Wednesday = 0x04,

        /// <summary>
        /// Thursday.
        /// </summary>
        Thursday = 0x08,

        /// <summary>
        /// Friday.
        /// </summary>
        Friday = 0x10,

        /// <summary>
        /// Saturday.
        /// </summary>
        Saturday = 0x20,

        /// <summary>
        /// Sunday.
        /// </summary>
        Sunday = 0x40,
    }
}
