using System.Globalization;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// String conversions of the GUI: lower case in the current UI culture, and values written
    /// out culture-independently (as LabX and the views expect them).
    /// </summary>
    public static class DaVinciStringHelper
    {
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
