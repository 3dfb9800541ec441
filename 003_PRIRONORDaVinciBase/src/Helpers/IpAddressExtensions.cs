/*
 * Converts between strings and IPAddress, using IPAddress.None as the "no address" value in both
 * directions.
 */
using System.Net;

namespace PRIRONOR.DaVinci.Base.Helpers
{
    public static class IPAddressExtensions
    {
        public static IPAddress ToIPAddress(this string ipAddress)
        {
            // Non-empty text goes to IPAddress.Parse, which throws FormatException when malformed.
            return string.IsNullOrEmpty(ipAddress) ? IPAddress.None : IPAddress.Parse(ipAddress);
        }

        public static string ToIPAddressString(this IPAddress ipAddress)
        {
            return Equals(ipAddress, IPAddress.None) ? string.Empty : ipAddress.ToString();
        }

        public static string ToIPAddressDisplayString(this IPAddress ipAddress)
        {
            // Both None and Any show as the placeholder, while ToIPAddressString still prints Any.
            return Equals(ipAddress, IPAddress.None) || Equals(ipAddress, IPAddress.Any) ? GlobalStrings.NotAvailable : ipAddress.ToString();
        }
    }
}
