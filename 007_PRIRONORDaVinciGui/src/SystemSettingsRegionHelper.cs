namespace PRIRONOR.DaVinci.Gui {
  using PRIRONOR.DaVinci.BusinessLogic.Helpers;
  using System.Collections.Generic;
  using Base = PRIRONOR.DaVinci.Base;

  /// <summary>
  /// Builds the language choices for the settings screen, keyed by each language's translated
  /// display name so the screen can show the name and map the selection back to a Base.Language.
  /// </summary>
  internal static class SystemSettingsRegionHelper {
      internal static Dictionary<string, Base.Language> GetAvailableLanguages() {
          Dictionary<string, Base.Language> languages = new Dictionary<string, Base.Language>();
          // Dictionary.Add throws ArgumentException if two languages translate to the same display
          // name, so every translation here must stay distinct.
          languages.Add(ValueTranslator.TranslateLanguage(Base.Language.English), Base.Language.English);
          languages.Add(ValueTranslator.TranslateLanguage(Base.Language.German), Base.Language.German);
          languages.Add(ValueTranslator.TranslateLanguage(Base.Language.Spanish), Base.Language.Spanish);
          languages.Add(ValueTranslator.TranslateLanguage(Base.Language.Portuguese), Base.Language.Portuguese);
          languages.Add(ValueTranslator.TranslateLanguage(Base.Language.Chinese), Base.Language.Chinese);
          languages.Add(ValueTranslator.TranslateLanguage(Base.Language.French), Base.Language.French);
          languages.Add(ValueTranslator.TranslateLanguage(Base.Language.Italian), Base.Language.Italian);
          languages.Add(ValueTranslator.TranslateLanguage(Base.Language.Polish), Base.Language.Polish);
          languages.Add(ValueTranslator.TranslateLanguage(Base.Language.Russian), Base.Language.Russian);
          languages.Add(ValueTranslator.TranslateLanguage(Base.Language.Japanese), Base.Language.Japanese);
          // Korean and Turkish are not offered: the Language enum of 003 has no such members.
          // A new dictionary is built on every call, so the names reflect the translations at call
          // time.
          return languages;
      }
  }
}
