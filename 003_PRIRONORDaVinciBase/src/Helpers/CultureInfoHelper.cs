using System.Globalization;

namespace PRIRONOR.DaVinci.Base.Helpers
{
    /// <summary>
    /// Cultures by name ("en-US"), shared read-only instances.
    /// </summary>
    public static class CultureInfoHelper
    {
        public static CultureInfo GetCultureInfo(string name)
        {
            return CultureInfo.GetCultureInfo(name);
        }
    }
}
