namespace PRIRONOR.DaVinci.Base
{
    using System;

    /// <summary>
    /// Wrapper interface for DateTime.Now, DateTime.UtcNow and DateTime.Today.
    /// </summary>
    public interface IDateTimeAccess
    {
        /// <summary>
        /// Gets the current local time.
        /// </summary>
        DateTime Now { get; }

        /// <summary>
        /// Gets the current UTC time.
        /// </summary>
        DateTime UtcNow { get; }

        /// <summary>
        /// Gets the date portion of the current local time.
        /// </summary>
        DateTime Today { get; }
    }
}
