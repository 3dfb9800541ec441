using PRIRONOR.DaVinci.Base.Ioc;

namespace PRIRONOR.DaVinci.Base.Localization
{
    /// <summary>
    /// Lets a text key translate itself: "{GlobalValueWeight}".Translate().
    /// </summary>
    public static class LocalizationExtensions
    {
        public static string Translate(this string text)
        {
            return LocalizationHelper.Translate(text);
        }

        public static string Translate(this string text, params object[] parameters)
        {
            return LocalizationHelper.Translate(text, parameters);
        }

        /// <summary>
        /// String formatting in the culture of the user interface (the culture of the registered
        /// localization).
        /// </summary>
        public static string FormatUi(this string format, params object[] args)
        {
            return string.Format(ServiceLocator.Default.GetInstance<ILocalization>().Culture, format, args);
        }
    }
}
