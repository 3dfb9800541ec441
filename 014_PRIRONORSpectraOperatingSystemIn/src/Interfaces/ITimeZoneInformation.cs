namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;

    /// <summary>
    /// The information of one time zone.
    /// </summary>
    public interface ITimeZoneInformation
    {
        string Id { get; set; }
        string DisplayName { get; set; }
        string ReferenceName { get; set; }
        int Bias { get; set; }
        string StandardName { get; set; }
        DateTime StandardDate { get; set; }
        int StandardBias { get; set; }
        string DaylightName { get; set; }
        DateTime DaylightDate { get; set; }
        int DaylightBias { get; set; }
        byte[] ToByteArray();
    }
}
