namespace PRIRONOR.Spectra.BaseFramework
{
  using System.Globalization;

  /// <summary>
  /// String helper class.
  /// </summary>
  public static class StringHelper
  {
    /// <summary>
    /// Formats the specified format text.
    /// </summary>
    /// <param name="formatText">The format text.</param>
    /// <param name="arguments">The arguments.</param>
    /// <returns>Formated string invariant cultur</returns>
    public static string Format(string formatText, params object[] arguments)
    {
      // Invariant culture keeps numbers and dates formatted the same on every machine, so messages
      // and identifiers do not depend on the user's regional settings.
      return string.Format(CultureInfo.InvariantCulture, formatText, arguments);
    }
  }
}
