/*
 * Picks a font package. A Chinese or Japanese UI language decides first; otherwise the keyboard
 * language decides.
 */
namespace PRIRONOR.DaVinci.Base
{
    public static class FontUtility
    {
        public static FontPackage CalculateFontPackage(Language language, string keyboardLanguage)
        {
            if (language == Language.Chinese)
            {
                return FontPackage.WesternChinese;
            }

            if (language == Language.Japanese)
            {
                return FontPackage.WesternJapanese;
            }

            // This is an ordinal, case-sensitive match; null or any other value falls through to
            // the Japanese package.
            if (keyboardLanguage == "ZH_CHS")
            {
                return FontPackage.WesternChinese;
            }
            return FontPackage.WesternJapanese;
        }
    }
}
