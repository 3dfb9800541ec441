using System;
using System.Globalization;

namespace PRIRONOR.Spectra.BaseFramework
{
    /// <summary>
    /// Formats a composite format string with the current culture, as string.Format does.
    /// </summary>
    public static class StringFormatExtensions
    {
        public static string Format(this string format, params object[] args)
        {
            return string.Format(CultureInfo.CurrentCulture, format, args);
        }
    }
}
