namespace PRIRONOR.DaVinci.BusinessLogic
{
    using System.Globalization;

    /// <summary>
    /// Case conversions of the business logic in the current UI culture (barcode text, strip
    /// printout headers, property names, language codes). A null text stays null.
    /// </summary>
    public static class DaVinciStringHelper
    {
        public static string ToUpper(string text)
        {
            return text == null ? null : text.ToUpper(CultureInfo.CurrentCulture);
        }

        public static string ToLower(string text)
        {
            return text == null ? null : text.ToLower(CultureInfo.CurrentCulture);
        }
    }
}
