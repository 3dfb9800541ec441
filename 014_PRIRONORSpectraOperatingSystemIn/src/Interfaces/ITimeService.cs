namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Service giving and setting the system time and time zone.
    /// </summary>
    public interface ITimeService : IDisposable
    {
        DateTime LocalTime { get; set; }
        DateTime UtcTime { get; set; }
        string TimeZoneId { get; set; }
        ITimeZoneInformation TimeZoneInformation { get; }
        IList<ITimeZoneInformation> TimeZones { get; }
    }
}
