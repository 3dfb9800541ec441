namespace PRIRONOR.DaVinci.Base
{
    /// <summary>
    /// These enumeration values identifies which font package of resources should be used in the ThemeChancheService and in the FontService.
    /// </summary>
    public enum FontPackage
    {
        /// <summary>
        /// For all Western, Hangul and Japanese languages (Default).
        /// </summary>
        WesternJapanese = 0,

        /// <summary>
        /// For all Western and Chinese languages.
        /// </summary>
        WesternChinese = 1,
    }
}
