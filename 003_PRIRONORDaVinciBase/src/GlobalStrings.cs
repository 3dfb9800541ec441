/*
 * Holds the not-available placeholder, and an extension that substitutes it for null or empty
 * strings.
 */
namespace PRIRONOR.DaVinci.Base
{
    public static class GlobalStrings
    {
        public const string NotAvailable = "---";

        public static string GetNotAvailableCheckedString(this string value)
        {
            return string.IsNullOrEmpty(value) ? NotAvailable : value;
        }
    }
}
