namespace PRIRONOR.DaVinci.BusinessLogic.Helpers
{
    using System.Linq;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard;

    /// <summary>
    /// Extension methods for the keyboard.
    /// </summary>
    public static class KeyboardExtensions
    {
        /// <summary>
        /// English keyboard code.
        /// </summary>
        public static readonly string EnglishKeyboardIdentifier = "EN";

        /// <summary>
        /// Japanese keyboard code.
        /// </summary>
        public static readonly string JapaneseKeyboardIdentifier = "JP";

        /// <summary>
        /// Chinese keyboard code.
        /// </summary>
        public static readonly string ChineseKeyboardIdentifier = "ZH_CHS";

        /// <summary>
        /// Czech keyboard code.
        /// </summary>
        public static readonly string CzechKeyboardIdentifier = "CZ";

        /// <summary>
        /// Russian keyboard code.
        /// </summary>
        public static readonly string RussianKeyboardIdentifier = "RU";

        /// <summary>
        /// Returns the identifier of the English keyboard layout.
        /// </summary>
        /// <param name="keyboardService">
        /// The keyboard service.
        /// </param>
        /// <returns>
        /// The English identifier.
        /// </returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "keyboardService")]
        public static string GetEnglishKeyboardIdentifier(this IKeyboardService keyboardService)
        {
            return EnglishKeyboardIdentifier;
        }

        /// <summary>
        /// Returns the identifier of the Japanese keyboard layout.
        /// </summary>
        /// <param name="keyboardService">
        /// The keyboard service.
        /// </param>
        /// <returns>
        /// The Japanese identifier.
        /// </returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "keyboardService")]
        public static string GetJapaneseKeyboardIdentifier(this IKeyboardService keyboardService)
        {
            return JapaneseKeyboardIdentifier;
        }

        /// <summary>
        /// Returns the identifier of the Chinese keyboard layout.
        /// </summary>
        /// <param name="keyboardService">
        /// The keyboard service.
        /// </param>
        /// <returns>
        /// The Chinese identifier.
        /// </returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "keyboardService")]
        public static string GetChineseKeyboardIdentifier(this IKeyboardService keyboardService)
        {
            return ChineseKeyboardIdentifier;
        }

        /// <summary>
        /// Returns the identifier of the Czech keyboard layout.
        /// </summary>
        /// <param name="keyboardService">
        /// The keyboard service.
        /// </param>
        /// <returns>
        /// The Czech identifier.
        /// </returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "keyboardService")]
        public static string GetCzechKeyboardIdentifier(this IKeyboardService keyboardService)
        {
            return CzechKeyboardIdentifier;
        }

        /// <summary>
        /// Returns the identifier of the Russian keyboard layout.
        /// </summary>
        /// <param name="keyboardService">
        /// The keyboard service.
        /// </param>
        /// <returns>
        /// The Russian identifier.
        /// </returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "keyboardService")]
        public static string GetRussianKeyboardIdentifier(this IKeyboardService keyboardService)
        {
            return RussianKeyboardIdentifier;
        }

        /// <summary>
        /// Sets the current active language.
        /// </summary>
        /// <param name="keyboardService">The keyboard service.</param>
        /// <param name="isoLanguageCode">The iso language code of the language to be set.</param>
        public static void SetActiveKeyboardLanguage(this IKeyboardService keyboardService, string isoLanguageCode)
        {
            // A null or empty code yields a null Spectra code, which matches no layout here, so
            // the default layout is used.
            string spectraKeyboardCode = GetSpectraKeyboardCode(isoLanguageCode);

            // Identifiers are compared with ordinal, case-sensitive Equals, so the Spectra code
            // must match the layout identifier exactly.
            KeyboardLanguage language = keyboardService.KeyboardLanguages
                    .FirstOrDefault(l => l.KeyboardLanguageIdentifier.Equals(spectraKeyboardCode));
            // Falls back to the configured default layout when no layout exists for the requested
            // language. If the default is missing too, the active layout is left unchanged.
            if (language == null)
            {
                // Use default keyboard if the given language has no keyboard.
                language = keyboardService.KeyboardLanguages.FirstOrDefault(p => p.KeyboardLanguageIdentifier.Equals(TypeDataSettings.DefaultKeyboardLayout));
            }

            // The layout is assigned only when it differs, so setting the same language again does
            // not trigger a layout switch.
            if (language != null && keyboardService.ActiveKeyboardLanguage != language)
            {
                keyboardService.ActiveKeyboardLanguage = language;
            }
        }

        /// <summary>
        /// Sets the current active language to English.
        /// </summary>
        /// <param name="keyboardService">The keyboard service.</param>
        public static void SetActiveKeyboardToEnglish(this IKeyboardService keyboardService)
        {
            KeyboardLanguage language = keyboardService.KeyboardLanguages
                    .FirstOrDefault(l => l.KeyboardLanguageIdentifier.Equals(EnglishKeyboardIdentifier));

            // The layout is left unchanged when no English layout is registered.
            if (language != null && keyboardService.ActiveKeyboardLanguage != language)
            {
                keyboardService.ActiveKeyboardLanguage = language;
            }
        }

        /// <summary>
        /// Converts iso language code to language code used for keyboards in Spectra.
        /// </summary>
        /// <param name="isoLanguageCode">The iso language code.</param>
        /// <returns>The spectra language code.</returns>
        private static string GetSpectraKeyboardCode(string isoLanguageCode)
        {
            // A null or empty code yields null, and the caller then falls back to the default
            // layout.
            if (string.IsNullOrEmpty(isoLanguageCode))
            {
                return null;
            }

            // ISO codes that differ from the layout identifiers are mapped explicitly: "ja" maps
            // to JP, "zh" (any variant) maps to ZH_CHS and "cs" maps to CZ.
            if (isoLanguageCode.StartsWith("JA", System.StringComparison.OrdinalIgnoreCase))
            {
                return PRIRONOR.DaVinci.BusinessLogic.Helpers.KeyboardExtensions.JapaneseKeyboardIdentifier;
            }
            
            if (isoLanguageCode.StartsWith("ZH", System.StringComparison.OrdinalIgnoreCase))
            {
                return PRIRONOR.DaVinci.BusinessLogic.Helpers.KeyboardExtensions.ChineseKeyboardIdentifier;
            }
            
            if (isoLanguageCode.StartsWith("CS", System.StringComparison.OrdinalIgnoreCase))
            {
                return PRIRONOR.DaVinci.BusinessLogic.Helpers.KeyboardExtensions.CzechKeyboardIdentifier;
            }
            
            // Any other code keeps only its first two letters in upper case, for example "ru-RU"
            // gives "RU" and "en" gives "EN".
            if (isoLanguageCode.Length >= 2)
            {
                return DaVinciStringHelper.ToUpper(isoLanguageCode).Substring(0, 2);
            }

            // A single-character code yields null, and the caller then falls back to the default
            // layout.
            return null;
        }
    }
}
