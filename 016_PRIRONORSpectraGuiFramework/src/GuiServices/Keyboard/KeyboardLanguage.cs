/*
 * Mutable holder for one keyboard language: its identifier string, up to five pages, and
 * ActiveKeyboardPage, which KeyboardLanguages sets to Page1 for every non-numeric language it
 * builds.
 */
namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard
{
    public class KeyboardLanguage
    {
        public KeyboardLanguage(string languageIdentifier)
        {
            this.KeyboardLanguageIdentifier = languageIdentifier;
        }

        public string KeyboardLanguageIdentifier { get; set; }
        public KeyboardPage ActiveKeyboardPage { get; set; }
        public KeyboardPage Page1 { get; set; }
        public KeyboardPage Page2 { get; set; }
        public KeyboardPage AdditionalCharactersPage { get; set; }
        public KeyboardPage SuperscriptPage { get; set; }
        public KeyboardPage SubscriptPage { get; set; }
    }
}
