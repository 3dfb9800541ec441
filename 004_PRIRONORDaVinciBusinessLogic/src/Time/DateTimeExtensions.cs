using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.Spectra.BaseFramework;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace PRIRONOR.DaVinci.BusinessLogic.Time
{
  /// <summary>
  /// Provides extension methods for date time.
  /// </summary>
  public static class DateTimeExtensions
  {
    /// <summary>
    /// Builds a time string using formatting string from system settings.
    /// </summary>
    public static string ToTimeString(this DateTime time)
    {
      return ToTimeString(time, false);
    }

    /// <summary>
    /// Builds a time span string using formatting string from system settings.
    /// </summary>
    public static string ToTimeString(this TimeSpan timeSpan)
    {
      DateTime dateTime;

      DateTime dateTimeMin = DateTime.MinValue;

      // The span is added to DateTime.MinValue, so only its time of day is shown. Whole days are
      // dropped: 26 h formats as 02:00. A negative span throws.
      dateTime = dateTimeMin.Add(timeSpan);

      return ToTimeString(dateTime, false);
    }


    /// <summary>
    /// Builds a time span string using formatting string from system settings.
    /// Seconds can be added to string based on parameter.
    /// </summary>
    public static string ToTimeString(this TimeSpan timeSpan, bool includeSeconds)
    {
      DateTime dateTime;

      DateTime dateTimeMin = DateTime.MinValue;

      dateTime = dateTimeMin.Add(timeSpan);

      return ToTimeString(dateTime, includeSeconds);
    }

    /// <summary>
    /// Builds a time span string using formatting string from system settings.
    /// Seconds can be added to string based on parameter.
    /// </summary>
    /// <param name="timeSpan">Duration to format.</param>
    /// <param name="includeSeconds">Whether seconds should also be included or not.</param>
    /// <returns>Human-readable formatted duration.</returns>
    public static string ToDurationString(this TimeSpan timeSpan, bool includeSeconds)
    {
      // Unlike ToTimeString, this keeps the span's own hours, so 12-hour settings still give 13:05
      // rather than 01:05 PM.
      return BuildDurationString(
        timeSpan, SystemSettings.Balance.TimeFormat, includeSeconds);
    }

    /// <summary>
    /// Builds a time string using formatting string from system settings.
    /// Seconds can be added to string based on parameter.
    /// </summary>
    public static string ToTimeString(this DateTime time, bool includeSeconds)
    {
      return BuildTimeString(time, SystemSettings.Balance.TimeFormat, includeSeconds);
    }

    /// <summary>
    /// Builds a time string using formatting string from system settings.
    /// WhiteSpaces are removed.
    /// </summary>
    public static string ToTimeStringWithoutWhiteSpace(this DateTime time)
    {
      string converteTime = ToTimeString(time);
      // Every space is removed, including the one before the AM/PM marker, giving for example
      // 01:05PM.
      return converteTime.Replace(" ", string.Empty);
    }

    /// <summary>
    /// Builds a pm part of time string using formatting string from system settings.
    /// It's empty if 24-hour clock is used.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Pm")]
    public static string ToAmPmString(this DateTime time)
    {
      // The setting value must contain "tt" for a marker to be produced, which limits output to
      // the 12-hour formats.
      if (!SystemSettings.Balance.TimeFormat.Contains("tt"))
      {
        return string.Empty;
      }

      return BuildTimeString(time, "tt", false);
    }

    /// <summary>
    /// Builds a date string using date format from system settings.
    /// </summary>
    /// <param name="date">The date parameter.</param>
    /// <returns>Returns the date string.</returns>
    public static string ToDateString(this DateTime date)
    {
      return BuildDateString(date, SystemSettings.Balance.DateFormat);
    }

    /// <summary>
    /// Builds a date string using date format from system settings.
    /// </summary>
    /// <param name="date">The date parameter.</param>
    /// <param name="dateFormat">Specifies the format.</param>
    /// <returns>Returns the date string.</returns>
    public static string ToDateString(this DateTime date, string dateFormat)
    {
      return BuildDateString(date, dateFormat);
    }

    /// <summary>
    /// Builds a date string using date format from system settings and
    /// a time string using time format from system settings.
    /// Dateformat and timeformat are seperated.
    /// </summary>
    public static string ToDateTimeString(this DateTime dateTime)
    {
      return ToDateTimeString(dateTime, false);
    }

    /// <summary>
    /// Builds a date string using date format from system settings and
    /// a time string using time format from system settings.
    /// Dateformat and timeformat are seperated.
    /// </summary>
    public static string ToDateTimeString(this DateTime dateTime, string dateFormat)
    {
      return ToDateTimeString(dateTime, false, dateFormat);
    }

    /// <summary>
    /// Builds a date string using date format from system settings and
    /// a time string using time format from system settings.
    /// Dateformat and timeformat are seperated.
    /// </summary>
    public static string ToDateTimeString(this DateTime dateTime, bool includeSeconds)
    {
      // A setting value that is not listed in BuildDateString or BuildTimeString throws
      // ArgumentOutOfRangeException.
      return BuildDateString(dateTime, SystemSettings.Balance.DateFormat) + " - " +
        BuildTimeString(dateTime, SystemSettings.Balance.TimeFormat, includeSeconds);
    }

    /// <summary>
    /// Builds a date string using date format from system settings and
    /// a time string using time format from system settings.
    /// Dateformat and timeformat are seperated.
    /// </summary>
    public static string ToDateTimeString(this DateTime dateTime, bool includeSeconds, string dateFormat)
    {
      return BuildDateString(dateTime, dateFormat) + " - " +
        BuildTimeString(dateTime, SystemSettings.Balance.TimeFormat, includeSeconds);
    }

    /// <summary>
    /// Builds a time string using specified formatting string.
    /// </summary>
    private static string BuildTimeString(
      DateTime time, string timeFormat, bool includeSeconds)
    {
      string timeString;

      // en-US is used so that the separators and the AM/PM marker do not depend on the UI
      // language; the separators are quoted literals.
      CultureInfo timeCulture = CultureInfoHelper.GetCultureInfo("en-US");

      switch (timeFormat)
      {
        case "HH:mm":
          timeString = includeSeconds
            ? time.ToString("HH':'mm':'ss", timeCulture)
            : time.ToString("HH':'mm", timeCulture);
          break;
        case "hh:mm tt":
          timeString = includeSeconds
            ? time.ToString("hh':'mm':'ss' 'tt", timeCulture)
            : time.ToString("hh':'mm' 'tt", timeCulture);
          break;
        case "HH.mm":
          timeString = includeSeconds
            ? time.ToString("HH'.'mm'.'ss", timeCulture)
            : time.ToString("HH'.'mm", timeCulture);
          break;
        case "hh.mm tt":
          timeString = includeSeconds
            ? time.ToString("hh'.'mm'.'ss' 'tt", timeCulture)
            : time.ToString("hh'.'mm' 'tt", timeCulture);
          break;
        case "tt":
          timeString = time.ToString("tt", timeCulture);
          break;
        default:
          {
            string message = StringHelper.Format(
              "Time format '{0}' is not supported by DateTimeExtensions.", timeFormat);
            throw new ArgumentOutOfRangeException("timeFormat", message);
          }
      }

      return timeString;
    }

    private static string BuildDurationString(
      TimeSpan time, string timeFormat, bool includeSeconds)
    {
      string timeString;

      switch (timeFormat)
      {
        case "HH:mm":
        case "hh:mm tt":
          // The 12-hour settings use the same layout as 24-hour ones, because a duration has no
          // AM/PM.
          timeString = includeSeconds ? ToFullTime(time, ":") : ToHourMinutesTime(time, ":");
          break;
        case "HH.mm":
        case "hh.mm tt":
          timeString = includeSeconds ? ToFullTime(time, ".") : ToHourMinutesTime(time, ".");
          break;
        case "tt":
          // The "tt" case always includes seconds, whatever includeSeconds is.
          timeString = ToFullTime(time, ":");
          break;
        default:
        {
            string message = StringHelper.Format(
              "Time format '{0}' is not supported by DateTimeExtensions.", timeFormat);
            throw new ArgumentOutOfRangeException("timeFormat", message);
          }
      }

      return timeString;
    }

    private static string ToHourMinutesTime(this TimeSpan time, string separator)
    {
      // Whole hours of the span are used, so days are kept: 1 day 2 h gives 26:00. Negative spans
      // carry a sign on each component.
      return string.Format(
        CultureInfo.InvariantCulture,
        "{0:00}{2}{1:00}",
        (long)time.TotalHours,
        time.Minutes,
        separator);
    }

    private static string ToFullTime(this TimeSpan time, string separator)
    {
      return string.Format(
        CultureInfo.InvariantCulture,
        "{0:00}{3}{1:00}{3}{2:00}",
        (long)time.TotalHours,
        time.Minutes,
        time.Seconds,
        separator);
    }

    /// <summary>
    /// Builds a date string using specified formatting string.
    /// </summary>
    /// <param name="dateTime">The date time.</param>
    /// <param name="dateTimeFormat">The date time format.</param>
    /// <returns>Returns the date string.</returns>
    private static string BuildDateString(DateTime dateTime, string dateTimeFormat)
    {
      string dateString;

      CultureInfo culture = GetCultureWithFallbackForJapaneseAndChinese();

      // The cases match the stored setting value exactly; the Japanese-style key uses YYYY and D,
      // which are mapped to real yyyy and d format specifiers.
      switch (dateTimeFormat)
      {
        case "dd.MMM.yyyy":
          dateString = dateTime.ToString("dd'.'MMM'.'yyyy", culture);
          break;
        case "d.MMM.yyyy":
          dateString = dateTime.ToString("d'.'MMM'.'yyyy", culture);
          break;
        case "MMM d yyyy":
          dateString = dateTime.ToString("MMM' 'd' 'yyyy", culture);
          break;
        case "dd.MM.yyyy":
          dateString = dateTime.ToString("dd'.'MM'.'yyyy", culture);
          break;
        case "MM/dd/yyyy":
          dateString = dateTime.ToString("MM'/'dd'/'yyyy", culture);
          break;
        case "yyyy-MM-dd":
          dateString = dateTime.ToString("yyyy'-'MM'-'dd", culture);
          break;
        case "yyyy/MM/dd":
          dateString = dateTime.ToString("yyyy'/'MM'/'dd", culture);
          break;
        case "YYYY年M月D日":
          dateString = dateTime.ToString("yyyy年M月d日", culture);
          break;
        default:
          {
            string message = StringHelper.Format(
              "Date time format '{0}' is not supported by DateTimeExtensions.", dateTimeFormat);
            throw new ArgumentOutOfRangeException("dateTimeFormat", message);
          }
      }

      // Some cultures' abbreviated month names end in a period, which would produce a double dot
      // next to the '.' separator.
      dateString = dateString.Replace("..", ".");

      return dateString;
    }

    /// <summary>
    /// Gets the culture with fallback for japanese and chinese.
    /// </summary>
    /// <returns>Returns culture info.</returns>
    private static CultureInfo GetCultureWithFallbackForJapaneseAndChinese()
    {
      CultureInfo culture =
        ServiceLocator.Default.GetInstance<ILocalization>().Culture;
      if (culture != null)
      {
        // These cultures fall back to en-US because their month names would not fit the Latin date
        // patterns.
        if (culture.Name.StartsWith("zh", StringComparison.OrdinalIgnoreCase) ||
            culture.Name.StartsWith("ja", StringComparison.OrdinalIgnoreCase))
        {
          // Use english culture as fallback for all Japanese and Chinese cultures.
          return new CultureInfo("en-US");
        }
      }
      // This may be null, in which case ToString uses the current thread culture.
      return culture;
    }

    /// <summary>
    /// Rounds a <see cref="DateTime"/> to <see cref="TimeSpan"/> using <see cref="Math.Ceiling(double)"/>.
    /// </summary>
    /// <param name="dateTime">The <see cref="DateTime"/> to ceil.</param>
    /// <param name="roundTimeSpan">The <see cref="TimeSpan"/> to round.</param>
    /// <returns>A <see cref="TimeSpan"/> value of <paramref name="dateTime"/> that has been round up to the specified <paramref name="roundTimeSpan"/>.</returns>
    public static DateTime RoundDateTimeUp(DateTime dateTime, TimeSpan roundTimeSpan)
    {
      // This rounds up to a multiple of the span counted from tick 0. Example: 10:07 with 15 min
      // gives 10:15, and an exact multiple is unchanged. Kind resets to Unspecified, and a zero
      // span throws.
      return new DateTime(((dateTime.Ticks + roundTimeSpan.Ticks - 1) / roundTimeSpan.Ticks) * roundTimeSpan.Ticks);
    }

    /// <summary>
    /// Returns a copy of the provided <see cref="DateTime"/> with the specified kind attached
    /// without modifying the date and time.
    /// </summary>
    /// <param name="dateTime">The date time to take the date and time from.</param>
    /// <param name="kind">The kind of the <see cref="DateTime"/>.</param>
    /// <returns>The given DateTime with the specified Kind.</returns>
    public static DateTime WithDateTimeKind(this DateTime dateTime, DateTimeKind kind)
    {
      if (dateTime.Kind == kind)
      {
        return dateTime;
      }
      // The copy keeps only millisecond precision, so sub-millisecond ticks are dropped; when the
      // kind already matches, the value is returned unchanged.
      return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day,
        dateTime.Hour, dateTime.Minute, dateTime.Second, dateTime.Millisecond, kind);
    }
  }
}
