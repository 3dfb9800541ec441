/*
 * Converts between the application's Language values and .NET cultures, in both directions. Going
 * from a language to a culture, it builds a new CultureInfo and forces '.' as the decimal
 * separator and no group separator for currency, numbers and percentages. Numbers then format the
 * same way whatever the language, and only the other culture data differs. Going from a culture to
 * a language, the names listed here and "en" are accepted, and any other name throws. A listed
 * language survives the round trip. A language with no case gets en-US and comes back as English.
 */
using System.Globalization;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.Spectra.BaseFramework;


namespace PRIRONOR.DaVinci.BusinessLogic.Helpers
{
    /// <summary>
    /// Provides language helper methods
    /// </summary>
    public static class LanguageHelper
    {
        #region Public static methods

        /// <summary>
        /// Maps a <see cref="Language"/> to its corresponding <see cref="System.Globalization.CultureInfo"/>
        /// </summary>
        /// <param name="language">The language to map</param>
        /// <returns>The mapped <see cref="System.Globalization.CultureInfo"/> object</returns>
        public static CultureInfo MapLanguageToCulture(Language language)
        {
            // This is the result for English and for any Language value without a case below.
            var culture = new CultureInfo("en-US");

            switch (language)
            {
                case Language.Chinese:
                    culture = new CultureInfo("zh-CN");
                    break;
                case Language.French:
                    culture = new CultureInfo("fr-FR");
                    break;
                case Language.German:
                    culture = new CultureInfo("de-DE");
                    break;
                case Language.Italian:
                    culture = new CultureInfo("it-IT");
                    break;
                case Language.Japanese:
                    culture = new CultureInfo("ja-JP");
                    break;
                case Language.Portuguese:
                    culture = new CultureInfo("pt-PT");
                    break;
                case Language.Russian:
                    culture = new CultureInfo("ru-RU");
                    break;
                case Language.Spanish:
                    culture = new CultureInfo("es-ES");
                    break;
                case Language.Polish:
                    culture = new CultureInfo("pl-PL");
                    break;
                case Language.Hungarian:
                    culture = new CultureInfo("hu-HU");
                    break;
                case Language.Czech:
                    culture = new CultureInfo("cs-CZ");
                    break;
            }

            // Each call constructs a new CultureInfo, which is writable, so the separator changes
            // touch only this instance and not the shared cultures. With "N2", de-DE then formats
            // 1234.5 as "1234.50" rather than "1.234,50".
            return InitCultureDefaults(culture);
        }


        /// <summary>
        /// Maps a <see cref="CultureInfo"/> to its corresponding <see cref="Language"/>
        /// </summary>
        /// <param name="culture">The culture to map</param>
        /// <returns>The mapped language</returns>
        public static Language MapCultureToLanguage(CultureInfo culture)
        {
            // Null and the invariant culture fall back to English rather than throwing.
            if (culture == null || CultureInfo.InvariantCulture.Equals(culture))
            {
                return Language.English;
            }

            // The match is on the exact culture name, so neutral or other regional cultures such
            // as "fr", "fr-CA" or "pt-BR" reach the default case and throw. For English, both the
            // neutral "en" and "en-US" are accepted.
            switch (culture.Name)
            {
                case "zh-CN":
                    return Language.Chinese;
                case "fr-FR":
                    return Language.French;
                case "de-DE":
                    return Language.German;
                case "it-IT":
                    return Language.Italian;
                case "ja-JP":
                    return Language.Japanese;
                case "pt-PT":
                    return Language.Portuguese;
                case "ru-RU":
                    return Language.Russian;
                case "es-ES":
                    return Language.Spanish;
                case "pl-PL":
                    return Language.Polish;
                case "hu-HU":
                    return Language.Hungarian;
                case "cs-CZ":
                    return Language.Czech;
                case "en":
                case "en-US":
                    return Language.English;
                default:
                    throw new System.NotSupportedException(StringHelper.Format("Cannot map culture '{0}' to language.", culture.Name));
            }
        }


        /// <summary>
        /// Initialize the specified <paramref name="culture"/> with the default number format values
        /// </summary>
        /// <param name="culture">The culture to intialize</param>
        private static CultureInfo InitCultureDefaults(CultureInfo culture)
        {
            // MapLanguageToCulture never passes null here, but the check lets null pass through
            // unchanged.
            if (culture != null)
            {
                culture.NumberFormat.CurrencyDecimalSeparator = ".";
                culture.NumberFormat.NumberDecimalSeparator = ".";
                culture.NumberFormat.PercentDecimalSeparator = ".";
                // With empty group separators, 1234567.5 formats under "N2" as "1234567.50", with
                // no thousands grouping.
                culture.NumberFormat.CurrencyGroupSeparator = "";
                culture.NumberFormat.NumberGroupSeparator = "";
                culture.NumberFormat.PercentGroupSeparator = "";
            }

            return culture;
        }

        #endregion

    }
}
