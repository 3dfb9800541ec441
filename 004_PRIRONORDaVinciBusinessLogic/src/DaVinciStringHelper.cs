namespace PRIRONOR.DaVinci.BusinessLogic
{
    using System.Globalization;

    /// <summary>
    /// Case conversions in the current UI culture (barcode text, strip printout headers, property
    /// names, language codes; a null text stays null), and values as invariant text.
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

        public static string ToString(bool value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        public static string ToString(char value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        public static string ToString(double value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        public static string ToString(decimal value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
