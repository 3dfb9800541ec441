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
    }
}
